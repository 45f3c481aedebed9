/*
 * Holds the settings a path search checks for each grid square: which player or monsters to
 * ignore, and flags for diagonals, level connection and a room to avoid. The square decides its
 * own walkability from these options. Only a trap on a square changes the cost of entering it.
 */
namespace Dungeon
{
    public class AStarOptions
    {
        public AStarOptions(bool IgnorePlayer, Monster IgnoreMonster, bool IgnoreAllMonsters, Squares squares)
        {
            this.IgnoreMonster = IgnoreMonster;
            this.IgnorePlayer = IgnorePlayer;
            this.IgnoreAllMonsters = IgnoreAllMonsters;
            this.Squares = squares;
        }

        public bool IsWalkable(int x, int y)
        {
            return this.Squares.GetExistingSquare(x, y).IsWalkable(this);
        }

        public double GetCostModifier(int x, int y)
        {
            // A multiplier of 1 leaves the step cost unchanged for squares without a trap.
            double r = 1;
            var s = Squares.GetExistingSquare(x, y);

            if (s.Feature != null && s.Feature is Features.Trap)
                r = (s.Feature as Features.Trap).GetAStarCostModifier(IgnoreMonster);

            return r;
        }
        Squares Squares { get; set; }
        public bool IgnoreAllMonsters { get; set; }
        public bool IgnorePlayer { get; set; }
        public Monster IgnoreMonster { get; set; }
        public bool NoDiagonal { get; set; }
        public bool ConnectToLevel { get; set; }
        public Room AvoidRoom { get; set; }
    }
}
