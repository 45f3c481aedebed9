/*
 * A weapon that deals an extra d24 physical damage to orcs on each hit, then runs the normal hit
 * and returns its result.
 */
namespace Dungeon.Items.Equipment.Weapons
{
	[System.Runtime.Serialization.DataContract]
	public class Sting : Weapon
	{
		public Sting(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }

		public override int OnHit(Monster attacker, Monster target)
		{
			if (target.IsOrc)
				target.TakeDamage(new Damage(Util.DX(24), DamageType.Physical, AttackType.Melee, attacker, this, null, MagicResLevel.ForWeapon()));
			return base.OnHit(attacker, target);
		}

		public override string ExtraDescription
		{
			get { return "Deals extra d24 to orcs.\n" + base.ExtraDescription; }
		}
	}
}
