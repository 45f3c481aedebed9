/*
 * A non-ray wand that creates monsters at the target square through the shared create-monster
 * affect, and tells that affect whether the player used it. When snapped, it is marked known,
 * makes a smoke explosion, and then goes over the squares in the range-1 pattern. On each of those
 * squares it damages any occupant, with an amount that grows with the remaining charges, and puts
 * a new random monster on any square that is empty.
 */
namespace Dungeon.Items.Wands
{
    [System.Runtime.Serialization.DataContract]
    public class CreateMonster : Wand
    {
        protected override bool IsRay { get { return false; } }

        /// <summary>
        /// Throws if read; this wand reports IsRay as false.
        /// </summary>
        protected override ETile EffectTile
        { get { throw new System.NotSupportedException(); } }

        protected override string KnownName { get { return "Wand of Create Monster"; } }

        protected override string WandDescription
        { get { return "Creates monsters.\nWarning: Rapid and repeated use may open a dark rift creating many more creatures than expected."; } }

        public CreateMonster(ItemInfo info, ItemId id, Level level)
            : base(info, id, level)
        {
        }

        protected override void DoEffect(Monster monster, Square sq)
        {
            Dungeon.Affects.CreateMonster.SquareAffect(Dungeon.Affects.CreateMonster.CreateMonsterType.WandOrSpell, sq, monster.IsPlayer);
        }

        protected override void OnSnapped(Square sq)
        {
            WandInfo.Known = true;
            sq.Level.Explosion(sq.Coord, ETile.Smoke);
            Patterns.PerformOnSquares(sq, Patterns.Pattern_Range1, DoExplodingEffect);
        }

        private void DoExplodingEffect(Square sq)
        {
            if (sq.Monster != null)
            {
                // The argument grows with the remaining charges: for example, 3 charges pass 12 to
                // Util.DX.
                sq.Monster.TakeDamage(new Damage(Util.DX(4 * Charges), DamageType.Magic, AttackType.Explosion, null, this, "an exploding wand of create monster", MagicResLevel.ForWand()));
            }
            // sq.Monster is read again after the damage step rather than handled in an else
            // branch, so the spawn depends on the square's state after the damage.
            if (sq.Monster == null)
            {
                var newMonster = sq.Level.NewRandomMonster();
                // NoGroups keeps each affected square to the single monster created here.
                newMonster.Create(sq.Coord,sq.Level,Monster.MonsterGenerationType.NoGroups);
            }
        }
    }
}
