/*
 * A ray wand whose beam, on each square it passes, hits any monster there with 6d6 fire damage and
 * applies the fire square affect. The fire affect is applied whether or not a monster stands on
 * the square. When snapped, it is marked known and explodes in fire over the range-1 pattern. That
 * blast deals damage that scales with the remaining charges and also sets fire to every square in
 * the pattern.
 */
namespace Dungeon.Items.Wands
{
    [System.Runtime.Serialization.DataContract]
    public class Fire : Wand
    {
        protected override bool IsRay { get { return true; } }

        protected override ETile EffectTile
        { get { return ETile.Fire; } }

        protected override string KnownName { get { return "Wand of Fire"; } }

        protected override string WandDescription
        { get { return "Deals 6d6 fire damage."; } }

        public Fire(ItemInfo info, ItemId id, Level level)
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
                sq.Monster.TakeDamage(new Damage(Util.XDX(6, 6), DamageType.Fire, AttackType.MagicSpell, monsterSource, null, FullItemName, MagicResLevel.ForWand()));
            }
            Dungeon.Affects.Fire.SquareAffect(sq, MagicResLevel.ForWand());
        }

        protected override void OnSnapped(Square sq)
        {
            WandInfo.Known = true;
            sq.Level.Explosion(sq.Coord, ETile.Fire);
            Patterns.PerformOnSquares(sq, Patterns.Pattern_Range1, DoExplodingEffect);
        }

        private void DoExplodingEffect(Square sq)
        {
            if (sq.Monster != null)
            {
                // The argument to Util.DX is 8 per remaining charge; for example, 2 charges pass
                // 16.
                sq.Monster.TakeDamage(new Damage(Util.DX(8 * Charges), DamageType.Fire, AttackType.Explosion, null, this, "an exploding wand of fire", MagicResLevel.ForWand()));
            }
            // This runs even on empty squares, just as in the beam.
            Dungeon.Affects.Fire.SquareAffect(sq, MagicResLevel.ForWand());
        }
    }
}
