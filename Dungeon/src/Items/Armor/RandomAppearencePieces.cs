/*
 * Builds wearable armor whose shown name, description, base cost and tile all come from a
 * per-world table of randomized appearances, split into cloak, glove, hat and helm bases and boot
 * subclasses. Each abstract base looks up its RandomDescriptionInfo by group, the item itself and
 * the subclass's KnownName on every access, so the known state lives in that info and not in the
 * item. An appearance becomes known through Identify or, for these subclasses, when a player
 * equips the piece. The first ItemName read subscribes the item to the info's change event.
 * Subclasses grant their effect in OnEquip and withdraw it in OnTakeOff.
 */
using System.Linq;
using System.Runtime.Serialization;
namespace Dungeon.Items.Armor
{
	#region RandomAppearenceCloak

	/// <summary>
	/// The KnownType attributes list the concrete cloaks so DataContract serialization can restore
	/// them through a member typed as the abstract base.
	/// </summary>
	[DataContract]
	[KnownType(typeof(CloakOfMagicResistance))]
	[KnownType(typeof(CloakOfProtection))]
	[KnownType(typeof(CloakOfDisplacement))]
	public abstract class RandomAppearenceCloak : Armor
	{
		/// <summary>
		/// Keeps the KnownStateChanged handler attached at most once per instance. It has no
		/// DataMember attribute, so a deserialized item starts at false and subscribes again on its
		/// first ItemName read.
		/// </summary>
		bool _advisedToKnownState = false;
		/// <summary>
		/// Supplies the real name, and also serves as the key into the appearance table together
		/// with the group.
		/// </summary>
		protected abstract string KnownName {get;}
		/// <summary>
		/// Fetched again on every access rather than cached in a field; the Known flag read here
		/// decides name, cost and ExtraDescription.
		/// </summary>
		protected RandomDescriptionInfo AppearenceInfo { get { return Level.World.UnknownDescriptionTable.GetDescriptionInfo(UnknownDescriptionTable.RandomGroup.Cloak, this, KnownName); } }
		/// <summary>
		/// ItemInfo shows the appearance description whether or not the kind is known.
		/// </summary>
		public override string ItemInfo { get { return AppearenceInfo.Description; } }
		public override string ItemName
		{
			get
			{
				CheckAdviseKnownState();
				// Example: while unknown, a cloak shows its appearance description plus
				// AttachmentsPostfix; once Known is set, the same item shows "Cloak of Protection"
				// plus that postfix.
				return (AppearenceInfo.Known ? KnownName : UnknownName) + AttachmentsPostfix;
			}
		}
		/// <summary>
		/// Ignores the known state and returns the real name with the identified postfix.
		/// </summary>
		public override string ItemIdentifiedName { get { return KnownName + AttachmentsPostfixIdentified; } }
		/// <summary>
		/// A format with one placeholder just yields the appearance description.
		/// </summary>
		protected string UnknownName { get { return string.Format("{0}", AppearenceInfo.Description); } }
		/// <summary>
		/// Until the appearance is known, the base cost is a flat 50 instead of Info.BaseCost, so
		/// every unknown cloak here has the same base price.
		/// </summary>
		protected override int BaseCost { get { return AppearenceInfo.Known ? Info.BaseCost : 50; } }
		/// <summary>
		/// Subscription is lazy: it happens from the ItemName getter, not from the constructor.
		/// </summary>
		void CheckAdviseKnownState()
		{
			if (_advisedToKnownState == false)
			{
				_advisedToKnownState = true;
				AppearenceInfo.KnownStateChanged += AppearenceInfo_KnownStateChanged;
			}
		}
		/// <summary>
		/// Re-announces the three properties whose text depends on AppearenceInfo.Known.
		/// </summary>
		void AppearenceInfo_KnownStateChanged()
		{
			NotifyPropertyChanged("ItemName");
			NotifyPropertyChanged("FullItemName");
			NotifyPropertyChanged("ExtraDescription");
		}

