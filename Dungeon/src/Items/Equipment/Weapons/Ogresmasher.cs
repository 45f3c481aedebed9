/*
 * A weapon that applies an extra d24 acid damage roll on every hit, before running the normal
 * weapon hit.
 */
namespace Dungeon.Items.Equipment.Weapons
{
	[System.Runtime.Serialization.DataContract]
	public class Ogresmasher : Weapon
	{
		public Ogresmasher(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }

		public override int OnHit(Monster attacker, Monster target)
		{
			// The extra d24 acid is skipped when the target resists Acid.
			if (!target.IsResistantCheckWithEffect(Resistances.ERes.Acid))
				target.TakeDamage(new Damage(Util.DX(24), DamageType.Acid, AttackType.Melee, attacker, this, null, MagicResLevel.ForWeapon()));
			// The extra damage is applied straight to the target and is not added to the returned
			// base result.
			return base.OnHit(attacker, target);
		}

		public override string ExtraDescription
		{
			get { return "Deals extra d24 acid damage.\n" + base.ExtraDescription; }
		}
	}
}
