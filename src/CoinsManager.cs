/*
 * Runs the coin shop. Each link button opens an external page, credits coins and sets a
 * PlayerPrefs flag, and UpdateView then swaps every flagged button for its done marker and
 * refreshes the total. A fully watched rewarded ad pays 20 coins. Balances live in the shared
 * "Coins" preference that the category and level screens also read and spend. The back button
 * returns to whichever scene stored itself in GlobalData.PreviousScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Assets.Scripts;

public class CoinsManager : MonoBehaviour
{
    public GameObject LikeUsButton;
    public GameObject LikeUsDone;
    public GameObject RateUsButton;
    public GameObject RateUsDone;
    public GameObject SeeUsButton;
    public GameObject SeeUsDone;
    public GameObject GSButton;
    public GameObject GSDone;
    public GameObject GarumButton;
    public GameObject GarumDone;

    public Text CoinsText;

    // Use this for initialization
    void Start()
    {
        UpdateView();
    }

    public void UpdateView()
    {
        // A flag above 0 means the reward was taken, so the button is hidden and its done marker
        // shown.
        if (PlayerPrefs.GetInt("LikeUs") > 0)
        {
            LikeUsButton.SetActive(false);
            LikeUsDone.SetActive(true);
        }

        if (PlayerPrefs.GetInt("RateUs") > 0)
        {
            RateUsButton.SetActive(false);
            RateUsDone.SetActive(true);
        }

        if (PlayerPrefs.GetInt("SeeUs") > 0)
        {
            SeeUsButton.SetActive(false);
            SeeUsDone.SetActive(true);
        }

        if (PlayerPrefs.GetInt("GS") > 0)
        {
            GSButton.SetActive(false);
            GSDone.SetActive(true);
        }

        // GarumButton is not hidden, so this link stays pressable; the flag check in Garum limits
        // its 30 coins to the first press.
        if (PlayerPrefs.GetInt("Garum") > 0)
        {
            GarumDone.SetActive(true);
        }

        CoinsText.text = PlayerPrefs.GetInt("Coins").ToString();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Awake and Start both call UpdateView; the second call only rewrites the same state.
    /// </summary>
    void Awake()
    {
        UpdateView();
    }

    public void OpenFacebookPage()
    {
        Application.OpenURL("http://www.facebook.com/examplegamesstudio");
        // Pays on every call without checking LikeUs; repeats are prevented only by UpdateView
        // hiding the button once the flag is set.
        GiveCoins(10);
        MarkDone("LikeUs");
        UpdateView();
    }

    void MarkDone(string key)
    {
        PlayerPrefs.SetInt(key, 1);
    }

    public void OpenSelriVanPage()
    {
        Application.OpenURL("http://www.facebook.com/examplepartnerpage");
        GiveCoins(10);
        MarkDone("GS");
        UpdateView();
    }

    public void OpenGamePage()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.picturewordgame");
        GiveCoins(10);
        MarkDone("RateUs");
        UpdateView();
    }

    public void OpenOtherGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Games%20Studio&hl=en");
        GiveCoins(10);
        MarkDone("SeeUs");
        UpdateView();
    }

    public void Garum()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.partnerapp");

        // The flag is read before MarkDone sets it, so only the first press pays.
        if (PlayerPrefs.GetInt("Garum") == 0)
        {
            GiveCoins(30);
        }
        MarkDone("Garum");
        UpdateView();
    }

    public void ShowRewardedAd()
    {
        // When no ad is ready the call does nothing and no coins change.
        if (Advertisement.IsReady())
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(string.Empty, options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished ad pays and refreshes the total; skipped or failed results just log.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                GiveCoins(20);
                UpdateView();
                break;

            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;

            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public static void GiveCoins(int coins)
    {
        // Read-add-write on the shared Coins preference; LevelScene keeps an identical copy of
        // this logic.
        int CoinsTotal = PlayerPrefs.GetInt("Coins");
        PlayerPrefs.SetInt("Coins", CoinsTotal + coins);
    }

    public void BackToCategories()
    {
        // Set to "CategoriesScene" or "GameScene" by the screen that opened the shop.
        SceneManager.LoadScene(GlobalData.PreviousScene);
    }
}
