using System.Linq;

namespace Dungeon.Affects
{
    /// <summary>
    /// Burns some items lying on the square and, unless it resists, scorches the monster standing
    /// there: its worn gear may erode and its burnable items may go up in flames. Damage to the
    /// monster itself is dealt by the caller.
    /// </summary>
    public static class Fire
    {
        public static void SquareAffect(Square sq, MagicResLevel mrLevel)
        {
            // Copied first, since a burnt item leaves the square.
            foreach (var item in sq.Items.ToList())
            {
                // Each item rolls independently, as with acid.
                if (Util.PercentChance(25))
                {
                    var burnable = item as IBurnable;
                    if (burnable != null)
                    {
                        if (burnable.IsBurnable)
                            burnable.Burn(sq);
                    }
                    else
                    {
                        item.Erode(ErosionType.Burning);
                    }
                }
            }

            if (sq.Monster != null && !sq.Monster.CheckMagicResistance(mrLevel))
            {
                Util.AttemptCorrodeErosionOn(sq.Monster, ErosionType.Burning);
                foreach (var burnable in sq.Monster.Items.FlatList.OfType<IBurnable>().ToList())
                {
                    if (burnable.IsBurnable && Util.PercentChance(25))
                        burnable.Burn(sq);
                }
            }
        }
    }
}