		public override InventoryCategory InventoryCategory
		{
			get
			{
				return InventoryCategory.Armor;
			}
		}
		/// <summary>
		/// Does the same lookup as AppearenceInfo, written out; the tile follows the random
		/// appearance, not the real kind.
		/// </summary>
		protected override ETile EnsureTile()
		{
			return Level.World.UnknownDescriptionTable.GetDescriptionInfo(UnknownDescriptionTable.RandomGroup.Cloak, this, KnownName).Tile;
		}
		public RandomAppearenceCloak(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }
		/// <summary>
		/// base.Identify runs first, then the appearance is marked known as well.
		/// </summary>
		public override void Identify()
		{
			base.Identify();
			AppearenceInfo.Known = true;
		}
	}
	[DataContract]
	public class CloakOfMagicResistance : RandomAppearenceCloak
	{
		protected override string KnownName { get { return "Cloak of Magic Resistance"; } }
		public CloakOfMagicResistance(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }
		public override string ExtraDescription
		{
			get
			{
				// The effect text is prepended only once the appearance is known; otherwise just
				// the base text is shown.
				if (AppearenceInfo.Known) return "Grants immunity to various magic effects.\n" + base.ExtraDescription;
				else return base.ExtraDescription;
			}
		}
		public override void OnEquip(Monster monster)
		{
			base.OnEquip(monster);
			// Only a player wearer reveals the kind; a monster equipping it leaves the appearance
			// unknown.
			if(monster.IsPlayer) AppearenceInfo.Known = true;
			if (monster != null)
			{
				// MakePermanent here is paired with RemovePermanent in OnTakeOff, so immunity
				// lasts while the cloak is worn.
				monster.Buffs.MagicImmune.MakePermanent();
			}
		}
		public override void OnTakeOff(Monster monster)
		{
			if (monster != null)
			{
				monster.Buffs.MagicImmune.RemovePermanent();
			}
			// The effect is removed before base.OnTakeOff runs, the reverse of OnEquip, which
			// applies it after base.OnEquip.
			base.OnTakeOff(monster);
		}
	}
	[DataContract]
	public class CloakOfDisplacement : RandomAppearenceCloak
	{
		protected override string KnownName { get { return "Cloak of Displacement"; } }
		public CloakOfDisplacement(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }
		public override string ExtraDescription
		{
			get
			{
				if (AppearenceInfo.Known) return "Causes enemies to misjudge your location.  This will increase their chance of missing you.\n" + base.ExtraDescription;
				else return base.ExtraDescription;
			}
		}
		public override void OnEquip(Monster monster)
		{
			base.OnEquip(monster);
			if (monster.IsPlayer) AppearenceInfo.Known = true;
			if (monster != null)
			{
				monster.Buffs.Displacement.MakePermanent();
			}
		}
		public override void OnTakeOff(Monster monster)
		{
			if (monster != null)
			{
				monster.Buffs.Displacement.RemovePermanent();
			}
			base.OnTakeOff(monster);
		}
	}
	[DataContract]
	public class CloakOfProtection : RandomAppearenceCloak
	{
		protected override string KnownName { get { return "Cloak of Protection"; } }
		public CloakOfProtection(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }
		public override void OnEquip(Monster monster)
		{
			base.OnEquip(monster);
			if (monster != null)
			{
				if (monster.IsPlayer) AppearenceInfo.Known = true;
				// A fixed +2 that does not depend on enchantment. Example: armor class 5 becomes 7
				// on equip and returns to 5 on take-off.
				monster.ArmorClass += 2;
			}
		}
		public override void OnTakeOff(Monster monster)
		{
			if (monster != null)
			{
				monster.ArmorClass -= 2;
			}
			base.OnTakeOff(monster);
		}
	}
	#endregion
	#region RandomAppearenceGlove

