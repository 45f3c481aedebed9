/*
 * Applies acid to one square: each item on it has its own 25% chance to corrode, and an occupying
 * monster corrodes unless its magic resistance check at the given level succeeds.
 */
using Dungeon.Monsters;

namespace Dungeon.Affects
{
    public static class Acid
    {
        public static void SquareAffect(Square sq, MagicResLevel mrLevel)
        {
            foreach (var item in sq.Items)
            {
                if (Util.PercentChance(25))
                {
                    item.Erode(ErosionType.Corrosion);
                }
            }

            if (sq.Monster != null && !sq.Monster.CheckMagicResistance(mrLevel))
            {
                Util.AttemptCorrodeErosionOn(sq.Monster, ErosionType.Corrosion);
            }
        }
    }
}
