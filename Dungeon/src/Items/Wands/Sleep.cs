/*
 * Wand of sleep: zapping fires a ray that puts non-resistant monsters to sleep, and snapping the
 * wand does the same to every monster within range 1 of the break.
 */
using System.Runtime.Serialization;

namespace Dungeon.Items.Wands
{
    [DataContract]
    public class Sleep : Wand
    {
        protected override bool IsRay { get { return true; } }
        protected override ETile EffectTile { get { return ETile.Sleep; } }
        protected override string KnownName { get { return "Wand of Sleep"; } }
        protected override string WandDescription { get { return "Puts enemies to sleep fo 5-15 turns."; } }

        public Sleep(ItemInfo info, ItemId id, Level level)
            : base(info, id, level)
        {
        }


        protected override void DoBeamEffect(Monster monster, Square sq)
        {
            // Empty squares and monsters that pass the sleep resistance check are unaffected;
            // other monsters sleep for 5 to 15 turns.
            if (sq.Monster != null && !sq.Monster.IsResistantCheckWithEffect(Resistances.ERes.Sleep))
            {
                sq.Monster.Buffs.Sleep.Activate(Util.RandomBetween(5, 15));
            }
        }

        protected override void OnSnapped(Square sq)
        {
            // Snapping identifies the wand kind even if the explosion puts nobody to sleep.
            WandInfo.Known = true;

            sq.Level.Explosion(sq.Coord, ETile.Sleep);
            Patterns.PerformOnSquares(sq, Patterns.Pattern_Range1, DoExplodingEffect);
        }

        void DoExplodingEffect(Square sq)
        {
            if (sq.Monster != null && !sq.Monster.IsResistantCheckWithEffect(Resistances.ERes.Sleep))
            {
                sq.Monster.Buffs.Sleep.Activate(Util.RandomBetween(5, 15));
            }
        }
    }
}
