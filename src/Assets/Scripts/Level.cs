/*
 * Data record for one puzzle: ids, picture base name, answer and letter tiles.
 */
namespace Assets.Scripts
{
    public class Level
    {
        public int LevelId;
        public int CategoryId;
        public string PicturePathBaseName;
        public string TheWord;
        public string Letters;
    }
}
