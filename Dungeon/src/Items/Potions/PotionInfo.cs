/*
 * Plain holder for a potion's tile, colour text and identified flag.
 */
namespace Dungeon.Items.Potions
{
	public class PotionInfo
	{
		public ETile Tile;
		public string ColorDesc;
		public bool Known;
	}
}
