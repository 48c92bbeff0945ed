/*
 * Builds the category menu from the Categories resource and pairs each entry with a pre-placed
 * button by position. Unlock state lives in PlayerPrefs under "OpenCategory": each category whose
 * id is at or below it opens level selection, and the rest are dimmed and prompt for purchase. A
 * first run seeds 100 coins, category 1 and a "LevelsDone" string of '0' flags. A purchase
 * rewrites the preference and rebuilds the buttons in place. Choosing an open category stores its
 * id in GlobalData.CurrentCategory before LevelsScene loads.
 */
using Assets.Scripts;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Category menu: lists categories from the Categories&lt;PackNumber&gt; resource and unlocks them
/// in order, one at a time, for coins.
/// </summary>
public class CategoriesScript : MonoBehaviour
{
    public const int PackNumber = 1;

    public List<Category> Categories;
    public List<GameObject> Buttons;

    public Text CoinsText;
    public GameObject MainCanvas;
    public GameObject PromptPanel;
    public GameObject YesButton;
    public GameObject NoButton;
    public GameObject PromptPrevious;

    // Use this for initialization
    void Start()
    {
        Categories = LevelDataManager.GetCategories(PackNumber);
        RefreshCoins();
        InitButtons();
    }

    void RefreshCoins()
    {
        // PlayerPrefs.GetInt yields 0 for a missing key, so "firsttime" is 0 only until the
        // seeding below has run once.
        int FirstTime = PlayerPrefs.GetInt("firsttime");

        if (FirstTime == 0)
        {
            PlayerPrefs.SetInt("firsttime", 1);
            PlayerPrefs.SetInt("Coins", 100);
            PlayerPrefs.SetInt("OpenCategory", 1);

            SetNoLevelsDone();
        }

        CoinsText.text = PlayerPrefs.GetInt("Coins").ToString();
    }

    void SetNoLevelsDone()
    {
        string LevelsDone = string.Empty;
        // One '0' per level slot, 154 in all; LevelScene reads and rewrites the character at
        // LevelId - 1.
        for (int i = 0; i < 154; i++)
        {
            LevelsDone += "0";
        }

        PlayerPrefs.SetString("LevelsDone", LevelsDone);
    }

    void InitButtons()
    {
        int OpenCategory = PlayerPrefs.GetInt("OpenCategory");

        // Buttons must hold at least Categories.Count entries, matched by position; ElementAt
        // throws past the end.
        for (int i = 0; i < Categories.Count; i++)
        {
            var category = Categories.ElementAt(i);
            var btn = Buttons.ElementAt(i);
            var text = btn.GetComponentInChildren(typeof(Text)) as Text;

            text.text = category.Name;

            // Drops listeners from an earlier InitButtons call, so a rebuild after a purchase
            // doesn't stack handlers.
            btn.GetComponent<Button>().onClick.RemoveAllListeners();

            // Example: with OpenCategory 2, ids 1 and 2 open their levels while id 3 and above get
            // the purchase prompt and 0.2 alpha text.
            if (category.Id <= OpenCategory)
            {
                // category is declared inside the loop, so each lambda keeps its own id.
                btn.GetComponent<Button>().onClick.AddListener(() => {
                    OpenLevelSelection(category.Id);
                });
                text.color = new Color(1, 1, 1, 1);
            }
            else
            {
                btn.GetComponent<Button>().onClick.AddListener(() => {
                    PromptToOpenForCoins(category.Id);
                });
                text.color = new Color(1, 1, 1, 0.2f);
            }

            btn.SetActive(true);
        }

    }

    void PromptToOpenForCoins(int id)
    {
        // Only the category right after the highest open one can be bought; with OpenCategory 2,
        // id 3 prompts while id 4 shows the PromptPrevious notice.
        if (id == PlayerPrefs.GetInt("OpenCategory") + 1)
        {
            PromptPanel.SetActive(true);

            // Listeners are added on each prompt and removed only inside the handlers: No drops
            // both buttons' listeners and Yes its own, so the prompt must close through Yes or No
            // before it opens again.
            YesButton.GetComponent<Button>().onClick.AddListener(() => {
                OpenCategoryForCoins(id);
                PromptPanel.SetActive(false);
                RefreshScene();

                YesButton.GetComponent<Button>().onClick.RemoveAllListeners();
            });

            NoButton.GetComponent<Button>().onClick.AddListener(() => {
                PromptPanel.SetActive(false);
                NoButton.GetComponent<Button>().onClick.RemoveAllListeners();
                YesButton.GetComponent<Button>().onClick.RemoveAllListeners();
            });
        }
        else
        {
            PromptPreviousCategory();
        }
    }

    void PromptPreviousCategory()
    {
        PromptPrevious.SetActive(true);
    }

    public void PromptPreviousOk()
    {
        PromptPrevious.SetActive(false);
    }


    void RefreshScene()
    {
        // The canvas is hidden while coins and buttons are rebuilt, then shown again.
        MainCanvas.SetActive(false);
        RefreshCoins();
        InitButtons();
        MainCanvas.SetActive(true);
    }


    public void OpenCategoryForCoins(int categoryId)
    {
        var coins = PlayerPrefs.GetInt("Coins");
        if (coins >= 100)
        {
            // Stores the given id rather than incrementing; PromptToOpenForCoins only reaches this
            // with OpenCategory + 1.
            PlayerPrefs.SetInt("OpenCategory", categoryId);
            PlayerPrefs.SetInt("Coins", coins - 100);
        }
        else
        {
            // Below 100 coins nothing is unlocked and the shop scene is loaded instead.
            GoToShop();
        }
    }

    public void OpenLevelSelection(int CategoryId)
    {
        GlobalData.CurrentCategory = CategoryId;
        SceneManager.LoadScene("LevelsScene");
    }

    public void GoToShop()
    {
        // The shop's back button loads GlobalData.PreviousScene, so this brings the player back to
        // the category menu.
        GlobalData.PreviousScene = "CategoriesScene";
        SceneManager.LoadScene("ShopScene");
    }

    // Update is called once per frame
    void Update()
    {
    }
}
