/*
 * Grid position with value equality, a Nil sentinel of (-1, -1) and packing into a single int for
 * serialization with a factor of 29. Extension methods add the Nil test, one-step neighbours in
 * eight directions and a king-move distance.
 */
using System;
using System.Linq;

namespace Dungeon
{
    public struct Coord
    {
        public int X { get; private set; }
        public int Y { get; private set; }

        public Coord(int x, int y)
            : this()
        {
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// Nil marks the absence of a position; ToSerialize maps it to -1 and FromSerialize maps -1
        /// back to it.
        /// </summary>
        public static Coord Nil = new Coord(-1, -1);

        public static bool operator ==(Coord c1, Coord c2)
        {
            return c1.Equals(c2);
        }

        public static bool operator !=(Coord c1, Coord c2)
        {
            return !c1.Equals(c2);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Coord)) return false;

            Coord o = (Coord)obj;
            return this.X == o.X && this.Y == o.Y;
        }

        public override int GetHashCode()
        {
            return GetHashCode(X, Y);
        }

        /// <summary>
        /// Uses the same formula as ToSerialize, so a non-Nil coordinate's hash equals its
        /// serialized int.
        /// </summary>
        public static int GetHashCode(int x, int y)
        {
            return x + y * 29;
        }

        public static Coord FromSerialize(int i)
        {
            if (i == -1)
                return Coord.Nil;
            // This inverts ToSerialize only when 0 <= X < 29 and Y >= 0; e.g. 61 gives (61 % 29,
            // 61 / 29) = (3, 2).
            return new Coord(i % 29, i / 29);
        }

        public static int ToSerialize(Coord pos)
        {
            if (pos.IsNil())
                return -1;
            else
                return pos.X + pos.Y * 29;
        }
    }

    public static class CoordExtensions
    {
        public static bool IsNil(this Coord coord)
        {
            return coord.X == -1 && coord.Y == -1;
        }

        public static Coord GetCoordInDir(this Coord coord, Direction dir)
        {
            switch (dir)
            {
                case Direction.Up:
                    // Up increases Y and Down decreases it; each diagonal combines one step on
                    // both axes.
                    return new Coord(coord.X, coord.Y + 1);
                case Direction.Down:
                    return new Coord(coord.X, coord.Y - 1);
                case Direction.Left:
                    return new Coord(coord.X - 1, coord.Y);
                case Direction.Right:
                    return new Coord(coord.X + 1, coord.Y);
                case Direction.UpLeft:
                    return new Coord(coord.X - 1, coord.Y + 1);
                case Direction.UpRight:
                    return new Coord(coord.X + 1, coord.Y + 1);
                case Direction.DownLeft:
                    return new Coord(coord.X - 1, coord.Y - 1);
                case Direction.DownRight:
                    return new Coord(coord.X + 1, coord.Y - 1);
            }

            Util.Assert(false);
            throw new NotImplementedException();
        }

        public static int DumbDistance(this Coord coord, Coord coord2)
        {
            // Chebyshev distance, where a diagonal step counts as 1; e.g. (0,0) to (3,5) is 5.
            return Math.Max(Math.Abs(coord.X - coord2.X), Math.Abs(coord.Y - coord2.Y));
        }
    }
}
