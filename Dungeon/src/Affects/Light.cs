namespace Dungeon.Affects
{
    /// <summary>
    /// Lights or darkens the squares of a circle around a centre. A square's IsDark swaps its room
    /// tile; if the player is on that level, what it sees is worked out again at once.
    /// </summary>
    public static class Light
    {
        public static void Light5Radius(Square centre)
        {
            SetDark(centre, Patterns.Pattern_Circle5, false);
        }

        public static void Light9Radius(Square centre)
        {
            SetDark(centre, Patterns.Pattern_Circle9, false);
        }

        public static void Dark5Radius(Square centre)
        {
            SetDark(centre, Patterns.Pattern_Circle5, true);
        }

        static void SetDark(Square centre, bool[,] pattern, bool dark)
        {
            Patterns.PerformOnSquares(centre, pattern, sq => sq.IsDark = dark);

            var player = centre.Level.World.Player;
            if (player != null && player.Level == centre.Level)
            {
                player.Vision.RecalcCanSee();
                player.ExploreSurroundings();
            }
        }
    }
}
