/*
 * Deals melee damage of a set type, rolled from DmgFunc at each hit. An optional swing sound plays
 * at every roll, and an impact sound plays after each hit; both play at the attacker's position.
 * The wrapped Combat roll from the base class decides hits and misses.
 */
using System;

using Dungeon.Items.Equipment.Weapons;
using Dungeon.Monsters;



namespace Dungeon.Attacks
{
	public class Melee : Attack
	{

		#region - Properties (2) -

		protected DmgFunc DmgFunc { get; set; }

		protected DamageType DamageType { get; set; }

		#endregion - Properties -

		#region - Constructors (1) -

		public Melee(DamageType damageType, DmgFunc dmgFunc)
		{
			DamageType = damageType;
			DmgFunc = dmgFunc;
			// This constructor marks the impact sound as SoundNeeded and leaves SwingSound at the
			// enum's default value.
			SoundSet = ESoundSet.SoundNeeded;
		}
		#endregion - Constructors -

		#region - Public Methods (2) -

		protected ESoundSet SwingSound { get; set; }

		protected ESoundSet SoundSet { get; set; }

		public Melee(DamageType damageType, DmgFunc dmgFunc, ESoundSet soundset, ESoundSet swingsound)
		{
			DamageType = damageType;
			DmgFunc = dmgFunc;
			SoundSet = soundset;
			SwingSound = swingsound;
		}

		public override bool HitRoll(Monster target)
		{
			// ESoundSet.None turns off the swing sound, which plays before the roll whether or not
			// the attack hits.
			if (SwingSound != ESoundSet.None)
			{
				Platform.Platform.PlayRandomSound(SwingSound, Attacker.Coord, Attacker.Level.World.Player);
			}

			return base.HitRoll(target);
		}

		public override void Hit(Monster target)
		{
			var damage = new Damage(DmgFunc.Func(), DamageType, AttackType.Melee,
									Attacker, null, null, MagicResLevel.ForWeapon());
			target.TakeDamage(damage);

			// The impact sound plays after the damage is applied, whatever that damage did to the
			// target.
			if (SoundSet != ESoundSet.None)
			{
				Platform.Platform.PlayRandomSound(SoundSet, Attacker.Coord, Attacker.Level.World.Player);
			}
		}

		public override string ToString()
		{
			return string.Format("Melee - {0} {1}", DmgFunc, DamageTypeToString(DamageType));
		}

		#endregion - Methods (2) -
	}
}
