/*
 * RandomAppearenceBoot gives boots an appearance taken from the world's UnknownDescriptionTable,
 * looked up under the Boot group and KnownName. Name, info text, cost and tile depend on whether
 * that appearance is known. The first read of ItemName subscribes to KnownStateChanged so
 * property-change notifications follow later discoveries. BootsOfMolasses is usually cursed and
 * adds a slow intrinsic to its wearer. It reveals its kind when the player puts it on.
 */
using System.Runtime.Serialization;

namespace Dungeon.Items.Armor
{
	[DataContract]
	[KnownType(typeof(ElvenBoots))]
	[KnownType(typeof(BootsOfMolasses))]
	[KnownType(typeof(SpeedBoots))]
	[KnownType(typeof(LevitationBoots))]
	public abstract class RandomAppearenceBoot : Armor
	{
		/// <summary>
		/// Set once the handler is attached, so each item subscribes at most once.
		/// </summary>
		bool _advisedToKnownState;

		protected abstract string KnownName { get; }

		protected RandomDescriptionInfo AppearenceInfo
		{
			get
			{
				// Looked up on every access rather than cached on the item.
				return this.Level.World.UnknownDescriptionTable.GetDescriptionInfo(UnknownDescriptionTable.RandomGroup.Boot, this, KnownName);
			}
		}


		public override string ItemInfo
		{
			get
			{
				return AppearenceInfo.Description;
			}
		}


		public override string ItemName
		{
			get
			{
				// Subscription happens only here, so an item whose ItemName is never read gets no
				// change notifications.
				CheckAdviseKnownState();
				// Unknown boots show only their appearance description. Identified attachments are
				// appended in either case.
				return (AppearenceInfo.Known ? KnownName : UnknownName) + AttachmentsPostfix;
			}
		}


		public override string ItemIdentifiedName
		{
			get
			{
				return KnownName + AttachmentsPostfixIdentified;
			}
		}


		protected string UnknownName
		{
			get
			{
				return string.Format("{0}", AppearenceInfo.Description);
			}
		}


		protected override int BaseCost
		{
			get
			{
				if (!AppearenceInfo.Known)
				{
					// Every unknown boot reports 40, whatever its kind. Once known, the info's
					// BaseCost is used.
					return 40;
				}
				return base.Info.BaseCost;
			}
		}


		private void CheckAdviseKnownState()
		{
			if (!_advisedToKnownState)
			{
				_advisedToKnownState = true;
				AppearenceInfo.KnownStateChanged += AppearenceInfo_KnownStateChanged;
			}
		}


		void AppearenceInfo_KnownStateChanged()
		{
			this.NotifyPropertyChanged("ItemName");
			this.NotifyPropertyChanged("FullItemName");
			this.NotifyPropertyChanged("ExtraDescription");
		}


		public override InventoryCategory InventoryCategory
		{
			get
			{
				return InventoryCategory.Armor;
			}
		}
		

		protected override ETile EnsureTile()
		{
			return this.Level.World.UnknownDescriptionTable.GetDescriptionInfo(UnknownDescriptionTable.RandomGroup.Boot, this, KnownName).Tile;
		}


		public RandomAppearenceBoot(ItemInfo info, ItemId id, Level level) : base(info, id, level)
		{
		}


		public override void Identify()
		{
			base.Identify();
			// Runs after the base identify. Marking the appearance known raises KnownStateChanged
			// for subscribed items.
			AppearenceInfo.Known = true;
		}
	}
}

namespace Dungeon.Items.Armor
{
	[DataContract]
	public class BootsOfMolasses : RandomAppearenceBoot
	{
		protected override string KnownName
		{
			get
			{
				return "Boots of Molasses";
			}
		}

		public BootsOfMolasses(ItemInfo info, ItemId id, Level level) : base(info, id, level)
		{
		}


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
				// The slowing effect is described only once the appearance is known.
				if (AppearenceInfo.Known)
				{
					return "Causes the player to move slowly.\n" + base.ExtraDescription;
				}
				return base.ExtraDescription;
			}
		}


		public override void OnEquip(Monster monster)
		{
			base.OnEquip(monster);
			// The message depends on whether the player is already slow. Putting the boots on
			// always reveals them to the player.
			if (monster.IsPlayer)
			{
				if (monster.IsSlow)
				{
					Util.ShowMessage("You have a peculiar feeling for a moment, then it passes.");
				}
				else
				{
					Util.ShowMessage("You feel yourself slowing down.");
				}
				AppearenceInfo.Known = true;
			}
			// Added for any wearer, not only the player. OnTakeOff removes the same intrinsic.
			monster.Buffs.Slow.AddIntrinsic();
		}


		public override void OnTakeOff(Monster monster)
		{
			base.OnTakeOff(monster);
			monster.Buffs.Slow.RemoveIntrinsic();
		}
	}
}
