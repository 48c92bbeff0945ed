/*
 * Plays levels of category 1, and one of category 2, through taps on the real GameScene and
 * LevelsScene objects. The tests check the word slots, letters, sounds, hints, stored coins and
 * the LevelsDone progress string. Most tests start with OpenLevel, which loads the menu first so
 * that the first-launch values exist before coins or progress are overwritten.
 */
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void TheLevelListShowsTheCategorysIdsAndOpensALevel()
    {
        Go("CategoriesScene");
        // After the first menu load, Progress is a string of zeros. Putting a '1' at index 18
        // marks the nineteenth character, and the test then expects the button labelled 19 to
        // carry the solved tint.
        PlayerPrefs.SetString("LevelsDone", Progress.Remove(18, 1).Insert(18, "1"));
        GlobalData.CurrentCategory = 2;
        Go("LevelsScene");
        Assert.Equal("19", Label("Level1"));
        Assert.Equal(new Color(0.56f, 0.94f, 0.49f), Scene.Current["Level1"].GetComponent<UnityEngine.UI.Image>().color);
        Assert.Equal("20", Label("Level2"));
        // Category 2 has only two levels, so the third level button stays hidden.
        Assert.False(Visible("Level3"));

        Tap("Level2");
        Assert.Equal("NIVEL 20", Label("LevelText"));
        // The first Back goes from the game to the level list and the second to the menu.
        Tap("Back", "Back");
        Assert.Equal("CategoriesScene", Scene.Current.Name);
    }

    [Fact]
    public void AWrongWordIsRefusedAndTheRightOnePays()
    {
        OpenLevel(1);
        Assert.Equal("NIVEL 1", Label("LevelText"));
        // The word CAINE has five letters, so slots 1 to 5 are shown and Word6 stays hidden.
        Assert.True(Visible("Word5"));
        Assert.False(Visible("Word6"));
        Assert.Equal("caine1", Scene.Current["Picture1"].GetComponent<UnityEngine.UI.Image>().sprite.name);

        // Filling every slot with a wrong word plays the error sound and the panel animation. The
        // slots then read C, A, I, N and an empty fifth slot.
        Spell("CAINB");
        Assert.True(Scene.Current["ErrorSound"].GetComponent<AudioSource>().isPlaying);
        Assert.True(Scene.Current["WordPanel"].GetComponent<Animation>().isPlaying);
        Assert.Equal(new[] { "C", "A", "I", "N", "" }, Labels("Word", 5));
        // Tapping a filled slot clears it and returns its letter. Afterwards exactly one letter
        // button shows N again.
        Tap("Word4");
        Assert.Equal("", Label("Word4"));
        Assert.Equal(1, Labels("Letter", 10).Count(l => l == "N"));

        Spell("NE");
        Assert.True(Scene.Current["CorrectSound"].GetComponent<AudioSource>().isPlaying);
        // The 100 starting coins plus the 5 paid for the word give 105. The first progress
        // character becomes '1' and level 2 opens.
        Assert.Equal(105, Coins);
        Assert.Equal("1" + new string('0', 153), Progress);
        Assert.Equal("NIVEL 2", Label("LevelText"));
        // Level 2 follows without an ad, unlike OpenLevel(8) below.
        Assert.DoesNotContain("(ad)", Output.ToString());
    }

    [Fact]
    public void ASolvedLevelShowsItsWordWithNoLettersOrHelp()
    {
        Go("CategoriesScene");
        PlayerPrefs.SetString("LevelsDone", "1" + Progress.Substring(1));
        // On a level already solved, tapping Word1 changes nothing: the word stays complete, and
        // the letters and help are hidden.
        Tap("Category1", "Level1", "Word1");
        Assert.Equal("CAINE", string.Concat(Labels("Word", 5)));
        Assert.False(Visible("LetterPanel"));
        Assert.False(Visible("HelpButton"));
        Assert.True(Visible("WinText"));
        Tap("Back");
        Assert.Equal("LevelsScene", Scene.Current.Name);
    }

    [Fact]
    public void FinishingTheHighestOpenCategoryOpensTheNext()
    {
        Go("CategoriesScene");
        // Seventeen '1's mark levels 1 to 17 as solved, so solving level 18 completes category 1
        // while it is the highest open category.
        PlayerPrefs.SetString("LevelsDone", new string('1', 17) + Progress.Substring(17));
        Tap("Category1", "Level18");
        Spell("PESTE");
        Assert.Equal("CategoriesScene", Scene.Current.Name);
        Assert.Equal(2, PlayerPrefs.GetInt("OpenCategory"));
        Assert.Equal(Color.white, TextOf("Category2").color);
    }

    [Fact]
    public void FinishingAnOlderOrUnfinishedCategoryOpensNothing()
    {
        // Each call loads the menu first, then overrides OpenCategory and the progress string
        // before solving level 18.
        void Finish(int openCategory, int solved)
        {
            Go("CategoriesScene");
            PlayerPrefs.SetInt("OpenCategory", openCategory);
            PlayerPrefs.SetString("LevelsDone", new string('1', solved) + new string('0', 154 - solved));
            Tap("Category1", "Level18");
            Spell("PESTE");
            Assert.Equal("CategoriesScene", Scene.Current.Name);
            Assert.Equal(openCategory, PlayerPrefs.GetInt("OpenCategory"));
        }

        // The open category is already past 1, so finishing category 1 leaves it at 3.
        Finish(openCategory: 3, solved: 17);
        // Level 17 is unsolved here, so category 1 is not complete and 1 stays open.
        Finish(openCategory: 1, solved: 16);
    }

    [Fact]
    public void APictureShowsBigAndHides()
    {
        OpenLevel(1);
        Tap("Picture3");
        Assert.True(Visible("BigImage"));
        Assert.Equal("caine3", Scene.Current["BigImage"].GetComponent<UnityEngine.UI.Image>().sprite.name);
        Tap("BigImage");
        Assert.False(Visible("BigImage"));
    }

    [Fact]
    public void HintsRevealRemoveAndSolveForCoins()
    {
        OpenLevel(1, coins: 200);
        Tap("HelpButton");
        Assert.True(Visible("HelpPanel"));
        // Each reveal costs 25, so two reveals take 200 to 150 and fill slots 1 and 2 with C and
        // A.
        Tap("RevealLetter", "HelpButton", "RevealLetter");
        Assert.Equal(new[] { "C", "A", "" }, Labels("Word", 3));
        Assert.Equal(150, Coins);
        // One removal costs 15 (150 to 135). With C and A already moved into the word, eight
        // letters were left, and the removal brings that to 7.
        Tap("HelpButton", "RemoveUnusedLetter");
        Assert.Equal(135, Coins);
        Assert.Equal(7, Labels("Letter", 10).Count(l => l != ""));
        Tap("HelpButton", "CancelHelp");
        Assert.False(Visible("HelpPanel"));
        // Solving costs 95, which takes 135 to 40. It counts as a win, so level 2 opens.
        Tap("HelpButton", "SolveWord");
        Assert.Equal(40, Coins);
        Assert.Equal('1', Progress[0]);
        Assert.Equal("NIVEL 2", Label("LevelText"));
    }

    [Fact]
    public void HintsNeedTheirCoinsAndRemovalNeverTakesALetterOfTheWord()
    {
        OpenLevel(1);
        // Five removals at 15 take 75 coins and clear the five letters that are not in CAINE. The
        // sixth removal finds nothing to remove and takes nothing, which leaves 25.
        for (var i = 0; i < 6; i++)
            Tap("HelpButton", "RemoveUnusedLetter");
        Assert.Equal(25, Coins);
        Assert.Equal("ACEIN", string.Concat(Labels("Letter", 10).OrderBy(l => l)));

        // With 10 coins, every hint costs more than the player has. Each one goes to the shop
        // without charging, and Back reopens level 1.
        PlayerPrefs.SetInt("Coins", 10);
        foreach (var hint in new[] { "RevealLetter", "RemoveUnusedLetter", "SolveWord" })
        {
            Tap("HelpButton", hint);
            Assert.Equal("ShopScene", Scene.Current.Name);
            Tap("Back");
            Assert.Equal("NIVEL 1", Label("LevelText"));
        }
        Assert.Equal(10, Coins);
    }

    [Fact]
    public void AnAdShowsOnEveryEighthLevel()
    {
        OpenLevel(8);
        Assert.Contains("(ad)", Output.ToString());
    }

    [Fact]
    public void ButtonsPlayTheSoundScriptsSounds()
    {
        OpenLevel(1);
        // SoundScript holds the three sources on the Sounds object. A letter tap plays its click,
        // and Correct and Error play the other two.
        var sounds = Scene.Current.Scripts.OfType<SoundScript>().Single();
        Tap("Letter1");
        Assert.True(sounds.ClickSound.isPlaying);
        sounds.Correct();
        sounds.Error();
        Assert.True(sounds.CorrectSound.isPlaying && sounds.ErrorSound.isPlaying);
    }
}
