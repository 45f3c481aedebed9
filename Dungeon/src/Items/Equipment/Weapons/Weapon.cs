/*
 * Wieldable equipment whose info must be WeaponInfo. Wielding and unwielding forward to the
 * attachments, in the same way that equipping and taking off do for worn items. An eroded weapon's
 * description shows the damage modifier from MeleeWeapon.ErosionToDmgModifier. Throwing items and
 * ammo get multishot from the thrower's skill. On a hit, the player may learn the enchantment and
 * attachments, and the bonus damage is summed from the attacker's IOnHit attachments.
 */
using System.Linq;
using System.Runtime.Serialization;
using Dungeon.Attacks;
using Dungeon.Monsters.Attachments;

namespace Dungeon.Items.Equipment.Weapons
{
	[DataContract]
	[KnownType(typeof(Ogresmasher))]
	[KnownType(typeof(Magicbane))]
	[KnownType(typeof(UnicornHorn))]
	[KnownType(typeof(Staff))]
	[KnownType(typeof(Sting))]
	public class Weapon : Dungeon.Equipment
	{
		public WeaponInfo WeaponInfo { get { return (WeaponInfo)Info; } }
		public Skills.ESkill Skill { get { return WeaponInfo.Skill; } }


		protected override bool CanBeGeneratedEroded
		{
			get
			{
				return true;
			}
		}


		public override InventoryCategory InventoryCategory
		{
			get
			{
				return InventoryCategory.Weapon;
			}
		}


		public Weapon(ItemInfo info, ItemId id, Level level) : base(info, id, level)
		{
			// The discarded cast throws InvalidCastException at construction if info is not a
			// WeaponInfo, rather than later when WeaponInfo is read.
			_ = (WeaponInfo)info;
		}


		public override string ItemFlagsDescription
		{
			get
			{
				string flags = base.ItemFlagsDescription;
				// Adds a "Two-Handed." line only when that flag is set in WeaponFlags.
				if ((WeaponInfo.WeaponFlags & WeaponFlags.TwoHanded) == WeaponFlags.TwoHanded)
				{
					flags += "Two-Handed.\n";
				}
				return flags;
			}
		}


		public override string ExtraDescription
		{
			get
			{
				var er = this.Erosion;
				if (er == Erosion.None)
				{
					return base.ExtraDescription;
				}
				var dmg = MeleeWeapon.ErosionToDmgModifier(this.Erosion);
				var erodeString = "";
				switch (this.ErosionType)
				{
					case ErosionType.Burning:
						erodeString = GetBurningErodeString();
						break;
					case ErosionType.Corrosion:
						erodeString = GetCorrosionErodeString();
						break;
					case ErosionType.Rotting:
						erodeString = GetRottingErodeString();
						break;
					case ErosionType.Rust:
						erodeString = GetRustErodeString();
						break;
					default:
						Util.Assert(false, "Unknown erosion type, Weapon.ExtraDescription");
						break;
				}
				return string.Format("{0} damage ({1}).", dmg, erodeString) + "\n" + base.ExtraDescription;
			}
		}


		protected override int CalcMultiShot(Monster thrower)
		{
			//http://nethackwiki.com/wiki/Launcher#Multi-shot
			if ((WeaponInfo.Flags & ItemFlags.ThrowingItem) != ItemFlags.ThrowingItem && (WeaponInfo.Flags & ItemFlags.Ammo) != ItemFlags.Ammo)
			{
				return 1;
			}

			var shots = 1;
			var skill = thrower.GetSkillLevel(WeaponInfo.Skill);
			if (skill >= Dungeon.Skill.ESkillLevel.Skilled)
			{
				shots++;
			}
			if (skill >= Dungeon.Skill.ESkillLevel.Expert)
			{
				shots++;
			}

			// Skilled raises the count to 2 and Expert to 3, and Util.DX then receives that count.
			// For example, Expert passes 3.
			return Util.DX(shots);
		}


		public override void OnWield(Monster monster)
		{
			base.OnWield(monster);
			// ToArray takes a snapshot, so attachment handlers can change the list without
			// breaking the loop.
			foreach (var a in Attachments.ToArray())
			{
				a.OnEquiped(monster);
			}
		}


		public override void OnUnwield(Monster monster)
		{
			base.OnUnwield(monster);
			foreach(var a in Attachments.ToArray())
			{
				a.OnRemoved(monster);
			}
		}


		public virtual int OnHit(Monster attacker, Monster target)
		{
			if (attacker.IsPlayer)
			{
				// The name is compared before and after the checks, so the message appears only
				// when something newly identified changes the name.
				var last = this.FullItemName;
				// The chance is the skill level enum cast to int and used as a percentage. Each
				// unidentified attachment gets its own independent roll.
				if (!EnchantmentIdentified && Util.PercentChance((int)attacker.GetSkillLevel(Skill)))
				{
					EnchantmentIdentified = true;
				}
				foreach (var attachment in Attachments)
				{
					if (!attachment.Identified && Util.PercentChance((int)attacker.GetSkillLevel(Skill)))
					{
						attachment.Identified = true;
					}
				}
				var newName = FullItemName;
				if (!last.Equals(newName))
				{
					NotifyPropertyChanged("FullItemName");
					Util.ShowMessage("You become more familiar with your {0}", newName);
				}
			}

			var d = 0;
			// Sums bonus damage from every IOnHit attachment returned by
			// attacker.AllAttachments(). This runs for every attacker, while the identification
			// rolls run only for the player.
			foreach (var a in attacker.AllAttachments().OfType<IOnHit>())
			{
				d += a.OnHit(attacker, target);
			}
			return d;
		}
	}
}
