/*
 * Deals spell damage of a fixed type on every use, because the Magic base never misses. The amount
 * is rolled again from DmgFunc at each hit.
 */
using Dungeon.Monsters;

namespace Dungeon.Attacks
{
	public class MagicDamage : Magic
	{

		#region - Properties (2) -

		protected DmgFunc DmgFunc { get; set; }

		protected DamageType DamageType { get; set; }

		#endregion - Properties -

		#region - Constructors (1) -

		public MagicDamage(DamageType damageType, DmgFunc dmgFunc)
		{
			DamageType = damageType;
			DmgFunc = dmgFunc;
		}

		#endregion - Constructors -

		#region - Public Methods (2) -

		public override void Hit(Monster target)
		{
			// Resistance is checked at the attacker's spell level, not at the weapon level that
			// melee uses.
			var damage = new Damage(DmgFunc.Func(), DamageType, AttackType.MagicSpell, Attacker, null, null, MagicResLevel.ForSpell(Attacker));
			target.TakeDamage(damage);
		}

		public override string ToString()
		{
			return string.Format("Magic - {0} {1}", DmgFunc, DamageTypeToString(DamageType));
		}

		#endregion - Methods (2) -
	}
}
