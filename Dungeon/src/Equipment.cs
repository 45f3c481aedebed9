/*
 * Base class for worn and wielded items. It records which monster is wearing the item, keeps a
 * list of attachments, and adds random enchantment and attachments when an item is generated.
 * OnEquip and OnTakeOff set or clear the wearer and then forward to each attachment; subclasses
 * call these base methods first and then adjust the monster. The wearer is stored as a MonsterId,
 * looked up on the Level on every read, and saved as an int. After loading, PostSerializeFixup
 * hands that wearer to each attachment. Damage destroys cursed items outright, and otherwise tries
 * one erosion type at a time in a fixed order.
 */
using Dungeon.Affects;
using Dungeon.Items;
using Dungeon.Monsters.Attachments;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System;

namespace Dungeon
{
	[DataContract]
	[KnownType(typeof(Items.Armor.RandomAppearenceBoot))]
	[KnownType(typeof(Items.Armor.RandomAppearenceCloak))]
	[KnownType(typeof(Items.Armor.SpeedBoots))]
	[KnownType(typeof(Items.Armor.HelmOfBrilliance))]
	[KnownType(typeof(Items.Armor.HelmOfTelepathy))]
	[KnownType(typeof(Items.Armor.LevitationBoots))]
	[KnownType(typeof(Items.Armor.RandomAppearenceHat))]
	[KnownType(typeof(Items.Equipment.Weapons.Magicbane))]
	[KnownType(typeof(Items.Equipment.Weapons.Staff))]
	[KnownType(typeof(Items.Equipment.Weapons.UnicornHorn))]
	[KnownType(typeof(Items.Armor.RandomAppearenceHelm))]
	[KnownType(typeof(Items.Equipment.Weapons.Ogresmasher))]
	[KnownType(typeof(Items.Equipment.Weapons.Sting))]
	[KnownType(typeof(Items.Armor.RandomAppearenceGlove))]
	[KnownType(typeof(Items.Armor.BootsOfMolasses))]
	[KnownType(typeof(Items.Armor.CloakOfDisplacement))]
	[KnownType(typeof(Items.Armor.CloakOfMagicResistance))]
	[KnownType(typeof(Items.Armor.ElvenBoots))]
	[KnownType(typeof(Items.Armor.Helmet))]
	[KnownType(typeof(Items.Armor.CloakOfProtection))]
	[KnownType(typeof(Items.Armor.DunceCap))]
	[KnownType(typeof(Items.Armor.GlovesOfDexterity))]
	[KnownType(typeof(Items.Armor.GlovesOfStrength))]
	[KnownType(typeof(Items.Armor.Cornuthaum))]
	[KnownType(typeof(Items.Armor.DragonArmor))]
	[KnownType(typeof(Items.Armor.DragonScales))]
	public abstract class Equipment : Item, IDamageable
	{
		/// <summary>
		/// Read from Info cast to EquipmentInfo, so this throws InvalidCastException if the item's
		/// info is of another kind.
		/// </summary>
		public EquipmentSlot Slot
		{
			get
			{
				return ((EquipmentInfo)this.Info).Slot;
			}
		}


		protected override bool CanBeGeneratedEroded
		{
			get
			{
				return true;
			}
		}


		/// <summary>
		/// Every attachment is marked identified before the base identify runs, so names built
		/// afterwards list all attachments.
		/// </summary>
		public override void Identify()
		{
			foreach (var a in this.Attachments)
			{
				a.Identified = true;
			}
			base.Identify();
		}


		public override string ItemName
		{
			get
			{
				// Only identified attachments are shown, so an unidentified attachment stays
				// hidden in the everyday name.
				return this.Info.Name + AttachmentsPostfix;
			}
		}


		public override string ItemIdentifiedName
		{
			get
			{
				return ItemName + AttachmentsPostfixIdentified;
			}
		}


		/// <summary>
		/// Holds MonsterId.Empty while the item is not worn.
		/// </summary>
		Monsters.MonsterId _equippedOnMonsterId;


		protected string AttachmentsPostfixIdentified
		{
			get
			{
				// The empty string is returned when there are no attachments, so the name never
				// ends with a bare " of ".
				if (!Attachments.Any())
				{
					return "";
				}
				// Lists every attachment, identified or not, after " of ", joined by
				// Util.ListToString.
				return String.Format(" of {0}", Util.ListToString(Attachments.Select(a => a.ToString()).ToArray()));
			}
		}


		protected string AttachmentsPostfix
		{
			get
			{
				// Same shape as AttachmentsPostfixIdentified, but counts and lists only identified
				// attachments.
				if (!Attachments.Any(a => a.Identified))
				{
					return "";
				}
				return String.Format(" of {0}", Util.ListToString(Attachments.Where(a => a.Identified).Select(a => a.ToString()).ToArray()));
			}
		}