	/// <summary>
	/// KnownType entries let the glove subclasses round-trip through DataContract serialization.
	/// </summary>
	[DataContract]
	[KnownType(typeof(GlovesOfDexterity))]
	[KnownType(typeof(GlovesOfStrength))]
	public abstract class RandomAppearenceGlove : Armor
	{
		bool _advisedToKnownState = false;
		protected abstract string KnownName {get;}
		protected RandomDescriptionInfo AppearenceInfo { get { return Level.World.UnknownDescriptionTable.GetDescriptionInfo(UnknownDescriptionTable.RandomGroup.Glove, this, KnownName); } }
		public override string ItemInfo { get { return AppearenceInfo.Description; } }
		public override string ItemName
		{
			get
			{
				CheckAdviseKnownState();
				return (AppearenceInfo.Known ? KnownName : UnknownName) + AttachmentsPostfix;
			}
		}
		public override string ItemIdentifiedName { get { return KnownName + AttachmentsPostfixIdentified; } }
		protected string UnknownName { get { return string.Format("{0}", AppearenceInfo.Description); } }
		protected override int BaseCost { get { return AppearenceInfo.Known ? Info.BaseCost : 50; } }
		void CheckAdviseKnownState()
		{
			if (_advisedToKnownState == false)
			{
				_advisedToKnownState = true;
				AppearenceInfo.KnownStateChanged += AppearenceInfo_KnownStateChanged;
			}
		}
		void AppearenceInfo_KnownStateChanged()
		{
			NotifyPropertyChanged("ItemName");
			NotifyPropertyChanged("FullItemName");
			NotifyPropertyChanged("ExtraDescription");
		}

		public override InventoryCategory InventoryCategory
		{
			get
			{
				return InventoryCategory.Armor;
			}
		}
		/// <summary>
		/// Uses the AppearenceInfo property; it is the same lookup the cloak base writes out.
		/// </summary>
		protected override ETile EnsureTile() { return AppearenceInfo.Tile; }
		public RandomAppearenceGlove(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }
		public override void Identify()
		{
			base.Identify();
			AppearenceInfo.Known = true;
		}
	}

	[DataContract]
	public class GlovesOfStrength : RandomAppearenceGlove
	{
		protected override string KnownName { get { return "Gauntlets of Power"; } }
		public GlovesOfStrength(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }
		public override string ExtraDescription
		{
			get
			{
				if (AppearenceInfo.Known) return "Increases Strength based on enchantment.\n" + base.ExtraDescription;
				else return base.ExtraDescription;
			}
		}
		/// <summary>
		/// While worn, each enchantment change i is passed straight to Strength, so the bonus keeps
		/// matching Enchantment. Example: worn at +2 and enchanted by 1, ModifyBonus(1) gives +3,
		/// and take-off later removes 3.
		/// </summary>
		protected override void OnAddEnchantment(int i)
		{
			if (EquippedOnMonster != null)
			{
				EquippedOnMonster.Attributes.Strength.ModifyBonus(i);
			}
			base.OnAddEnchantment(i);
		}
		public override void OnEquip(Monster monster)
		{
			base.OnEquip(monster);
			if (monster.IsPlayer)
			{
				AppearenceInfo.Known = true;
				// A player wearer learns both the glove kind and its enchantment number.
				EnchantmentIdentified = true;
			}
			if (monster != null)
			{
				// Applies the whole current enchantment; a negative enchantment lowers Strength.
				monster.Attributes.Strength.ModifyBonus(Enchantment);
			}
		}
		public override void OnTakeOff(Monster monster)
		{
			if (monster != null)
			{
				// Removes exactly Enchantment, which matches what was applied as long as changes
				// while worn went through OnAddEnchantment.
				monster.Attributes.Strength.ModifyBonus(-Enchantment);
			}
			base.OnTakeOff(monster);
		}
	}
	[DataContract]
	public class GlovesOfDexterity : RandomAppearenceGlove
	{
		protected override string KnownName { get { return "Gauntlets of Dexterity"; } }
		public GlovesOfDexterity(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }
		public override string ExtraDescription
		{
			get
			{
				if (AppearenceInfo.Known) return "Increases Dexterity based on enchantment.\n" + base.ExtraDescription;
				else return base.ExtraDescription;
			}
		}
		/// <summary>
		/// Mirrors the strength gloves, with the enchantment delta going to Dexterity.
		/// </summary>
		protected override void OnAddEnchantment(int i)
		{
			if (EquippedOnMonster != null)
			{
				EquippedOnMonster.Attributes.Dexterity.ModifyBonus(i);
			}
			base.OnAddEnchantment(i);
		}
		public override void OnEquip(Monster monster)
		{
			base.OnEquip(monster);
			if (monster.IsPlayer)
			{
				AppearenceInfo.Known = true;
				EnchantmentIdentified = true;
			}
			if (monster != null)
			{
				monster.Attributes.Dexterity.ModifyBonus(Enchantment);
			}
		}
		public override void OnTakeOff(Monster monster)
		{
			if (monster != null)
			{
				monster.Attributes.Dexterity.ModifyBonus(-Enchantment);
			}
			base.OnTakeOff(monster);
		}
	}
	#endregion
	#region RandomAppearenceHat

