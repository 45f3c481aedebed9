/*
 * Defines the common attack contract: a caller stores the attacking monster in Attacker, calls
 * HitRoll to decide whether the attack lands, then calls Hit to apply its effect. The default roll
 * goes through Combat with no weapon and reports a miss to the target's level. Static helpers give
 * log text for a damage type and a hit penalty for erosion. The factory methods pair a damage type
 * and damage function with an impact sound and a swing sound.
 */
using System;

using Dungeon.Items;
using Dungeon.Items.Equipment.Weapons;
using Dungeon.Monsters;


namespace Dungeon.Attacks
{
	public abstract class Attack
	{

		#region - Properties (1) -

		/// <summary>
		/// Set by the caller before HitRoll or Hit. Wrappers such as Chain, KnockBack and MeleeGaze
		/// copy it onto their inner attack, which has no other way to receive it.
		/// </summary>
		public Monster Attacker { get; set; }

		#endregion - Properties -

		#region - Public Methods (4) -

		/// <summary>
		/// Gives the phrase that follows a damage amount in text. Most types read "damage (Name)",
		/// Acid, Cold and Fire use a leading adjective, and Stunning has no "damage" word.
		/// </summary>
		public static string DamageTypeToString(DamageType damageType)
		{
			switch (damageType)
			{
				case DamageType.Acid:
					return "acid damage";
				case DamageType.Cold:
					return "cold damage";
				case DamageType.Disenchanting:
					return "damage (Disenchanting)";
				case DamageType.DrainLife:
					return "damage (Drain Life)";
				case DamageType.Fire:
					return "fire damage";
				case DamageType.Lycanthropy:
					return "damage (Lycanthropy)";
				case DamageType.Magic:
					return "damage (Magic)";
				case DamageType.Physical:
					return "damage";
				// All three poison variants share one label, so the text does not show which
				// attribute is poisoned.
				case DamageType.Poison_Attribute:
				case DamageType.Poison_Strength:
				case DamageType.Poison_Constitution:
					return "damage (Poison)";
				case DamageType.PowerDraining:
					return "damage (Power Draining)";
				case DamageType.Shock:
					return "damage (Shock)";
				case DamageType.Sliming:
					return "damage (Slime)";
				case DamageType.Slowing:
					return "damage (Slowing)";
				case DamageType.Sticky:
					return "damage (Sticky)";
				case DamageType.Stunning:
					return "Stunning";
				case DamageType.Paralysis:
					return "damage (Paralysis)";
				case DamageType.Teleport:
					return "damage (Teleport)";
				case DamageType.Unblockable:
					return "damage (Unblockable)";
				// An unlisted damage type asserts and then throws, so every new DamageType value
				// needs a case here.
				default:
					Util.Assert(false);
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Each erosion step costs one point to hit; for example, VeryEroded gives -2 and
		/// ThoroughlyEroded gives -3.
		/// </summary>
		public static int ErosionToRangeHitModifier(Dungeon.Erosion erosion)
		{
			switch (erosion)
			{
				case Dungeon.Erosion.None:
					return 0;
				case Dungeon.Erosion.Eroded:
					return -1;
				case Dungeon.Erosion.VeryEroded:
					return -2;
				case Dungeon.Erosion.ThoroughlyEroded:
					return -3;
			}
			Util.Assert(false, "Unknonwn Erosion in ErosionToRangeHitModifier");
			return 0;
		}

		public virtual bool HitRoll(Monster target)
		{
			// The null weapon makes this a natural or unarmed roll. MeleeWeapon overrides this
			// method to pass the wielded weapon.
			var result = Combat.HitRoll(Attacker, target, null, true);
			if (!result)
			{
				target.Level.Miss(target.Coord);
			}
			return result;
		}
		public abstract void Hit(Monster target);

		#endregion - Methods (10) -

		#region - Attack Factory Methods -

		public static Attack ClawAttack(DmgFunc dmgFunc)
		{
			return new Melee(DamageType.Physical, dmgFunc, ESoundSet.Claw, ESoundSet.WeaponSwing);
		}

		public static Attack UndeadAttack(DmgFunc dmgFunc)
		{
			return new Melee(DamageType.Physical, dmgFunc, ESoundSet.UndeadAttack, ESoundSet.UndeadAttack);
		}

		public static Attack BiteAttack(DmgFunc dmgFunc)
		{
			return new Melee(DamageType.Physical, dmgFunc, ESoundSet.Bite, ESoundSet.WeaponSwing);
		}

		public static Attack RatAttack(DmgFunc dmgFunc)
		{
			return new Melee(DamageType.Physical, dmgFunc, ESoundSet.RatAttack, ESoundSet.RatAttack);
		}

		public static Attack DogAttack(DmgFunc dmgFunc)
		{
			return new Melee(DamageType.Physical, dmgFunc, ESoundSet.DogAttack, ESoundSet.DogAttack);
		}

		public static Attack PoisonousBiteAttack(DmgFunc dmgFunc)
		{
			return new Melee(DamageType.Poison_Strength, dmgFunc, ESoundSet.Bite, ESoundSet.WeaponSwing);
		}

		/// <summary>
		/// Uses the two-argument Melee constructor, so the impact sound is ESoundSet.SoundNeeded
		/// and the swing sound keeps the enum's default value.
		/// </summary>
		public static Attack PoisonousStingAttack(DmgFunc dmgFunc)
		{
			return new Melee(DamageType.Poison_Strength, dmgFunc);
		}

		public static Attack KickAttack(DmgFunc dmgFunc)
		{
			return new Melee(DamageType.Physical, dmgFunc);
		}

		public static Attack HeadButtAttack(DmgFunc dmgFunc)
		{
			return new Melee(DamageType.Physical, dmgFunc);
		}

		public static Attack WeaponAttack(DmgFunc dmgFunc)
		{
			return new MeleeWeapon(dmgFunc);
		}

		public static Attack StingAttack(DmgFunc dmgFunc)
		{
			return new Melee(DamageType.Poison_Strength, dmgFunc);
		}

		public static Attack CorrosionAttack(DmgFunc dmgFunc)
		{
			// The corrosion attempt follows the physical damage on the same hit, because Chain
			// uses only the Melee roll to decide both.
			return new Chain(new Melee(DamageType.Physical, dmgFunc), new Erosion(ErosionType.Corrosion));
		}

		#endregion

	}
}
