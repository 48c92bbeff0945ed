using System;
using System.IO;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game as Play does: scenes loaded through Play's Scene, taps by object name. Each test
/// starts from a first launch, with what the stand-in prints kept in Output.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter Output = new StringWriter();

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        GlobalData.CurrentCategory = GlobalData.CurrentLevel = 0;
        GlobalData.PreviousScene = null;
        Advertisement.result = ShowResult.Finished;
        Console.SetOut(Output);
    }

    protected static void Go(string scene)
    {
        SceneManager.LoadScene(scene);
        Scene.Follow();
    }

    protected static void Tap(params string[] names)
    {
        foreach (var name in names)
            Scene.Tap(name);
    }

    /// <summary>Opens the menu, with the coins given, and plays that level of category 1.</summary>
    protected static void OpenLevel(int level, int coins = 100)
    {
        Go("CategoriesScene");
        PlayerPrefs.SetInt("Coins", coins);
        Tap("Category1", "Level" + level);
    }

    /// <summary>Taps, for each letter of the word, a visible letter button that shows it.</summary>
    protected static void Spell(string word)
    {
        foreach (var c in word)
            Tap(Enumerable.Range(1, 10).Select(i => "Letter" + i).First(n => Visible(n) && Label(n) == c.ToString()));
    }

    /// <summary>The labels of the objects named prefix1 to prefix&lt;count&gt;.</summary>
    protected static string[] Labels(string prefix, int count) => Enumerable.Range(1, count).Select(i => Label(prefix + i)).ToArray();

    protected static Text TextOf(string name) => Scene.Current[name].GetComponent<Text>();
    protected static string Label(string name) => TextOf(name).text;
    protected static bool Visible(string name) => Scene.Current[name].activeInHierarchy;
    protected static int Coins => PlayerPrefs.GetInt("Coins");
    protected static string Progress => PlayerPrefs.GetString("LevelsDone");
}