	/// <summary>
	/// KnownType entries let the hat subclasses round-trip through DataContract serialization.
	/// </summary>
	[DataContract]
	[KnownType(typeof(Cornuthaum))]
	[KnownType(typeof(DunceCap))]
	public abstract class RandomAppearenceHat : Armor
	{
		bool _advisedToKnownState = false;
		protected abstract string KnownName {get;}
		protected RandomDescriptionInfo AppearenceInfo { get { return Level.World.UnknownDescriptionTable.GetDescriptionInfo(UnknownDescriptionTable.RandomGroup.Hat, this, KnownName); } }
		public override string ItemInfo { get { return AppearenceInfo.Description; } }
		public override string ItemName
		{
			get
			{
				CheckAdviseKnownState();
				return (AppearenceInfo.Known ? KnownName : UnknownName) + AttachmentsPostfix;
			}
		}
		public override string ItemIdentifiedName { get { return KnownName + AttachmentsPostfixIdentified; } }
		protected string UnknownName { get { return string.Format("{0}", AppearenceInfo.Description); } }
		protected override int BaseCost { get { return AppearenceInfo.Known ? Info.BaseCost : 50; } }
		void CheckAdviseKnownState()
		{
			if (_advisedToKnownState == false)
			{
				_advisedToKnownState = true;
				AppearenceInfo.KnownStateChanged += AppearenceInfo_KnownStateChanged;
			}
		}
		void AppearenceInfo_KnownStateChanged()
		{
			NotifyPropertyChanged("ItemName");
			NotifyPropertyChanged("FullItemName");
			NotifyPropertyChanged("ExtraDescription");
		}

