/*
 * Armor that keeps its own ArmorClass and adds it to the wearer's on equip, then subtracts it on
 * take-off. Enchantment and erosion changes both go through AdjustArmorClass, which updates the
 * item and, while worn, the wearer by the same amount. This keeps the wearer's total in step with
 * the pieces worn. The erosion penalty is capped so that it never drives the item's base class
 * below zero.
 */
using System;
using System.Runtime.Serialization;

namespace Dungeon.Items.Armor
{
	[DataContract]
	[KnownType(typeof(GlovesOfStrength))]
	[KnownType(typeof(Helmet))]
	[KnownType(typeof(RandomAppearenceHelm))]
	[KnownType(typeof(DunceCap))]
	[KnownType(typeof(HelmOfTelepathy))]
	[KnownType(typeof(HelmOfBrilliance))]
	[KnownType(typeof(RandomAppearenceGlove))]
	[KnownType(typeof(RandomAppearenceHat))]
	[KnownType(typeof(RandomAppearenceBoot))]
	[KnownType(typeof(GlovesOfDexterity))]
	[KnownType(typeof(LevitationBoots))]
	[KnownType(typeof(DragonScales))]
	[KnownType(typeof(SpeedBoots))]
	[KnownType(typeof(ElvenBoots))]
	[KnownType(typeof(RandomAppearenceCloak))]
	[KnownType(typeof(Cornuthaum))]
	[KnownType(typeof(CloakOfMagicResistance))]
	[KnownType(typeof(CloakOfProtection))]
	[KnownType(typeof(DragonArmor))]
	[KnownType(typeof(CloakOfDisplacement))]
	[KnownType(typeof(BootsOfMolasses))]
	public class Armor : Dungeon.Equipment
	{
		/// <summary>
		/// Starts from ArmorInfo.ArmorClass in the constructor and is then shifted by enchantment
		/// and erosion.
		/// </summary>
		[DataMember]
		public int ArmorClass
		{
			get;set;
		}


		public int EmenyArmorWorth
		{
			get
			{
				// The item's current ArmorClass plus the info's EnemyArmorClassWorth.
				return this.ArmorClass + ((ArmorInfo)Info).EnemyArmorClassWorth;
			}
		}


		public override string ItemInfo
		{
			get
			{
				return String.Format("Armor Class: {0}\nMaterial: {1}", ArmorClass, Material.ToString());
			}
		}


		public override InventoryCategory InventoryCategory
		{
			get
			{
				return InventoryCategory.Armor;
			}
		}


		public Armor(ItemInfo info, ItemId id, Level level) : base(info, id, level)
		{
			var armor = (ArmorInfo)info;
			this.ArmorClass = armor.ArmorClass;
		}


		/// <summary>
		/// Maps erosion to a penalty of 0 to -3, and throws for any other value. The cap uses the
		/// info's base class, not the current one. For example, base 1 with VeryEroded gives 1 - 2
		/// &lt; 0, so it returns -1 instead of -2.
		/// </summary>
		private int ErosionToArmorClass(Erosion erosion)
		{
			int ac = 0;
			switch (erosion)
			{
				case Erosion.None:
					ac = 0;
					break;
				case Erosion.Eroded:
					ac = -1;
					break;
				case Erosion.VeryEroded:
					ac = -2;
					break;
				case Erosion.ThoroughlyEroded:
					ac = -3;
					break;
				default:
					throw new NotImplementedException();
			}
			var ai = (ArmorInfo)Info;
			if (ai.ArmorClass + ac < 0)
			{
				return -ai.ArmorClass;
			}
			return ac;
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
				var ac = ErosionToArmorClass(this.Erosion);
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
						Util.Assert(false, "Unknown erosion type, Armor.ExtraDescription");
						break;
				}
				// For example, "-2 armor (...)" followed by the base description. Uneroded armor
				// skips this line.
				return String.Format("{0} armor ({1}).", ac, erodeString) + "\n" + base.ExtraDescription;
			}
		}


		public override void OnEquip(Monster monster)
		{
			base.OnEquip(monster);

			// The player learns the enchantment by putting the armor on; other monsters do not
			// reveal it.
			if (monster.IsPlayer)
			{
				this.EnchantmentIdentified = true;
			}

			monster.ArmorClass += this.ArmorClass;
		}


		/// <summary>
		/// Every change to ArmorClass should come through here so the wearer's total stays
		/// consistent.
		/// </summary>
		protected void AdjustArmorClass(int dx)
		{
			this.ArmorClass += dx;
			if (this.EquippedOnMonster != null)
			{
				this.EquippedOnMonster.ArmorClass += dx;
			}
		}


		public override void OnTakeOff(Monster monster)
		{
			base.OnTakeOff(monster);
			// Subtracts the current ArmorClass, which matches what was added only if all changes
			// while worn went through AdjustArmorClass.
			monster.ArmorClass -= this.ArmorClass;
		}


		protected override void OnAddEnchantment(int i)
		{
			this.AdjustArmorClass(i);
		}


		public override void OnErodeLevelChanged(Erosion oldErosion, Erosion newErosion)
		{
			// The item's own armour class always changes; the wearer is only adjusted while the
			// item is worn.
			if (oldErosion != newErosion)
			{			
				// The old penalty is removed, then the new one applied. For example, Eroded to
				// VeryEroded applies +1 and then -2, a net -1.
				this.AdjustArmorClass(-ErosionToArmorClass(oldErosion));
				this.AdjustArmorClass(ErosionToArmorClass(newErosion));
			}
		}
	}
}
