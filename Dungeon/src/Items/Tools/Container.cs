/*
 * Models a chest that holds an item collection, may be trapped, and counts its contents in weight,
 * shop pricing and level changes. A cached contents weight is adjusted by AddItem and RemoveItem
 * and added to the chest's own weight. StashItems and LootAsync both run the trap check first and
 * stop if it fires; the trap fires at most once. Newly generated chests are filled with random
 * items.
 */
using System.Diagnostics;
using Dungeon.Monsters;
using System.Threading.Tasks;
using System.Runtime.Serialization;
using System;
using System.Collections.Generic;

namespace Dungeon.Items.Tools
{
    [DataContract]
    public class Container : Item
    {
        /// <summary>
        /// Set with a 10% chance at construction and cleared the first time the trap goes off;
        /// persisted through SerializeTrapped.
        /// </summary>
        bool _trapped;

        public override string ItemName
        {
            get { return "Chest"; }
        }

        public override InventoryCategory InventoryCategory
        {
            get { return InventoryCategory.Tool; }
        }

        /// <summary>
        /// Created lazily by the Items getter when still null.
        /// </summary>
        ItemCollection _items;

        public Container(ItemInfo info, ItemId id, Level level)
            : base(info, id, level)
        {
            Trapped = Util.PercentChance(10);
        }

        public override string ExtraDescription
        {
            get { return "There may be treasure in that chest!"; }
        }

        /// <summary>
        /// Chests never merge into stacks, so each keeps its own contents and trap state.
        /// </summary>
        public override bool StacksWith(Item item)
        {
            return false;
        }

        [DataMember]
        public ItemCollection Items
        {
            get
            {
                // Lazily creates an empty collection bound to the current level, for example for a
                // chest that was never filled.
                if(_items == null)
                {
                    _items = new ItemCollection(true, Level);
                }
                return _items; }
            set { _items = value; }
        }

        public override void PostSerializeFixup(Level level)
        {
            base.PostSerializeFixup(level);
            _items.PostSerializeFixup(level);
        }

        int _contentsWeight;

        /// <summary>
        /// Moves the contents along with the chest, so their level reference matches the chest's.
        /// </summary>
        public override void ChangeLevel(Level level)
        {
            base.ChangeLevel(level);
            Items.ChangeLevel(level);
        }

        /// <summary>
        /// The price is the chest's own price plus the price of each item in the flattened
        /// contents. For example, a chest worth 16 holding items worth 20 and 50 sells for 86.
        /// </summary>
        public override int GetSellToShopCost()
        {
            int cost = base.GetSellToShopCost();
            foreach (var item in Items.FlatList)
            {
                cost += item.GetSellToShopCost();
            }

            return cost;
        }

        /// <summary>
        /// Marking the chest unpaid also marks everything inside, so the contents are owed to the
        /// same keeper.
        /// </summary>
        public override void MarkUnpaid(MonsterId keeperId)
        {
            base.MarkUnpaid(keeperId);
            foreach (var item in Items.FlatList)
            {
                item.MarkUnpaid(keeperId);
            }
        }

        public override void RemoveUnpaid()
        {
            base.RemoveUnpaid();
            foreach (var item in Items.FlatList)
            {
                item.RemoveUnpaid();
            }
        }

        public override int GetBuyFromShopCost(ShopKeeper keeper)
        {
            int cost = base.GetBuyFromShopCost(keeper);
            foreach (var item in Items.FlatList)
            {
                cost += item.GetBuyFromShopCost(keeper);
            }

            return cost;
        }

        /// <summary>
        /// Refuses to put the chest inside itself.
        /// </summary>
        public void AddItem(Item item)
        {
            if (this == item)
            {
                throw new Exception("Cannot put item inside itself");
            }

            // An item put into an unpaid chest becomes unpaid to the same shopkeeper, matching
            // what MarkUnpaid does for existing contents.
            if (IsUnpaid)
            {
                ShopKeeper keeper = TryGetUnpaidOwner();
                if (keeper != null)
                {
                    item.MarkUnpaid(keeper.Id);
                }
            }

            Items.AddItem(item);
            // Keeps the cached contents weight in step with the collection; RemoveItem subtracts
            // the item's weight at the time of removal.
            ContentsWeight += item.Weight;
        }

        public void RemoveItem(Item item)
        {
            Items.RemoveItem(item);
            ContentsWeight -= item.Weight;
        }

        /// <summary>
        /// The reported weight is the empty chest's weight plus the cached contents weight.
        /// </summary>
        public override int Weight
        {
            get
            {
                return base.Weight + ContentsWeight;
            }
        }

        /// <summary>
        /// The setter raises a Weight change notification because Weight depends on this value.
        /// </summary>
        int ContentsWeight
        {
            get
            {
                return _contentsWeight;
            }
            set
            {
                _contentsWeight = value;
                NotifyPropertyChanged("Weight");
            }
        }

        /// <summary>
        /// Persists the cached weight so it is restored on load without summing the contents; zero
        /// is omitted.
        /// </summary>
        [DataMember(Name = "ContentsWeight", EmitDefaultValue = false)]
        public int SerializeContentsWeight
        {
            get { return ContentsWeight; }
            set { ContentsWeight = value; }
        }

