using System.Linq;

namespace Dungeon.Affects
{
    /// <summary>
    /// Freezes (and so shatters) some freezable items lying on the square and, unless it resists,
    /// some carried by the monster standing there. Damage to the monster itself is dealt by the
    /// caller.
    /// </summary>
    public static class Freeze
    {
        public static void SquareAffect(Square sq, MagicResLevel mrLevel)
        {
            var items = sq.Items.OfType<IFreezable>().ToList();
            if (sq.Monster != null && !sq.Monster.CheckMagicResistance(mrLevel))
            {
                items.AddRange(sq.Monster.Items.FlatList.OfType<IFreezable>());
            }

            // Each item rolls independently, as with acid.
            foreach (var freezable in items)
            {
                if (freezable.IsFreezable && Util.PercentChance(25))
                    freezable.Freeze(sq);
            }
        }
    }
}