		/// <summary>
		/// The id is looked up on Level each time it is read. The setter keeps IsEquipped in step:
		/// null stores Empty and sets IsEquipped false, while a monster stores its Id and sets it
		/// true.
		/// </summary>
		protected Monster EquippedOnMonster
		{
			get
			{
				return _equippedOnMonsterId.GetMonster(Level);
			}
			private set
			{
				_equippedOnMonsterId = value == null ? Monsters.MonsterId.Empty : value.Id;
				this.IsEquipped = value != null;
			}
		}


		/// <summary>
		/// Saved as an int under the data member name "EqipedMonster". Existing saves depend on
		/// that exact spelling. EmitDefaultValue=false leaves the member out when the int is 0.
		/// </summary>
		[DataMember(EmitDefaultValue = false, Name = "EqipedMonster")]
		public int SerializeEquippedOnMonsterSerialize
		{
			get
			{
				return Monsters.MonsterId.Serialize(_equippedOnMonsterId);
			}
			set
			{
				_equippedOnMonsterId = Monsters.MonsterId.Serialize(value);
			}
		}


		List<Monsters.Attachments.Attachment> _attachments;
		public IEnumerable<Monsters.Attachments.Attachment> Attachments
		{
			get
			{
				// The list is created lazily, so readers never see null even after loading a save
				// that had no attachments.
				if (_attachments == null)
				{
					_attachments = new List<Monsters.Attachments.Attachment>();
				}
				return _attachments;
			}
		}


		[DataMember(Name = "Attachments", EmitDefaultValue = false)]
		public List<Monsters.Attachments.Attachment> SerializeAttachments
		{
			get {
				// An empty list is reported as null, so EmitDefaultValue=false leaves it out of
				// the save. After loading, _attachments can therefore be null, which Attachments
				// and AddAttachment both handle.
				if (_attachments == null || _attachments.Count == 0)
				{
					return null;
				}
				return _attachments;
			}
			set {
				_attachments = value;
			}
		}


		public void AddAttachment(Monsters.Attachments.Attachment attachment)
		{
			// The attachment is silently dropped when the subclass disallows attachments. In that
			// case OnItemAttached is not called either.
			if (!CanHaveAttachments)
			{
				return;
			}
			attachment.OnItemAttached(this);
			if (_attachments == null)
			{
				_attachments = new List<Monsters.Attachments.Attachment>();
			}
			this._attachments.Add(attachment);
		}


		public override void PostSerializeFixup(Level level)
		{
			base.PostSerializeFixup(level);
			foreach (var a in this.Attachments)
			{
				// Runs after the base fixup. Each attachment receives the wearer resolved through
				// the restored id, or whatever GetMonster yields for Empty.
				a.PostSerializeFixup(EquippedOnMonster, this);
			}
		}


		public override bool StacksWith(Item item)
		{
			// Any attachment at all prevents stacking, even with an otherwise identical item.
			if (this.Attachments.Any())
			{
				return false;
			}
			return base.StacksWith(item);
		}


		public override bool HasVisibleEnchantment
		{
			get
			{
				return true;
			}
		}


		public Equipment(ItemInfo info, ItemId id, Level level) : base(info, id, level)
		{
		}

		public Equipment()
		{
		}


		public virtual void OnEquip(Monster monster)
		{
			this.EquippedOnMonster = monster;
			// ToArray takes a snapshot, so a handler that adds an attachment does not modify the
			// list while it is being enumerated.
			foreach (var a in this.Attachments.ToArray())
			{
				a.OnEquiped(monster);
			}
		}


		public override void OnBreak(Square sq)
		{
			// The monster on the square takes the item off first, so OnTakeOff undoes its effects
			// before the base break handling runs.
			if (sq.Monster != null && sq.Monster.Equipment.Contains(this))
			{
				sq.Monster.TakeOff(this, true);
			}
			base.OnBreak(sq);
		}


		public virtual void OnTakeOff(Monster monster)
		{
			this.EquippedOnMonster = null;
			foreach (var a in this.Attachments.ToArray())
			{
				a.OnRemoved(monster);
			}
		}


		protected override void GenerateOneBlessed(ItemGenerationType type)
		{
			base.GenerateOneBlessed(type);
			// A single blessed item always gets exactly +1.
			AddEnchantment(1);
		}


		protected virtual bool CanHaveAttachments
		{
			get
			{
				return true;
			}
		}


		protected override void GenerateBlessed(ItemGenerationType type)
		{
			base.GenerateBlessed(type);

			// Enchantment is drawn from Util.RandomWeightedByExp(3, level), using the player's
			// experience level, or 1 when there is no player. A positive attachment is added 5% of
			// the time, or every time when CreateExtraAttachments is set.
			AddEnchantment(Util.RandomWeightedByExp(3, this.Level.World.Player == null ? 1 : this.Level.World.Player.ExperienceLevel));

			if (Util.PercentChance(GlobalSettings.CreateExtraAttachments ? 100 : 5))
			{
				this.AddAttachment(Attachment.RandomAttachment(true, this));
			}
		}


