/*
 * A ray wand whose beam hits any monster on each square it passes with 2d6 magic damage, and does
 * nothing to empty squares. When snapped, it is marked known and makes a missile explosion over
 * the range-1 pattern. That explosion hurts every monster in the area by an amount that scales at
 * 4 per remaining charge.
 */
namespace Dungeon.Items.Wands
{
[System.Runtime.Serialization.DataContract]
    public class MagicMissile : Wand
    {
        protected override bool IsRay { get { return true; } }

        protected override ETile EffectTile
        { get { return ETile.Missile; } }

        protected override string KnownName { get { return "Wand of Magic Missile"; } }

        protected override string WandDescription
        { get { return "Deals 2d6 magic damage."; } }

        public MagicMissile(ItemInfo info, ItemId id, Level level)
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
                sq.Monster.TakeDamage(new Damage(Util.XDX(2, 6), DamageType.Magic, AttackType.MagicSpell, monsterSource, null, FullItemName, MagicResLevel.ForWand()));
            }
        }

        protected override void OnSnapped(Square sq)
        {
            WandInfo.Known = true;
            sq.Level.Explosion(sq.Coord, ETile.Missile);
            Patterns.PerformOnSquares(sq, Patterns.Pattern_Range1, DoExplodingEffect);
        }

        private void DoExplodingEffect(Square sq)
        {
            if (sq.Monster != null)
            {
                // For example, 5 charges pass 20 to Util.DX. Like the other exploding wands, this
                // credits the wand item rather than a monster.
                sq.Monster.TakeDamage(new Damage(Util.DX(4 * Charges), DamageType.Magic, AttackType.Explosion, null, this, "an exploding wand of magic missile", MagicResLevel.ForWand()));
            }
        }
    }
}
