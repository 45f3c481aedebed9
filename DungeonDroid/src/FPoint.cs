/*
 * A plain pair of float X and Y coordinates with no behaviour.
 */
namespace DungeonDroid
{
	public struct FPoint
	{
		public float X;
		public float Y;
	}
}