		protected override void GenerateCursed(ItemGenerationType type)
		{
			base.GenerateCursed(type);
			// Mirrors GenerateBlessed with a negated enchantment and a negative attachment.
			this.AddEnchantment(-Util.RandomWeightedByExp(3, this.Level.World.Player == null ? 1 : this.Level.World.Player.ExperienceLevel));

			if (Util.PercentChance(GlobalSettings.CreateExtraAttachments? 100: 5))
			{
				this.AddAttachment(Attachment.RandomAttachment(false, this));
			}
		}


		protected override void GenerateUncursed(ItemGenerationType type)
		{
			base.GenerateUncursed(type);

			// Only RandomBUCEnchant changes anything here. The enchantment is the difference of
			// two draws, so it can be positive, negative or zero, and zero is skipped. Attachments
			// appear only when CreateExtraAttachments is set: 50% of the time, with an even chance
			// of being good or bad.
			if (type == ItemGenerationType.RandomBUCEnchant)
			{		
				var ench = Util.RandomWeightedByExp(2, this.Level.World.Player == null ? 1 : this.Level.World.Player.ExperienceLevel) - Util.RandomWeightedByExp(2, this.Level.World.Player == null ? 1 : this.Level.World.Player.ExperienceLevel);
				if (ench != 0)
				{
					this.AddEnchantment(ench);
				}

				if (GlobalSettings.CreateExtraAttachments && Util.PercentChance(50))
				{
					this.AddAttachment(Attachment.RandomAttachment(Util.PercentChance(50), this));
				}
			}
		}


		protected override double AdditionalBuySellModifier()
		{
			var identifiedCount = Attachments.Where(a => a.Identified).Count();
			// Only identified attachments raise the price. For example, two identified attachments
			// give 1.0 + 0.3 × 2 = 1.6 times the base modifier.
			var attachmentsModifier = 1.0 + 0.3 * identifiedCount;
			return attachmentsModifier * base.AdditionalBuySellModifier();
		}


		public override string ExtraDescription
		{
			get
			{
				// With no identified attachments the result begins with "\n", followed by the base
				// description.
				return string.Join("\n", this.Attachments.Where(a => a.Identified).Select(a => a.Description)) + "\n" + base.ExtraDescription;
			}
		}


		public bool IsDamageable
		{
			get
			{
				// A cursed item is always damageable, even if erode-proof. Otherwise it needs a
				// material that at least one of the four erosion types can affect.
				if (this.BUC == BUC.Cursed)
				{
					return true;
				}
				if (ErodeProof)
				{
					return false;
				}
				return Util.IsErodable(ErosionType.Burning, this.Material)
																|| Util.IsErodable(ErosionType.Corrosion, this.Material)
																|| Util.IsErodable(ErosionType.Rotting, this.Material)
																|| Util.IsErodable(ErosionType.Rust, this.Material);
			}
		}


		public void Damage(Square sq)
		{
			if (!IsDamageable)
			{
				return;
			}
			// A cursed item is destroyed instead of eroded. The message is shown only if the
			// wearer is the player or the player can see the square.
			if (this.BUC == BUC.Cursed)
			{
				if (sq.Monster != null)
				{
					if (sq.Monster == this.Level.World.Player || this.Level.World.Player.CanSee(sq.Coord))
					{
						Util.ShowMessage("{0} {1} crumbles and turns to dust.", Util.Your(sq.Monster), ItemName);
					}
				}
				this.OnBreak(sq);
			}
			else if (!AttemptDamage(ErosionType.Burning, sq))
			{
				if (!AttemptDamage(ErosionType.Corrosion, sq))
				{
					if (!AttemptDamage(ErosionType.Rotting, sq))
					{
						AttemptDamage(ErosionType.Rust, sq);
					}
				}
			}
		}


		/// <summary>
		/// Returns false only when the item is erode-proof or its material is immune to this type,
		/// which lets Damage try the next type. An item already thoroughly eroded is broken;
		/// otherwise Erode is called twice for this type. Both of those paths return true.
		/// </summary>
		private bool AttemptDamage(ErosionType erosionType, Square sq)
		{
			if (ErodeProof || !Util.IsErodable(erosionType, this.Material))
			{
				return false;
			}
			if (DetailedErosion[(int)erosionType] == Erosion.ThoroughlyEroded)
			{
				if (sq.Monster != null)
				{
					if (sq.Monster == this.Level.World.Player || this.Level.World.Player.CanSee(sq.Coord))
					{
						Util.ShowMessage("{0} {1} crumbles and turns to dust.", Util.Your(sq.Monster), ItemName);
					}
				}
				this.OnBreak(sq);
			}
			else
			{
				this.Erode(erosionType, null);
				this.Erode(erosionType, null);
			}
			return true;
		}
	}
}