		public override InventoryCategory InventoryCategory
		{
			get
			{
				return InventoryCategory.Armor;
			}
		}
		protected override ETile EnsureTile() { return AppearenceInfo.Tile; }
		public RandomAppearenceHat(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }
		public override void Identify()
		{
			base.Identify();
			AppearenceInfo.Known = true;
		}
	}
	[DataContract]
	public class Cornuthaum : RandomAppearenceHat, ITurnTick
	{
		protected override string KnownName { get { return "Cornuthaum"; } }
		public Cornuthaum(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }
		public override string ExtraDescription
		{
			get
			{
				if (AppearenceInfo.Known) return "Grants mages a bonus to Charisma, and other roles reduces Charisma.\nPeriodically reveales an area of the map around you.\n" + base.ExtraDescription;
				else return base.ExtraDescription;
			}
		}
		public override void OnEquip(Monster monster)
		{
			base.OnEquip(monster);
			if (monster.IsPlayer) AppearenceInfo.Known = true;
			// A wearer whose Info equals Constants.Monsters.Mage gains 1 Charisma; every other
			// wearer loses 1.
			if (monster.Info == Constants.Monsters.Mage)
				monster.Attributes.Charisma.ModifyBonus(1);
			else
				monster.Attributes.Charisma.ModifyBonus(-1);
		}
		public override void OnTakeOff(Monster monster)
		{
			base.OnTakeOff(monster);
			// Reverses the same branch, so a mage loses the 1 and others regain it. This holds
			// only if monster.Info is unchanged between equip and take-off.
			if (monster.Info == Constants.Monsters.Mage)
				monster.Attributes.Charisma.ModifyBonus(-1);
			else
				monster.Attributes.Charisma.ModifyBonus(1);
		}
		/// <summary>
		/// On every turn divisible by 15, and only while a player wears it, there is a 50% roll to
		/// explore the squares of Pattern_Circle9 around the wearer. Example: turn 30 passes the
		/// modulo test and then needs the coin flip, while turn 31 does nothing.
		/// </summary>
		public void OnTurnTick()
		{
			if (Level.World.Turn % 15 == 0 && EquippedOnMonster != null && EquippedOnMonster.IsPlayer && Util.PercentChance(50))
			{
				Patterns.PerformOnSquares(EquippedOnMonster.Square, Patterns.Pattern_Circle9, sq =>
				{
					sq.Explore(true);
				});
			}
		}
	}
	[DataContract]
	public class DunceCap : RandomAppearenceHat
	{
		protected override string KnownName { get { return "Dunce Cap"; } }
		public DunceCap(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }
		public override string ExtraDescription
		{
			get
			{
				if (AppearenceInfo.Known) return "Reduces Wisdom and Intelligence to 6.\nCauses shopkeepers to charge more.\n" + base.ExtraDescription;
				else return base.ExtraDescription;
			}
		}
		public override void OnEquip(Monster monster)
		{
			base.OnEquip(monster);
			// Equipping curses the cap whatever its previous BUC was.
			BUC = BUC.Cursed;
			// For a monster wearer msg is null, so the force calls below get no message.
			string msg = (monster.IsPlayer) ? "Your cap constricts briefly, then relaxes again." : null;
			if (monster.IsPlayer)
			{
				AppearenceInfo.Known = true;
				Util.ShowMessage(msg);
			}
			// Holds current Wisdom and Intelligence at 6 until StopForceCurrent runs in OnTakeOff.
			monster.Attributes.Wisdom.StartForceCurrent(6, msg);
			monster.Attributes.Intelligence.StartForceCurrent(6, msg);
		}
		public override void OnTakeOff(Monster monster)
		{
			base.OnTakeOff(monster);
			monster.Attributes.Intelligence.StopForceCurrent();
			monster.Attributes.Wisdom.StopForceCurrent();

			// The achievement is granted only when the player is still alive at take-off.
			if (monster.IsAlive && monster.IsPlayer)
			{
				Achievements.WhosStupidNow.Complete();
			}
		}
	}

