/*
 * Data record for one category: its numeric id and display name.
 */
namespace Assets.Scripts
{
    public class Category
    {
        public int Id;
        public string Name;
    }
}