        bool Trapped
        {
            get { return _trapped; }
            set { _trapped = value; }
        }

        [DataMember(Name = "Trapped")]
        public bool SerializeTrapped
        {
            get { return _trapped; }
            set { _trapped = value; }
        }

        /// <summary>
        /// Adds one random item, then stops with a 40% chance after each, up to five items. So a
        /// chest gets exactly 1 item with a 40% chance, 2 with 24%, and 5 with about 13%.
        /// </summary>
        public override void OnGenerated()
        {
            base.OnGenerated();

            for (int i = 0; i < 5; ++i )
            {
                var item = ItemGenerator.CreateRandomItemInContainer(Level, ItemGenerationType.RandomBUCEnchant);
                AddItem(item);
                if (Util.PercentChance(40))
                    break;
            }
        }

        [DebuggerStepThrough]
        public async Task<bool> StashItems(Monster monster, IEnumerable<Item> items)
        {
            // A fired trap cancels the whole stash, which returns false with nothing moved.
            if(await TrapCheckAsync(monster))
            {
                return false;
            }

            foreach(var item in items)
            {
                // Worn or wielded items are skipped; only the player is told why.
                if(item.IsEquipped || item.IsWielded)
                {
                    if(monster.IsPlayer)
                    {
                        if(item.IsWielded)
                        {
                            Util.ShowMessage("You cannot stash {0} while you are wielding it", item.FullItemName);
                        }
                        else if(item.IsEquipped)
                        {
                            Util.ShowMessage("You cannot stash {0} while you are wearing it.", item.FullItemName);
                        }
                    }
                    continue;
                }

                // The item is removed from the monster before it is added, so it is never in both
                // places.
                monster.RemoveItem(item);
                AddItem(item);
            }

            return true;
        }

        /// <summary>
        /// Returns true only when a trap fires, and disarms it when it does. The odds are 70% red
        /// gas (hallucination 16 to 20 turns, stun 16 to 22 turns), 15% poison needle (6 to 15
        /// constitution poison damage unless the monster resists poison), and 15% noxious gas (6 to
        /// 15 strength poison damage). A separate 50% roll negates whichever effect occurs.
        /// </summary>
        [DebuggerStepThrough]
        async Task<bool> TrapCheckAsync(Monster monster)
        {
            if (Trapped == false)
                return false;

            Trapped = false;//Only trapped once
            bool erosionMakesResist = Util.PercentChance(50);
            if (Util.PercentChance(70))
            {
                Util.ShowMessage("A cloud of red gas billows from the {0}", ItemName);
                if (erosionMakesResist)
                {
                    Util.ShowMessage("But luckily the gas cloud blows away.");
                }
                else
                {
                    monster.Buffs.Hallucinating.Activate(Util.RandomBetween(16, 20));
                    monster.Buffs.Stunned.Activate(Util.RandomBetween(16, 22));
                }
            }
            else
            {
                if (Util.PercentChance(50))
                {
                    Util.ShowMessage("As you open the {0}, a needle shoots out.", ItemName);
                    if (erosionMakesResist)
                    {
                        Util.ShowMessage("But luckily the needle misses");
                        monster.Level.Miss(monster.Coord);
                    }
                    else if (!monster.IsResistantCheckWithEffect(Resistances.ERes.Poison))
                    {
                        monster.TakeDamage(
                            new Damage(
                                Util.RandomBetween(6, 15),
                                DamageType.Poison_Constitution,
                                AttackType.Unblockable,
                                null,
                                null,
                                "trapped " + ItemName,
                                MagicResLevel.ForTrap()));
                    }
                }
                else
                {
                    Util.ShowMessage("A cloud of noxious gas billows from the {0}", ItemName);

                    if (erosionMakesResist)
                    {
                        Util.ShowMessage("But luckily the gas cloud blows away");
                    }
                    else
                    {
                        monster.TakeDamage(
                            new Damage(
                                Util.RandomBetween(6, 15),
                                DamageType.Poison_Strength,
                                AttackType.Unblockable,
                                null,
                                null,
                                "trapped " + ItemName,
                                MagicResLevel.ForTrap()));
                    }
                }
            }

            return true;
        }

        [DebuggerStepThrough]
        public async Task<CommandCompletedArgs> LootAsync(Monster monster)
        {
            if (await TrapCheckAsync(monster))
            {
                return CommandCompletedArgs.Failed;
            }

            // A null result means the user chose nothing; nothing moves and the command still
            // completes.
            var itemsChoosen = await Util.UserChosenItemsAsync(Items, "Loot", "Loot");
            if (itemsChoosen != null)
            {
                // The whole selection is taken only if the burden check accepts it.
                if (await Util.ConfirmPickupIfStressed(itemsChoosen, monster))
                {
                    foreach (var item in itemsChoosen)
                    {
                        // Removing the item first keeps the chest's contents weight correct before
                        // the monster takes it.
                        RemoveItem(item);
                        monster.PickupNoRemoveFromSquare(item);
                    }
                }
            }

            return CommandCompletedArgs.Completed;
        }
    }
}
