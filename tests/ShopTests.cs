/*
 * Exercises the shop's paying buttons and its Back button. Each link button pays once, then swaps
 * for its Done object, and stays paid across visits because the payment is recorded in
 * PlayerPrefs. A rewarded ad pays only when its result is Finished, and Back returns to the scene
 * the shop was opened from.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void LinksAndAdsPayAndBackReturns()
    {
        Go("CategoriesScene");
        Tap("Shop");
        // The four links pay 10 each, taking 100 to 140. GarumButton then adds 30 to reach 170,
        // and a finished ad adds 20 to reach 190.
        foreach (var link in new[] { "LikeUs", "RateUs", "SeeUs", "GS" })
        {
            var coins = Coins;
            Tap(link + "Button");
            Assert.Equal(coins + 10, Coins);
            Assert.True(Visible(link + "Done"));
            Assert.False(Visible(link + "Button"));
        }
        Assert.Contains("(open https://play.google.com/store/apps/details?id=com.example.picturewordgame)", Output.ToString());
        Tap("GarumButton");
        Assert.Contains("(open https://play.google.com/store/apps/details?id=com.example.partnerapp)", Output.ToString());
        Assert.Equal(170, Coins);
        Assert.True(Visible("GarumDone"));
        Tap("WatchAd");
        Assert.Equal(190, Coins);
        Assert.Equal("190", Label("CoinsText"));
        Tap("Back");
        Assert.Equal("CategoriesScene", Scene.Current.Name);
    }

    [Fact]
    public void LinksPayOnceAcrossVisits()
    {
        Go("CategoriesScene");
        // LikeUs pays 10 and Garum pays 30, giving 140. On the second visit LikeUs is shown as
        // done, and tapping Garum again pays nothing.
        Tap("Shop", "LikeUsButton", "GarumButton", "Back", "Shop");
        Assert.False(Visible("LikeUsButton"));
        Assert.True(Visible("LikeUsDone"));
        Tap("GarumButton");
        Assert.Equal(140, Coins);
    }

    [Fact]
    public void ASkippedOrFailedAdPaysNothing()
    {
        Go("ShopScene");
        // A Skipped or Failed result passes the callback without paying. ShopScene loaded directly
        // has no first-launch coins, so the total stays 0.
        foreach (var result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.result = result;
            Tap("WatchAd");
        }
        Assert.Equal(0, Coins);
    }

    [Fact]
    public void TheShopsBackReopensTheSameLevel()
    {
        OpenLevel(3);
        // The shop was opened from level 3, so Back reloads GameScene at that same level.
        Tap("Shop", "Back");
        Assert.Equal("GameScene", Scene.Current.Name);
        Assert.Equal("NIVEL 3", Label("LevelText"));
    }
}
