/*
 * Reads the shipped level data directly, without loading any scene. It checks the category list
 * and the level ids that InitLevels gives for category 2. The assembly-wide attribute below turns
 * off parallel test runs, because every test shares static state such as PlayerPrefs, the console
 * writer and Scene.Current.
 */
using System.Linq;
using Assets.Scripts;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelDataTests
{
    [Fact]
    public void ShippedDataReadsBackWithIdsCountedFromTheCurrentCategory()
    {
        Assert.Equal(new[] { "1 Animale", "2 Fructe", "3 Obiecte" },
            LevelDataManager.GetCategories(CategoriesScript.PackNumber).Select(c => c.Id + " " + c.Name));

        // CurrentCategory is set as well as the argument, and the ids are expected to continue at
        // 19 and 20 rather than restart at 1.
        GlobalData.CurrentCategory = 2;
        LevelDataManager.InitLevels(2);
        Assert.Equal(new[] { 19, 20 }, LevelDataManager.Levels.Select(l => l.LevelId));
        Assert.All(LevelDataManager.Levels, l => Assert.Equal(2, l.CategoryId));
    }
}
