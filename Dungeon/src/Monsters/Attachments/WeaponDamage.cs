/*
 * Item enchantment that changes hits, either as extra physical damage returned to the attack code
 * or as a separate elemental hit on the target. Create rolls one of six types, but stunning is
 * kept only for weapons; on other items that roll falls back to physical, which then has twice the
 * chance of each other type. Stunning always carries an amount of 0.
 */
using Dungeon;
using Dungeon.Attacks;
using Dungeon.Items.Equipment.Weapons;
using System;
using System.Runtime.Serialization;
namespace Dungeon.Monsters.Attachments
{
	[DataContract]
	public class WeaponDamage : Attachment, IOnHit
	{
		public static WeaponDamage Create(bool good, Item item)
		{
			int amount = (item.Level.World.Player != null) ? Util.RandomWeightedByExp(4, item.Level.World.Player.ExperienceLevel) : 1;
			DamageType type;
			int typeRoll = Util.Random.Next(6);
			if (typeRoll == 5 && !(item is Weapon))
			{
				typeRoll = 0;
			}
			switch (typeRoll)
			{
			case 0:
				type = DamageType.Physical;
				break;
			case 1:
				type = DamageType.Acid;
				break;
			case 2:
				type = DamageType.Cold;
				break;
			case 3:
				type = DamageType.Fire;
				break;
			case 4:
				type = DamageType.Shock;
				break;
			case 5:
				type = DamageType.Stunning;
				// Zero is unchanged by the sign flip for bad items, so a stunning enchantment
				// never has a size.
				amount = 0;
				break;
			default:
				type = DamageType.Physical;
				break;
			}
			return new WeaponDamage
			{
				Amount = (good ? amount : (-amount)),
				DamageType = type
			};
		}
		[DataMember]
		public int Amount
		{
			get;
			set;
		}
		[DataMember]
		public DamageType DamageType
		{
			get;
			set;
		}
		/// <summary>
		/// Magnitude 0 or 1 gets no prefix, 2 gets "Greater ", and anything higher "Greatest ".
		/// </summary>
		private string AmountToPrefix()
		{
			int magnitude = Math.Abs(this.Amount);
			if (magnitude <= 1)
			{
				return "";
			}
			if (magnitude != 2)
			{
				return "Greatest ";
			}
			return "Greater ";
		}
		public override string ToString()
		{
			return this.AmountToPrefix() + Attack.DamageTypeToString(this.DamageType);
		}
		public override string Description
		{
			get
			{
				if (this.DamageType == DamageType.Physical)
				{
					return string.Format("{0} Weapon Damage", new object[]
					{
						Strings.PlusMinus(this.Amount)
					});
				}
				// Stunning enchantments have amount 0, so they are described by the type name
				// alone.
				if (this.Amount == 0)
				{
					return Attack.DamageTypeToString(this.DamageType);
				}
				return string.Format("{0} {1}", new object[]
				{
					Strings.PlusMinus(this.Amount),
					Attack.DamageTypeToString(this.DamageType)
				});
			}
		}
		/// <summary>
		/// Physical returns its amount for the caller to add to the hit and does not identify the
		/// enchantment. Other types deal their own unblockable damage of this type to the target,
		/// identify the enchantment when the player attacks, and return 0, adding nothing to the
		/// hit itself.
		/// </summary>
		public int OnHit(Monster attacker, Monster target)
		{
			if (this.DamageType == DamageType.Physical)
			{
				return this.Amount;
			}
			if (attacker.IsPlayer)
			{
				base.Identified = true;
			}
			target.TakeDamage(new Damage(this.Amount, this.DamageType, AttackType.Unblockable, attacker, null, null, MagicResLevel.ForWeapon()));
			return 0;
		}
	}
}
