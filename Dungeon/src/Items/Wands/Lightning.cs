/*
 * A ray wand whose beam deals 6d6 shock damage to any monster on each square it passes, and does
 * not affect empty squares. When snapped, it is marked known and causes a lightning explosion over
 * the range-1 pattern. The explosion damages only the monsters in that area, and its strength
 * scales at 16 per remaining charge, the steepest rate of these wands.
 */
namespace Dungeon.Items.Wands
{
    [System.Runtime.Serialization.DataContract]
    public class Lightning : Wand
    {
        protected override bool IsRay { get { return true; } }

        protected override ETile EffectTile
        { get { return ETile.Lightning; } }

        protected override string KnownName { get { return "Wand of Lightning"; } }

        protected override string WandDescription
        { get { return "Deals 6d6 lightning damage."; } }

        public Lightning(ItemInfo info, ItemId id, Level level)
            : base(info, id, level)
        {
        }

        protected override void DoBeamEffect(Monster monsterSource, Square sq)
        {
            if (sq.Monster != null)
            {
                // Called before the damage so the target reacts to the attacker even if the hit
                // kills it.
                sq.Monster.OnAttackedBy(monsterSource, false);
                sq.Monster.TakeDamage(new Damage(Util.XDX(6, 6), DamageType.Shock, AttackType.MagicSpell, monsterSource, null, FullItemName, MagicResLevel.ForWand()));
            }
        }

        protected override void OnSnapped(Square sq)
        {
            WandInfo.Known = true;
            sq.Level.Explosion(sq.Coord, ETile.Lightning);
            Patterns.PerformOnSquares(sq, Patterns.Pattern_Range1, DoExplodingEffect);
        }

        private void DoExplodingEffect(Square sq)
        {
            if (sq.Monster != null)
            {
                // For example, 3 charges pass 48 to Util.DX. The source monster is null, so the
                // wand item itself is credited as the cause.
                sq.Monster.TakeDamage(new Damage(Util.DX(16 * Charges), DamageType.Shock, AttackType.Explosion, null, this, "an exploding wand of lightning", MagicResLevel.ForWand()));
            }
        }
    }
}