	[DataContract]
	public class HelmOfBrilliance : RandomAppearenceHelm
	{
		protected override string KnownName { get { return "Helm Of Brilliance"; } }
		public HelmOfBrilliance(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }
		public override string ExtraDescription
		{
			get
			{
				if (AppearenceInfo.Known) return "Increases Wisdom and Intelligence based on enchantment.\nDoes not reduce spellcasting ability.\n" + base.ExtraDescription;
				else return base.ExtraDescription;
			}
		}
		/// <summary>
		/// While worn, each enchantment delta goes to both Wisdom and Intelligence. A player wearer
		/// whose enchantment is nonzero after the change also learns the kind and the number.
		/// </summary>
		protected override void OnAddEnchantment(int i)
		{
			if (EquippedOnMonster != null)
			{
				ModifyStats(i);
				if (Enchantment != 0 && EquippedOnMonster.IsPlayer)
				{
					AppearenceInfo.Known = true;
					EnchantmentIdentified = true;
				}
			}
			base.OnAddEnchantment(i);
		}
		public override void OnEquip(Monster monster)
		{
			base.OnEquip(monster);
			if (monster.IsPlayer)
			{
				AppearenceInfo.Known = true;
				EnchantmentIdentified = true;
			}
			if (monster != null)
			{
				// A zero enchantment skips the stat change. ModifyStats works on
				// EquippedOnMonster, not on the monster argument.
				if (Enchantment != 0)
					ModifyStats(Enchantment);
			}
		}
		public override void OnTakeOff(Monster monster)
		{
			if (monster != null)
			{
				// Subtracts the full enchantment before base.OnTakeOff, the reverse of the equip
				// order.
				ModifyStats(-Enchantment);
			}
			base.OnTakeOff(monster);
		}
		void ModifyStats(int i)
		{
			EquippedOnMonster.Attributes.Wisdom.ModifyBonus(i);
			EquippedOnMonster.Attributes.Intelligence.ModifyBonus(i);
		}
	}
	/// <summary>
	/// Has no effect of its own; it only takes the appearance handling of the helm base.
	/// </summary>
	[DataContract]
	public class Helmet : RandomAppearenceHelm
	{
		protected override string KnownName { get { return "Helmet"; } }
		public Helmet(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }
	}
	#endregion
	#region RandomAppearenceHelm

	/// <summary>
	/// KnownType entries let the helm subclasses round-trip through DataContract serialization.
	/// </summary>
	[DataContract]
	[KnownType(typeof(Helmet))]
	[KnownType(typeof(HelmOfTelepathy))]
	[KnownType(typeof(HelmOfBrilliance))]
	public abstract class RandomAppearenceHelm : Armor
	{
		bool _advisedToKnownState = false;
		protected abstract string KnownName {get;}
		protected RandomDescriptionInfo AppearenceInfo { get { return Level.World.UnknownDescriptionTable.GetDescriptionInfo(UnknownDescriptionTable.RandomGroup.Helm, this, KnownName); } }
		public override string ItemInfo { get { return AppearenceInfo.Description; } }
		public override string ItemName
		{
			get
			{
				CheckAdviseKnownState();
				return (AppearenceInfo.Known ? KnownName : UnknownName) + AttachmentsPostfix;
			}
		}
		public override string ItemIdentifiedName { get { return KnownName + AttachmentsPostfixIdentified; } }
		protected string UnknownName { get { return string.Format("{0}", AppearenceInfo.Description); } }
		protected override int BaseCost { get { return AppearenceInfo.Known ? Info.BaseCost : 50; } }
		void CheckAdviseKnownState()
		{
			if (_advisedToKnownState == false)
			{
				_advisedToKnownState = true;
				AppearenceInfo.KnownStateChanged += AppearenceInfo_KnownStateChanged;
			}
		}
		void AppearenceInfo_KnownStateChanged()
		{
			NotifyPropertyChanged("ItemName");
			NotifyPropertyChanged("FullItemName");
			NotifyPropertyChanged("ExtraDescription");
		}

