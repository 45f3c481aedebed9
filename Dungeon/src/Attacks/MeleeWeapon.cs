/*
 * Resolves a monster's weapon attack. The hit roll counts the wielded weapon. On a hit, damage is
 * built from the weapon's dice for the target's size, erosion, the player's skill, weapon and
 * attachment bonuses, and strength, with a floor of 1. With nothing wielded, the attack falls back
 * to the inherited Melee damage plus any attachment bonuses. A wielded item that is not a Weapon
 * deals d2.
 */
using System;
using System.Linq;

using Dungeon.Items.Equipment.Weapons;
using Dungeon.Monsters;


namespace Dungeon.Attacks
{
	class MeleeWeapon : Melee
	{

		#region - Constructors (1) -

		public MeleeWeapon(DmgFunc dmgFunc)
			: base(Dungeon.DamageType.Physical, dmgFunc)
		{
		}

		#endregion - Constructors -

		#region - Public Methods (5) -

		public override bool HitRoll(Monster target)
		{
			Platform.Platform.PlayRandomSound(ESoundSet.WeaponSwing, Attacker.Coord, Attacker.Level.World.Player);

			// Unlike the base roll, the wielded weapon is passed so that Combat can count it. The
			// weapon swing sound always plays first, hit or miss.
			var result = Combat.HitRoll(Attacker, target, Attacker.MainWeapon, true);
			if (!result)
			{
				target.Level.Miss(target.Coord);
			}
			return result;
		}

		public static int ErosionToDmgModifier(Dungeon.Erosion erosion)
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
			Util.Assert(false, "Unknonwn Erosion in ErosionToDmgModifier");
			return 0;
		}

		/// <summary>
		/// Strength below 6 gives -1, 6 to 15 gives 0, and 16 gives +1. Above 16 each point adds
		/// one; for example, 18 gives +2.
		/// </summary>
		public static int StrengthToDmgModifier(int strength)
		{
			if (strength < 6)
			{
				return -1;
			}
			if (strength < 16)
			{
				return 0;
			}
			if (strength == 16)
			{
				return 1;
			}
			return strength - 16;
		}

		public override void Hit(Monster target)
		{
			// Bare-handed, the attachment bonuses land as a separate physical Damage before the
			// inherited Melee hit, so the target takes two damage events.
			if (Attacker.MainWeapon == null)
			{
				var barehanddamage = 0;
				foreach (var entry in Attacker.AllAttachments().OfType<Monsters.Attachments.IOnHit>())
				{
					barehanddamage += entry.OnHit(Attacker, target);
				}
				if (barehanddamage > 0)
				{
					target.TakeDamage(new Damage(barehanddamage, Dungeon.DamageType.Physical, AttackType.Melee, Attacker, null, null, MagicResLevel.ForWeapon()));
				}
				base.Hit(target);
				return;
			}

			var weapon = Attacker.MainWeapon as Weapon;
			WeaponDamageInfo weaponDamageInfo;
			int damage = 0;
			if (weapon != null)
			{
				// Small targets use the weapon's small-target dice, and all others use the
				// large-target dice.
				weaponDamageInfo = target.IsSmall ? weapon.WeaponInfo.SmallDamageInfo : weapon.WeaponInfo.LargeDamageInfo;
				damage = weaponDamageInfo.DmgFunc.Func();
				damage += ErosionToDmgModifier(weapon.Erosion);
				var dmgMod = 0;
				// Skill level changes damage only for the player; monsters get no skill modifier.
				if (Attacker.IsPlayer)
				{
					switch (((Player)Attacker).Skills.GetLevel(weapon.Skill))
					{
						case Dungeon.Skill.ESkillLevel.Basic: dmgMod = 0; break;
						case Dungeon.Skill.ESkillLevel.Unskilled: dmgMod = -2; break;
						case Dungeon.Skill.ESkillLevel.Skilled: dmgMod = 1; break;
						case Dungeon.Skill.ESkillLevel.Expert: dmgMod = 2; break;
						default:
							{
								Util.Assert(false, "Invalid skill level in MeleeWeapon Hit");
								break;
							}
					}
				}
				damage += dmgMod;

				// Add any bonus damage from the weapon
				damage += weapon.OnHit(Attacker, target);
			}
			else
			{
				var DefaultDamageType = Dungeon.DamageType.Physical;
				var DefaultDmgFunc = Dungeon.DmgFunc.D2;
				weaponDamageInfo = new WeaponDamageInfo(DefaultDamageType, DefaultDmgFunc);
				damage = weaponDamageInfo.DmgFunc.Func();
			}
			foreach (var entry in Attacker.AllAttachments().OfType<Monsters.Attachments.IOnHit>())
			{
				damage += entry.OnHit(Attacker, target);
			}

			damage += StrengthToDmgModifier(Attacker.Attributes.Strength.Current);

			// Penalties can push the total below zero. For example, a roll of 3, VeryEroded -2,
			// Unskilled -2, no bonuses and strength 10 (0) sum to -1, which is raised to 1.
			if (damage < 1)
			{
				damage = 1;
			}

			// Metalic isn't always used, but covers some cases
			if (Attacker.MainWeapon != null && Attacker.MainWeapon.Material.IsMetallic())
			{
				// A metallic weapon plays the metal sound only when the target wears some metallic
				// equipment.
				if (target.Equipment.Any((a) => a.Material.IsMetallic()))
				{
					Platform.Platform.PlayRandomSound(ESoundSet.MetalWeapon, Attacker.Coord, Attacker.Level.World.Player);
				}
				else
				{
					Platform.Platform.PlayRandomSound(ESoundSet.Hit, Attacker.Coord, Attacker.Level.World.Player);
				}
			}
			else
			{
				Platform.Platform.PlayRandomSound(ESoundSet.Hit, Attacker.Coord, Attacker.Level.World.Player);
			}
			// The damage type comes from the damage info, so the Physical type given to the base
			// constructor is not used on this path.
			target.TakeDamage(new Damage(damage, weaponDamageInfo.DamageType, AttackType.Melee, Attacker,
										   Attacker.MainWeapon, null, MagicResLevel.ForWeapon()));
		}

		public override string ToString()
		{
			return string.Format("Weapon attack - {0}", DmgFunc);
		}


		#endregion - Methods (5) -
	}
}
