/*
 * A spellbook whose unidentified description, tile and known state come from the world's random
 * description table, keyed by spell type. Reading it may teach its spell, depending on blessing
 * and on the reader's intelligence and level. On failure it confuses the reader, and an unpaid
 * shop book costs the player a usage fee. The first read of ItemName subscribes to the
 * description's KnownStateChanged event, so a later identification refreshes the displayed names.
 */
using System.Linq;
using Dungeon.Affects;
using Dungeon.Monsters;
using Dungeon.Monsters.Spells;

namespace Dungeon.Items
{
	namespace Books
	{
		public class BookInfo
		{
			public ETile Tile;
			public string ColorDesc;
			public bool Known;
		}

		[System.Runtime.Serialization.DataContract]
		public class Book : Item, IBurnable
		{
			bool _advisedToKnownState;

			protected RandomDescriptionInfo BookInfo
			{
				// The entry is looked up again on every access, so its Known flag is shared by all
				// books of the same spell type.
				get { return Level.World.UnknownDescriptionTable.GetDescriptionInfo(UnknownDescriptionTable.RandomGroup.Book, BookType.ToString(), KnownName); }
			}

			public override string ItemName
			{
				get 
				{
					CheckAdviseKnownState();
					return BookInfo.Known ? KnownName : UnknownName;
				}
			}

			public override string ItemIdentifiedName
			{
				get { return KnownName; }
			}

			protected string KnownName
			{
				get { return string.Format("{0} Spellbook", Spells.GetSpellDescription(BookType)); }
			}

			protected string UnknownName
			{
				get { return string.Format("{0} Spellbook", BookInfo.Description); }
			}

			public SpellType BookType
			{
				get { return ((BookExtraInfo)Info.ExtraInfo).SpellType; }
			}
			[System.Runtime.Serialization.DataMember(EmitDefaultValue=false, Name="BookType")]
			public SpellType SerializeBookType
			{
				// Always writes None and ignores any loaded value. The spell type comes from
				// Info's extra info instead.
				get { return SpellType.None; }
				set { } // old tags
			}

			public override InventoryCategory InventoryCategory
			{
				get { return InventoryCategory.Book; }
			}

			void CheckAdviseKnownState()
			{
				if (!_advisedToKnownState)
				{
					// The flag makes sure the event handler is attached only once per book.
					_advisedToKnownState = true;
					BookInfo.KnownStateChanged += BookInfo_KnownStateChanged;
				}
			}

			void BookInfo_KnownStateChanged()
			{
				NotifyPropertyChanged("ItemName");
				NotifyPropertyChanged("FullItemName");
			}

			protected override ETile EnsureTile()
			{
				return Level.World.UnknownDescriptionTable.GetDescriptionInfo(UnknownDescriptionTable.RandomGroup.Book, BookType.ToString(), KnownName).Tile;
			}

			public Book(ItemInfo info, ItemId id, Level level) : base(info, id, level)
			{
			}

			public override void Identify()
			{
				base.Identify();
				BookInfo.Known = true;
			}

			public virtual void OnRead(Monster monster)
			{
				SpellType spellType = BookType;
				if (monster.IsConfused && spellType == SpellType.Light)
					spellType = SpellType.Dark; // The power of darkness is stronger than the power of light

				// The player is charged 80% of the shop price as debt, for example 80 gold on a
				// 100 gold book. If the reader is not the player, or the shopkeeper cannot be
				// found, the book simply stops being unpaid.
				if (IsUnpaid)
				{
					if (monster.IsPlayer)
					{
						ShopKeeper owner = TryGetUnpaidOwner();
						if (owner != null)
						{
							int amount = (int)(GetBuyFromShopCost(owner) * .8);
							owner.AddDebt(amount);
							Util.ShowMessage("{0}: This isn't a library.  That will be a {1} gold usage fee.", owner.Name, amount);
						}
						else
							RemoveUnpaid(); // he died?
					}
					else
						RemoveUnpaid();
				}

				// Blessed books always teach and cursed books never do. For an uncursed book the
				// chance is (Int + 4 + level/2 − 2 × spell level) × 5 percent. For example, Int
				// 14, level 6 and spell level 3 give (14 + 4 + 3 − 6) × 5 = 75%.
				bool canLearn = BUC == BUC.Blessed;
				if (!canLearn && BUC != BUC.Cursed)
					canLearn = Util.PercentChance((monster.Attributes.Intelligence.Current + 4 + monster.ExperienceLevel / 2 - 2 * Spells.GetSpellLevel(spellType)) * 5);

				if (canLearn)
				{
					if (monster.IsPlayer)
						Util.ShowMessage(string.Format("You learn the {0} spell", Spells.GetSpellDescription(spellType)));
					monster.Spells.LearnSpell(spellType);
					BookInfo.Known = true;
				}
				else
				{
					// A failed read confuses the reader for 16 to 22 turns.
					monster.Buffs.Confused.Activate(Util.RandomBetween(16, 22));
					Util.ShowMessage("These runes were just too much to comprehend.");
				}
			}

			public void ForceLearnSpell(Monster monster)
			{
				// Skips the learning roll and does not mark the book as known.
				monster.Spells.LearnSpell(BookType);
			}

			public void Burn(Square sq)
			{
				if (Level.World.Player.Items.Contains(this))
					Util.ShowMessage(string.Format("Your {0} errupts in a burst of flames.", ItemName));
				else if (Level.World.Player.CanSee(sq.Coord))
					Util.ShowMessage(string.Format("The {0} errupts in a burst of flames.", ItemName));
				// The burn message is shown only if the player carries the book or can see the
				// square.
				OnBreak(sq);
			}

			public override bool StacksWith(Item item)
			{
				return false;  // spellbooks never stack
			}

			public bool IsBurnable
			{
				// The fire spellbook cannot burn.
				get { return Info != Constants.Items.Books.Fire; }
			}
		}
	}
}
