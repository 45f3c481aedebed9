using System;
using System.Collections.Generic;
using System.Linq;

namespace Dungeon
{
    /// <summary>
    /// Square boolean masks run around a centre. A mask is odd-sized, indexed [x, y], and its middle
    /// cell is the centre, which every mask here includes. Squares outside the level (or never made,
    /// the level's nil square) are skipped; the array forms give the nil value for cells outside the
    /// grid instead.
    /// </summary>
    public static class Patterns
    {
        /// <summary>
        /// Limits a mask to one quadrant, the axes included (screen y grows downwards): 1 up-right,
        /// 2 up-left, 3 down-left, 4 down-right.
        /// </summary>
        public enum Options { Default, Quad1Only, Quad2Only, Quad3Only, Quad4Only }

        public static readonly bool[,] Pattern_Range1 = Box(1);
        public static readonly bool[,] Pattern_Range2 = Box(2);
        public static readonly bool[,] Pattern_Circle2 = CirclePatternFromRange(2);
        public static readonly bool[,] Pattern_Circle3 = CirclePatternFromRange(3);
        public static readonly bool[,] Pattern_Circle5 = CirclePatternFromRange(5);
        public static readonly bool[,] Pattern_Circle9 = CirclePatternFromRange(9);

        // Irregular blobs the cavern generator grows its caves with.
        public static readonly bool[,] Pattern_Cavern_Rnd1 = Mask(".#.", "###", ".#.");
        public static readonly bool[,] Pattern_Cavern_Rnd2 = Mask(".##..", ".###.", "#####", ".###.", "..#..");
        public static readonly bool[,] Pattern_Cavern_Rnd3 = Mask("..#..", ".####", "####.", ".##..", "..#..");
        public static readonly bool[,] Pattern_Cavern_Rnd4 = Mask("..#....", ".###...", "..####.", ".######", "..###..", "...##..", "...#...");
        public static readonly bool[,] Pattern_Cavern_Rnd5 = Mask(".###.", "#####", "#####", "#####", ".###.");

        /// <summary>
        /// A disc of the given radius: cells with dx² + dy² &lt;= range² + range, so range 1 is the
        /// full 3x3 block.
        /// </summary>
        public static bool[,] CirclePatternFromRange(int range)
        {
            var p = new bool[2 * range + 1, 2 * range + 1];
            for (int dx = -range; dx <= range; dx++)
                for (int dy = -range; dy <= range; dy++)
                    p[dx + range, dy + range] = dx * dx + dy * dy <= range * range + range;
            return p;
        }

        static bool[,] Box(int range)
        {
            var p = new bool[2 * range + 1, 2 * range + 1];
            for (int x = 0; x <= 2 * range; x++)
                for (int y = 0; y <= 2 * range; y++)
                    p[x, y] = true;
            return p;
        }

        // One string per row, '#' marking a cell of the mask.
        static bool[,] Mask(params string[] rows)
        {
            var p = new bool[rows.Length, rows.Length];
            for (int y = 0; y < rows.Length; y++)
                for (int x = 0; x < rows.Length; x++)
                    p[x, y] = rows[y][x] == '#';
            return p;
        }

        static bool InPattern(bool[,] pattern, Options o, int dx, int dy)
        {
            int r = pattern.GetLength(0) / 2;
            if (Math.Abs(dx) > r || Math.Abs(dy) > r || !pattern[dx + r, dy + r])
                return false;
            switch (o)
            {
                case Options.Quad1Only: return dx >= 0 && dy <= 0;
                case Options.Quad2Only: return dx <= 0 && dy <= 0;
                case Options.Quad3Only: return dx <= 0 && dy >= 0;
                case Options.Quad4Only: return dx >= 0 && dy >= 0;
                default: return true;
            }
        }

        static IEnumerable<Square> SquaresInPattern(Level level, Coord centre, bool[,] pattern, Options o)
        {
            int r = pattern.GetLength(0) / 2;
            for (int dy = -r; dy <= r; dy++)
                for (int dx = -r; dx <= r; dx++)
                {
                    if (!InPattern(pattern, o, dx, dy))
                        continue;
                    var sq = level.GetExistingSquare(centre.X + dx, centre.Y + dy);
                    if (!sq.IsNil)
                        yield return sq;
                }
        }

        public static void PerformOnSquares(Square centre, bool[,] pattern, Action<Square> a)
        {
            foreach (var sq in SquaresInPattern(centre.Level, centre.Coord, pattern, Options.Default))
                a(sq);
        }

        /// <summary>
        /// Calls f on each square of the pattern until f returns false.
        /// </summary>
        public static void FindInSquares(Square centre, bool[,] pattern, Options o, Func<Square, bool> f)
        {
            FindInSquares(centre.Level, centre, pattern, o, f);
        }

        public static void FindInSquares(Level level, Square centre, bool[,] pattern, Options o, Func<Square, bool> f)
        {
            foreach (var sq in SquaresInPattern(level, centre.Coord, pattern, o))
                if (!f(sq))
                    return;
        }

        /// <summary>
        /// A random square of the pattern that passes the filter, or null when none does.
        /// </summary>
        public static Square RandomSquareInPattern(Square centre, bool[,] pattern, Options o, Func<Square, bool> filter)
        {
            var found = SquaresInPattern(centre.Level, centre.Coord, pattern, o).Where(filter).ToList();
            return found.Count == 0 ? null : found[Util.Random.Next(found.Count)];
        }

        /// <summary>
        /// Calls f(cell, inPattern) on every cell of the mask's square around grid[x, y], the pattern
        /// and its padding (the cells the mask or the quadrant leaves out), until f returns false.
        /// </summary>
        public static void FindInArray<T>(T[,] grid, int x, int y, T nil, bool[,] pattern, Options o, Func<T, bool, bool> f)
        {
            int r = pattern.GetLength(0) / 2;
            for (int dy = -r; dy <= r; dy++)
                for (int dx = -r; dx <= r; dx++)
                    if (!f(Cell(grid, x + dx, y + dy, nil), InPattern(pattern, o, dx, dy)))
                        return;
        }

        public static void PerformOnArray<T>(T[,] grid, int x, int y, T nil, bool[,] pattern, Options o, Action<T> a)
        {
            int r = pattern.GetLength(0) / 2;
            for (int dy = -r; dy <= r; dy++)
                for (int dx = -r; dx <= r; dx++)
                    if (InPattern(pattern, o, dx, dy))
                        a(Cell(grid, x + dx, y + dy, nil));
        }

        static T Cell<T>(T[,] grid, int x, int y, T nil)
        {
            return x < 0 || y < 0 || x >= grid.GetLength(0) || y >= grid.GetLength(1) ? nil : grid[x, y];
        }
    }
}
