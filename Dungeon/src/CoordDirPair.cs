/*
 * Pairs a grid coordinate with a direction as one small mutable value.
 */
namespace Dungeon
{
    //Can't be serialized
    public struct CoordDirPair
    {
        public Coord Coord;
        public Direction Dir;

        public CoordDirPair(Coord coord, Direction dir)
        {
            this.Coord = coord;
            this.Dir = dir;
        }
    }
}
