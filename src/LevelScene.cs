/*
 * Plays one word puzzle with answer slots sized to TheWord, letter tiles from Letters and pictures
 * named from PicturePathBaseName. Tapping a tile moves its letter into the first empty slot.
 * Filling the last slot compares the slots with TheWord, and a match pays 5 coins, sets the
 * level's flag in "LevelsDone" and, after a second, loads the next LevelId from
 * LevelDataManager.Levels. Paid hints reveal letters, remove an unused tile or solve outright, and
 * send the player to the shop when coins run short. Start needs Levels loaded and
 * GlobalData.CurrentLevel set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Assets.Scripts;
using System.Collections;

public class LevelScene : MonoBehaviour
{
    public List<GameObject> WordButtons;
    public List<GameObject> LetterButtons;
    public List<GameObject> Images;
    public GameObject WordPanel;
    public GameObject LetterPanel;
    public GameObject BigImage;
    public GameObject MainCanvas;

    public Text LevelText;
    public GameObject HelpPanel;
    public GameObject HelpButton;
    public Text CoinsText;

    public GameObject WinText;

    public AudioSource CorrectSound;
    public AudioSource ErrorSound;

    public Level CurrentLevel;
    /// <summary>
    /// Index of the last letter revealed by CorrectLetter, where -1 means none; ReturnOpenLetters
    /// replays positions 0 through this value.
    /// </summary>
    private int _correctLettersCount = -1;

    public void Correct()
    {
        CorrectSound.Play();
    }

    public void Error()
    {
        ErrorSound.Play();
    }

    /// <summary>
    /// Index of the first active slot with no letter, or -1 once every active slot is filled,
    /// because IndexOf finds no match for the null that FirstOrDefault returns.
    /// </summary>
    private int currentLetter { get { return WordButtons.IndexOf(WordButtons.FirstOrDefault(b => 
    {
        var text = b.GetComponentInChildren(typeof(Text)) as Text;
        return text.text == string.Empty && b.activeSelf == true;
    })); } }

    // Use this for initialization
    void Start()
    {
        // If no loaded level has the stored id, nothing is set up and only the coin text updates.
        CurrentLevel = LevelDataManager.Levels.FirstOrDefault(l => l.LevelId == GlobalData.CurrentLevel);

        if (CurrentLevel != null)
        {
            InitializeLevel(CurrentLevel);
        }

        UpdateView();
    }

    public void InitializeLevel(Level level)
    {
        CurrentLevel = level;
        // Resets hint progress so letters revealed on the previous level aren't replayed.
        _correctLettersCount = -1;

        if (CurrentLevel.LevelId % 8 == 0 && Advertisement.IsReady()) // after every 8th level show the video
        {
            Advertisement.Show();
        }

        // Stored so Start can find this level again after a visit to the shop.
        GlobalData.CurrentLevel = CurrentLevel.LevelId;
        LevelText.text = "NIVEL " + CurrentLevel.LevelId;


        int i = 0;

        // All slots are hidden first so only TheWord.Length stay active; WordButtons and
        // LetterButtons must be at least as long as TheWord and Letters.
        foreach (var btn in WordButtons)
        {
            btn.SetActive(false);
        }

        foreach (var c in CurrentLevel.TheWord)
        {
            WordButtons.ElementAt(i).SetActive(true);
            var text = WordButtons.ElementAt(i).GetComponentInChildren(typeof(Text)) as Text;
            text.text = string.Empty;
            i++;
        }

        i = 0;

        foreach (var c in CurrentLevel.Letters)
        {
            LetterButtons.ElementAt(i).SetActive(true);
            var text = LetterButtons.ElementAt(i).GetComponentInChildren(typeof(Text)) as Text;
            text.text = c.ToString();
            i++;
        }

        i = 1;

        // Pictures are numbered from 1, one per Images entry; base name x loads
        // Levels/Pictures/x1, x2 and so on.
        foreach (var img in Images.Select(img => img.GetComponent<Image>()))
        {
            LoadImage(img, CurrentLevel.PicturePathBaseName + i);
            i++;
        }

        // A solved level shows its answer with the tiles hidden, and its slot listeners and help
        // button are removed so it can't be changed.
        if (!IsLevelDone())
        {
            LetterPanel.SetActive(true);
            WinText.SetActive(false);
        }
        else
        {
            ShowFullWord();

            foreach (var wordButton in WordButtons)
            {
                wordButton.GetComponent<Button>().onClick.RemoveAllListeners();
            }

            HelpButton.SetActive(false);
        }

        UpdateView();
    }

    private bool IsLevelDone()
    {
        var levelsDone = PlayerPrefs.GetString("LevelsDone");
        // E.g. LevelId 19 reads character 18 of the flag string.
        return levelsDone[CurrentLevel.LevelId - 1].ToString() == "1";
    }

    private bool IsLevelDone(int levelId)
    {
        var levelsDone = PlayerPrefs.GetString("LevelsDone");
        return levelsDone[levelId - 1].ToString() == "1";
    }

    private void LoadImage(Image img, string source)
    {
        img.sprite = Resources.Load<Sprite>("Levels/Pictures/" + source);
    }

    public void LetterPressedProxy(GameObject letter)
    {
        LetterPressed(letter);
    }

    public void LetterPressed(GameObject letter, int placeToPaste = -1)
    {
        // With no empty slot the word is already complete, so taps are ignored.
        if (currentLetter == -1)
        {
            return; // ignore
        }

        GameObject WordButton;

        // Hints pass an explicit slot index, while normal taps fill the first empty slot.
        if (placeToPaste > -1)
        {
            WordButton = WordButtons.ElementAt(placeToPaste);
        }
        else
        {
            WordButton = WordButtons.ElementAt(currentLetter);
        }

        if (WordButton != null)
        {
            (WordButton.GetComponentInChildren(typeof(Text)) as Text).text = (letter.GetComponentInChildren(typeof(Text)) as Text).text;
            (letter.GetComponentInChildren(typeof(Text)) as Text).text = string.Empty;

            // Checked again after the paste: -1 now means this letter filled the last slot.
            if (currentLetter == -1)
            {
                CheckWord(letter);
            }
        }
    }

    private void CheckWord(GameObject letter)
    {
        // Joins the active slots in order, so inactive slots from longer words are left out.
        var word = WordButtons.Where(b => b.activeSelf).Aggregate(string.Empty, (current, wordButton) => current + (wordButton.GetComponentInChildren(typeof(Text)) as Text).text);

        if (word == CurrentLevel.TheWord)
        {
            StartCoroutine(AnimateWin());
        }
        else
        {
            PlayIncorrectAnimation();

            // On a miss the last slot's letter returns to a free tile and that slot is cleared,
            // leaving one gap; for answer CAT, CAB keeps CA and returns B.
            ReturnLetterToLetters((WordButtons.ElementAt(CurrentLevel.TheWord.Length - 1).GetComponentInChildren(typeof(Text)) as Text).text);
            (WordButtons.ElementAt(CurrentLevel.TheWord.Length - 1).GetComponentInChildren(typeof(Text)) as Text).text = string.Empty;
        }
    }


    private IEnumerator AnimateWin()
    {
        Correct();
        // Coins and the done flag are saved before the pause, so leaving during it keeps the win.
        GiveCoins(5);
        ShowFullWord();
        MarkLevelDone();

        yield return new WaitForSeconds(1f);
        // Stops any other coroutine on this component, such as a second AnimateWin.
        StopAllCoroutines();

        MainCanvas.SetActive(false);
        MainCanvas.SetActive(true);

        // Levels holds only the current category, so its last level has no successor and the
        // player goes back to the category menu.
        var nextLevel = LevelDataManager.Levels.FirstOrDefault(l => l.LevelId == CurrentLevel.LevelId + 1);

        if (nextLevel == null)
        {
            if (AllLevelsPassed())
            {
                ReturnToCategoriesWinner();
            }
            else
            {
                ReturnToCategories();
            }
        }

        CurrentLevel = nextLevel;
        if (CurrentLevel != null)
        {
            InitializeLevel(CurrentLevel);
        }
    }

    private bool AllLevelsPassed()
    {
        var allPassed = true;

        // For category n this checks ids from (n - 1) * 18 + 1 while below (n - 1) * 18 + 18; for
        // category 1 that is 1 through 17.
        for (int i = (GlobalData.CurrentCategory - 1) * 18 + 1; i < (GlobalData.CurrentCategory - 1) * 18 + 18; i++)
        {
            allPassed = allPassed && IsLevelDone(i);
        }

        return allPassed;
    }

    private void ReturnToCategories()
    {
        SceneManager.LoadScene("CategoriesScene");
    }

    public static void GiveCoins(int coins)
    {
        int CoinsTotal = PlayerPrefs.GetInt("Coins");
        PlayerPrefs.SetInt("Coins", CoinsTotal + coins);
    }

    private void MarkLevelDone()
    {
        var levelsDone = PlayerPrefs.GetString("LevelsDone");

        // Without a stored string no flag is written.
        if (!string.IsNullOrEmpty(levelsDone))
        {
            // Replaces the single character at LevelId - 1 with '1', so the string keeps its
            // length.
            levelsDone = levelsDone.Remove(CurrentLevel.LevelId - 1,1);
            levelsDone = levelsDone.Insert(CurrentLevel.LevelId - 1, "1");

            PlayerPrefs.SetString("LevelsDone", levelsDone);
        }
    }

    private void ReturnToCategoriesWinner()
    {
        // Unlocks only when the finished category is the newest open one; with OpenCategory 3,
        // finishing category 2 changes nothing.
        if (GlobalData.CurrentCategory == PlayerPrefs.GetInt("OpenCategory"))
        {
            PlayerPrefs.SetInt("OpenCategory", GlobalData.CurrentCategory + 1);
        }

        SceneManager.LoadScene("CategoriesScene");
    }

    private void PlayIncorrectAnimation()
    {
        WordPanel.GetComponent<Animation>().Play();
        Error();
    }

    public void HideBigImage()
    {
        BigImage.SetActive(false);
    }

    public void ShowBigImage(GameObject source)
    {
        BigImage.GetComponent<Image>().sprite = source.GetComponent<Image>().sprite;
        BigImage.SetActive(true);
    }

    public void RemoveLetter(GameObject wordLetter)
    {
        // Letters on a solved level stay in place.
        if (!IsLevelDone())
        {
            var textComponent = wordLetter.GetComponentInChildren(typeof(Text)) as Text;
            var value = textComponent.text;
            textComponent.text = string.Empty;

            ReturnLetterToLetters(value);
        }
    }

    public void BackToCategories()
    {
        // Loads LevelsScene, the level list for the current category.
        SceneManager.LoadScene("LevelsScene");
    }

    private void ReturnLetterToLetters(string letter)
    {
        if (string.IsNullOrEmpty(letter))
        {
            return;
        }
        // Takes the first tile with empty text, which need not be the letter's original tile; if
        // there is none, the letter is dropped.
        var freeLetterButton = LetterButtons.FirstOrDefault(b => string.IsNullOrEmpty((b.GetComponentInChildren(typeof(Text)) as Text).text));

        if (freeLetterButton == null)
        {
            return;
        }

        (freeLetterButton.GetComponentInChildren(typeof(Text)) as Text).text = letter;
    }

    public void ShowHelp()
    {
        HelpPanel.SetActive(true);
    }

    public void CorrectLetter()
    {
        // Each hint reveals the next letter; once every letter of TheWord is revealed, nothing is
        // charged.
        if (_correctLettersCount < CurrentLevel.TheWord.Length - 1)
        {
            if (PlayerPrefs.GetInt("Coins") >= 25)
            {
                // Clears every slot, then restores earlier revealed letters to their positions so
                // the new one lands correctly. For CAT after two hints, C and A go back to slots 0
                // and 1 and T fills slot 2, which completes the word and triggers CheckWord.
                RemoveAllLetters();
                ReturnOpenLetters();

                _correctLettersCount++;
                string letter = CurrentLevel.TheWord[_correctLettersCount].ToString();
                var correctButton = LetterButtons.FirstOrDefault(b => (b.GetComponentInChildren(typeof(Text)) as Text).text == letter);
                LetterPressed(correctButton, _correctLettersCount);

                SubtractCoins(25);
            }
            else
            {
                GoToShop();
            }
        }

        HelpPanel.SetActive(false);
        UpdateView();
    }

    private void ReturnOpenLetters()
    {
        for (int i = 0; i <= _correctLettersCount; i++)
        {
            string letter = CurrentLevel.TheWord[i].ToString();
            var correctButton = LetterButtons.FirstOrDefault(b => (b.GetComponentInChildren(typeof(Text)) as Text).text == letter);
            LetterPressed(correctButton, i);
        }
    }

    private void RemoveAllLetters()
    {
        foreach (var letter in WordButtons.Where(b => b.activeSelf))
        {
            RemoveLetter(letter);
        }
    }

    public void UnusedLetters()
    {
        if (PlayerPrefs.GetInt("Coins") >= 15)
        {
            // Picks the first tile whose letter isn't in TheWord; emptied tiles are skipped
            // because every string contains the empty string. With no match, no coins are spent.
            var letter = LetterButtons.FirstOrDefault(lb => !CurrentLevel.TheWord.Contains((lb.GetComponentInChildren(typeof(Text)) as Text).text));
            if (letter != null)
            {
                RemoveLetterFromLetters(letter);
                SubtractCoins(15);
            }
        }
        else
        {
            GoToShop();
        }

        HelpPanel.SetActive(false);
        UpdateView();
    }

    private void RemoveLetterFromLetters(GameObject letter)
    {
        var textComponent = letter.GetComponentInChildren(typeof(Text)) as Text;
        textComponent.text = string.Empty;
    }

    private void UpdateView()
    {
        CoinsText.text = PlayerPrefs.GetInt("Coins").ToString();
    }

    public void GoToShop()
    {
        // The shop's back button returns here, and Start finds the level again from
        // GlobalData.CurrentLevel in the still-loaded Levels.
        GlobalData.PreviousScene = "GameScene";
        SceneManager.LoadScene("ShopScene");
    }

    public void CancelHelp()
    {
        HelpPanel.SetActive(false);
    }

    private void SubtractCoins(int coins)
    {
        // No lower bound is checked here; callers test the balance first.
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - coins);
    }

    public void ShowFullWord()
    {
        int i = 0;
        // Overwrites each slot with the answer's letter, whatever had been placed.
        foreach (var c in CurrentLevel.TheWord)
        {
            (WordButtons.ElementAt(i).GetComponentInChildren(typeof(Text)) as Text).text = c.ToString();
            i++;
        }
        LetterPanel.SetActive(false);
        WinText.SetActive(true);
    }

    public void HelpFullWord()
    {
        if (PlayerPrefs.GetInt("Coins") >= 100)
        {
            // AnimateWin still pays its 5 coins, so 100 coins becomes 0 and then 5, for a net cost
            // of 95.
            SubtractCoins(100);
            StartCoroutine(AnimateWin());
        }
        else
        {
            GoToShop();
        }
        UpdateView();
        HelpPanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
