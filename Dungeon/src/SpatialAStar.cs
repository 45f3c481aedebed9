using System;
using System.Collections.Generic;

namespace Dungeon
{
    /// <summary>
    /// A* path finder over the level grid (Constants.LEVEL_X_SIZE by LEVEL_Y_SIZE). Walkability and
    /// step costs are asked of the search context on every search, so nothing is read from the
    /// squares it is built from.
    /// </summary>
    public class SpatialAStar<TContext> where TContext : AStarOptions
    {
        class Pos : IPos
        {
            public int X { get; set; }
            public int Y { get; set; }
        }

        public SpatialAStar(Squares squares)
        {
        }

        /// <summary>
        /// Returns the path from start to end, both included, or null when end can't be reached.
        /// A step costs 1 (1.41 diagonally) times the context's cost modifier of the square
        /// entered; only walkable squares are entered, the start itself need not be walkable.
        /// </summary>
        public LinkedList<IPos> Search(Coord start, Coord end, TContext ctx)
        {
            int sizeX = Constants.LEVEL_X_SIZE, sizeY = Constants.LEVEL_Y_SIZE;
            var cost = new double[sizeX, sizeY];
            var from = new Coord[sizeX, sizeY];
            var closed = new bool[sizeX, sizeY];
            for (int x = 0; x < sizeX; x++)
                for (int y = 0; y < sizeY; y++)
                    cost[x, y] = double.MaxValue;

            var open = new PriorityQueue<Coord, double>();
            cost[start.X, start.Y] = 0;
            open.Enqueue(start, Heuristic(start.X, start.Y, end, ctx));
            while (open.TryDequeue(out Coord cur, out double _))
            {
                if (cur == end)
                {
                    var path = new LinkedList<IPos>();
                    for (Coord c = end; ; c = from[c.X, c.Y])
                    {
                        path.AddFirst(new Pos { X = c.X, Y = c.Y });
                        if (c == start)
                            return path;
                    }
                }
                if (closed[cur.X, cur.Y])
                    continue;
                closed[cur.X, cur.Y] = true;

                for (int dx = -1; dx <= 1; dx++)
                {
                    for (int dy = -1; dy <= 1; dy++)
                    {
                        bool diagonal = dx != 0 && dy != 0;
                        if ((dx == 0 && dy == 0) || (diagonal && ctx.NoDiagonal))
                            continue;
                        int nx = cur.X + dx, ny = cur.Y + dy;
                        if (nx < 0 || ny < 0 || nx >= sizeX || ny >= sizeY || closed[nx, ny] || !ctx.IsWalkable(nx, ny))
                            continue;
                        double newCost = cost[cur.X, cur.Y] + (diagonal ? Math.Sqrt(2) : 1) * ctx.GetCostModifier(nx, ny);
                        if (newCost < cost[nx, ny])
                        {
                            cost[nx, ny] = newCost;
                            from[nx, ny] = cur;
                            open.Enqueue(new Coord(nx, ny), newCost + Heuristic(nx, ny, end, ctx));
                        }
                    }
                }
            }
            return null;
        }

        // Least possible cost to end: Manhattan distance without diagonals, octile distance with
        // them (cost modifiers are never below 1).
        static double Heuristic(int x, int y, Coord end, TContext ctx)
        {
            int dx = Math.Abs(end.X - x), dy = Math.Abs(end.Y - y);
            if (ctx.NoDiagonal)
                return dx + dy;
            return Math.Max(dx, dy) + (Math.Sqrt(2) - 1) * Math.Min(dx, dy);
        }
    }
}
