/*
 * Static fields carry the chosen category and level between scene loads.
 */
namespace Assets.Scripts
{
    public static class GlobalData
    {
        public static int CurrentCategory;
        public static int CurrentLevel;
        public static string PreviousScene;
    }
}
