/*
 * Drives the menu and splash scenes from a first launch. It checks the starting coins, the open
 * category and the progress string, how the menu answers taps on open and locked categories, how
 * buying a category works, and the link buttons. Each test loads CategoriesScene itself, because
 * that first load is what gives the stored values the test then reads or overwrites.
 */
using Assets.Scripts;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SplashSetsTheFrameRateAndLoadsTheMenu()
    {
        // Follow loads the splash scene and then the menu that the splash requests, all in one
        // call.
        Go("SplashScene");
        Assert.Equal(600, Application.targetFrameRate);
        Assert.Equal("CategoriesScene", Scene.Current.Name);
    }

    [Fact]
    public void FirstLaunchGivesCoinsAndOpensTheFirstCategory()
    {
        Go("CategoriesScene");
        Assert.Equal(new[] { "Animale", "Fructe", "Obiecte" }, new[] { Label("Category1"), Label("Category2"), Label("Category3") });
        Assert.Equal(Color.white, TextOf("Category1").color);
        // A category that is not yet open is drawn with an alpha of 0.2; the open one stays white.
        Assert.Equal(0.2f, TextOf("Category2").color.a);
        Assert.Equal("100", Label("CoinsText"));
        Assert.Equal(1, PlayerPrefs.GetInt("OpenCategory"));
        Assert.Equal(new string('0', 154), Progress);

        PlayerPrefs.SetInt("Coins", 40);
        // Reloading the menu shows the stored 40 instead of granting the starting coins again.
        Go("CategoriesScene");
        Assert.Equal("40", Label("CoinsText"));
    }

    [Fact]
    public void AnOpenCategoryLoadsItsLevels()
    {
        Go("CategoriesScene");
        Tap("Category1");
        Assert.Equal(1, GlobalData.CurrentCategory);
        Assert.Equal("LevelsScene", Scene.Current.Name);
    }

    [Fact]
    public void LockedCategoriesPrompt()
    {
        Go("CategoriesScene");
        // Category 3 is two steps past the open one, so the menu shows PromptPrevious and not the
        // purchase prompt.
        Tap("Category3");
        Assert.True(Visible("PromptPrevious"));
        Assert.False(Visible("PromptPanel"));
        Tap("PromptPreviousOk");
        Assert.False(Visible("PromptPrevious"));

        // Category 2 is the next one, so the purchase prompt opens. NoButton closes it without
        // buying.
        Tap("Category2");
        Assert.True(Visible("PromptPanel"));
        Tap("NoButton");
        Assert.False(Visible("PromptPanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("OpenCategory"));
    }

    [Fact]
    public void NoThenYesBuysTheCategoryOnceAndStaysOnTheMenu()
    {
        Go("CategoriesScene");
        PlayerPrefs.SetInt("Coins", 200);
        // The prompt is opened twice before Yes, and the price of 100 must still be charged only
        // once, leaving 100 of the 200.
        Tap("Category2", "NoButton", "Category2", "YesButton");
        Assert.Equal(100, Coins);
        Assert.Equal(2, PlayerPrefs.GetInt("OpenCategory"));
        Assert.Equal("CategoriesScene", Scene.Current.Name);
        Assert.Equal(Color.white, TextOf("Category2").color);
        Assert.False(Visible("PromptPanel"));
    }

    [Fact]
    public void BuyingWithTooFewCoinsOpensTheShopAndNothingElse()
    {
        Go("CategoriesScene");
        PlayerPrefs.SetInt("Coins", 99);
        // 99 coins is one short of the price, so Yes leads to the shop and keeps both the coins
        // and the open category unchanged.
        Tap("Category2", "YesButton");
        Assert.Equal("ShopScene", Scene.Current.Name);
        Assert.Equal(99, Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("OpenCategory"));
    }

    [Fact]
    public void LinksOpenTheirPagesAndPayNothing()
    {
        Go("CategoriesScene");
        // The three link buttons only print their open lines and leave the starting 100 coins
        // unchanged.
        Tap("Facebook", "Improvisation", "SelriVan");
        Assert.Contains("(open http://www.facebook.com/examplegamesstudio)", Output.ToString());
        Assert.Contains("(open https://itunes.apple.com/ru/app/example-app/id0000000000)", Output.ToString());
        Assert.Contains("(open http://www.facebook.com/examplepartnerpage)", Output.ToString());
        Assert.Equal(100, Coins);
    }
}
