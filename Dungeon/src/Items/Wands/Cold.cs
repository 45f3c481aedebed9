/*
 * Wand of cold: zapping fires a bouncing ray that deals cold damage and freezes each square it
 * crosses, and snapping the wand makes it explode into cold around the break point.
 */
using System.Runtime.Serialization;
using Dungeon;

namespace Dungeon.Items.Wands
{
    [DataContract]
    public class Cold : Wand
    {
        protected override bool IsRay { get { return true; } }
        protected override ETile EffectTile { get { return ETile.Cold; } }
        protected override string KnownName { get { return "Wand of Cold"; } }
        protected override string WandDescription { get { return "Deals 6d6 cold damage."; } }

        public Cold(ItemInfo info, ItemId id, Level level)
             : base(info, id, level)
        {
        }


        /// <summary>
        /// The target is told it was attacked before it takes 6d6 (6 to 36) cold damage; the freeze
        /// applies to the square even when no monster is there.
        /// </summary>
        protected override void DoBeamEffect(Monster monsterSource, Square sq)
        {
            if (sq.Monster != null)
            {
                sq.Monster.OnAttackedBy(monsterSource, false);
                sq.Monster.TakeDamage(new Damage(
                                    Util.XDX(6, 6),
                                    DamageType.Cold,
                                    AttackType.MagicSpell,
                                    monsterSource, null,
                                    FullItemName,
                                    MagicResLevel.ForWand()));
            }

            Affects.Freeze.SquareAffect(sq, MagicResLevel.ForWand());
        }

        /// <summary>
        /// Snapping identifies the wand kind, shows the explosion, then hits the break square and
        /// its range-1 neighbours.
        /// </summary>
        protected override void OnSnapped(Square sq)
        {
            WandInfo.Known = true;
            
            sq.Level.Explosion(sq.Coord, ETile.Cold);

            Patterns.PerformOnSquares(sq, Patterns.Pattern_Range1, DoExplodingDamage);
        }

        void DoExplodingDamage(Square sq)
        {
            if (sq.Monster != null)
            {
                // Explosion damage grows with the remaining charges; for example, 5 charges deal
                // 40. The wand, not a monster, is the damage source.
                sq.Monster.TakeDamage(new Damage(
                                Charges * 8,
                                DamageType.Cold,
                                AttackType.Explosion,
                                null, this,
                                "an exploding wand of cold",
                                MagicResLevel.ForWand()));
            }

            Affects.Freeze.SquareAffect(sq, MagicResLevel.ForWand());
        }
    }
}