		public override InventoryCategory InventoryCategory
		{
			get
			{
				return InventoryCategory.Armor;
			}
		}
		protected override ETile EnsureTile() { return AppearenceInfo.Tile; }
		public RandomAppearenceHelm(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }
		public override void Identify()
		{
			base.Identify();
			AppearenceInfo.Known = true;
		}
	}
	[DataContract]
	public class HelmOfTelepathy : RandomAppearenceHelm
	{
		protected override string KnownName { get { return "Helm Of Telepathy"; } }
		public HelmOfTelepathy(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }
		public override string ExtraDescription
		{
			get
			{
				if (AppearenceInfo.Known) return "Provides telepathy while worn, allowing player to sense the minds of nearby enemies.\n" + base.ExtraDescription;
				else return base.ExtraDescription;
			}
		}
		public override void OnEquip(Monster monster)
		{
			base.OnEquip(monster);
			// Telepathy is added for any wearer, but only a player wearer reveals the kind.
			monster.Buffs.Telepathy.AddIntrinsic();
			if (monster.IsPlayer) AppearenceInfo.Known = true;
		}
		public override void OnTakeOff(Monster monster)
		{
			base.OnTakeOff(monster);
			monster.Buffs.Telepathy.RemoveIntrinsic();
		}
	}
	#endregion
	#region RandomAppearenceBoot

	[DataContract]
	public class LevitationBoots : RandomAppearenceBoot
	{
		protected override string KnownName { get { return "Boots of Levitation"; } }
		public LevitationBoots(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }
		/// <summary>
		/// These boots report that they are usually cursed.
		/// </summary>
		protected override bool IsUsuallyCursed
		{
			get
			{
				return true;
			}
		}
		public override string ExtraDescription
		{
			get
			{
				if (AppearenceInfo.Known) return "Gives you levitation while worn.\n" + base.ExtraDescription;
				else return base.ExtraDescription;
			}
		}
		public override void OnEquip(Monster monster)
		{
			base.OnEquip(monster);
			if (monster.IsPlayer)
			{
				// The message depends on state: already levitating gives a muted message, then
				// hallucination, then the plain float message. The intrinsic is added in every
				// case.
				if (monster.IsLevitating)
					Util.ShowMessage("You have a peculiar feeling for a moment, then it passes.");
				else if (monster.IsHallucinating)
					Util.ShowMessage("Up, up, and awaaaay! You're walking on air!");
				else
					Util.ShowMessage("You start to float in the air!");
			}
			monster.Buffs.Levitation.AddIntrinsic();
			if (monster.IsPlayer) AppearenceInfo.Known = true;
		}
		public override void OnTakeOff(Monster monster)
		{
			base.OnTakeOff(monster);
			monster.Buffs.Levitation.RemoveIntrinsic();
		}
	}

	[DataContract]
	public class SpeedBoots : RandomAppearenceBoot
	{
		protected override string KnownName { get { return "Boots of Speed"; } }
		public SpeedBoots(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }
		public override string ExtraDescription
		{
			get
			{
				if (AppearenceInfo.Known) return "Increases your speed while worn.\n" + base.ExtraDescription;
				else return base.ExtraDescription;
			}
		}
		public override void OnEquip(Monster monster)
		{
			base.OnEquip(monster);
			// Speed is granted as an intrinsic and removed again in OnTakeOff after
			// base.OnTakeOff.
			monster.Buffs.Speed.AddIntrinsic();
			if (monster.IsPlayer) AppearenceInfo.Known = true;
		}
		public override void OnTakeOff(Monster monster)
		{
			base.OnTakeOff(monster);
			monster.Buffs.Speed.RemoveIntrinsic();
		}
	}
	[DataContract]
	public class ElvenBoots : RandomAppearenceBoot
	{
		protected override string KnownName { get { return "Elven Boots"; } }
		public override string ExtraDescription
		{
			get
			{
				if (AppearenceInfo.Known) return "Reduces frequency and range of noise made by player from moving around the dungeon.\n[Noise can wake sleeping monsters]\n" + base.ExtraDescription;
				else return base.ExtraDescription;
			}
		}
		public ElvenBoots(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }
		/// <summary>
		/// Only reveals the appearance to a player wearer; this class applies no buff or stat
		/// change.
		/// </summary>
		public override void OnEquip(Monster monster)
		{
			base.OnEquip(monster);
			if (monster.IsPlayer) AppearenceInfo.Known = true;
		}
	}
	#endregion
}
