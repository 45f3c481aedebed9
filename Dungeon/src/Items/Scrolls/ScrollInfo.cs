/*
 * Holds a scroll's display tile, color description and known flag.
 */
namespace Dungeon.Items.Scrolls
{
    public class ScrollInfo
    {
        public ETile Tile;
        public string ColorDesc;
        public bool Known;
    }
}
