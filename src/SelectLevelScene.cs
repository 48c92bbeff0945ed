/*
 * Fills the level-selection screen with the levels of the category chosen in GlobalData, one
 * button per level by index. A click stores that level's id in GlobalData and loads the game
 * scene; finished levels are tinted green.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectLevelScene : MonoBehaviour
{
    private int CategoryId;
    private List<Level> _levels;
    public List<GameObject> Buttons;
    // Use this for initialization
    private void Start()
    {
        CategoryId = GlobalData.CurrentCategory;
        LevelDataManager.InitLevels(CategoryId);
        _levels = LevelDataManager.Levels;
        InitButtons();
    }
    
    private void InitButtons()
    {
        // Stops at the shorter list, so extra levels get no button and extra buttons are left
        // untouched.
        for (var i = 0; i < _levels.Count && i < Buttons.Count; i++)
        {
            var level = _levels.ElementAt(i);
            var currentButton = Buttons.ElementAt(i);
            var label = currentButton.GetComponentInChildren(typeof(Text)) as Text;
            label.text = level.LevelId.ToString();
            
            var button = currentButton.GetComponent<Button>();
            // Each iteration declares its own level, so every listener keeps its own id.
            button.onClick.AddListener(() =>
            {
                GlobalData.CurrentLevel = level.LevelId;
                OpenLevel();
            });
            currentButton.SetActive(true);
            if (IsLevelDone(level.LevelId))
                MakeButtonDone(currentButton);
        }
    }
    private void MakeButtonDone(GameObject button)
    {
        var image = button.GetComponent<Image>();
        image.color = new Color(0.56f, 0.94f, 0.49f);
    }
    
    private bool IsLevelDone(int levelId)
    {
        var levels = PlayerPrefs.GetString("LevelsDone");
        // LevelsDone holds one character per level, counted from zero, so level 3 is read at
        // position 2; a '1' marks it done.
        return levels[levelId-1].ToString() == "1";
    }

    public void BackToCategories()
    {
        SceneManager.LoadScene("CategoriesScene");
    }

    private void OpenLevel()
    {
        SceneManager.LoadScene("GameScene");
    }

    // Update is called once per frame
    private void Update()
    {
        
    }
}
