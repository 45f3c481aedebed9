/*
 * This abstract base ties each potion subclass to an entry from the world's
 * UnknownDescriptionTable. That entry decides the unidentified name, tile and price, and whether
 * the real name and description are shown. Subclasses supply the known name, description, drink
 * effect and vapor effect. Freezing, boiling and burning shatter the potion. Boiling and burning
 * go through OnBreak, which spreads the vapor to monsters on and around the square. Dip handles
 * unicorn horn purification, fixed mixing recipes, random mixes and gain level upgrades, with
 * potion pairs combined through PerformAlchemy.
 */
using System;
using System.Linq;
using Dungeon.Affects;
using System.Threading.Tasks;
using System.Runtime.Serialization;
using Dungeon.Items.Potions;
using Dungeon.Items.Equipment.Weapons;

namespace Dungeon.Items.Potions
{
    /// <summary>
    /// Data contract serialization needs these KnownType entries to handle members typed as Potion
    /// that hold these subclasses. A new serializable potion type must be listed here.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Confusion))]
    [KnownType(typeof(FullHealing))]
    [KnownType(typeof(FruitJuice))]
    [KnownType(typeof(GainAbility))]
    [KnownType(typeof(Booze))]
    [KnownType(typeof(Blindness))]
    [KnownType(typeof(Levitation))]
    [KnownType(typeof(Speed))]
    [KnownType(typeof(Sleeping))]
    [KnownType(typeof(Sickness))]
    [KnownType(typeof(ExtraHealing))]
    [KnownType(typeof(Healing))]
    [KnownType(typeof(Paralysis))]
    [KnownType(typeof(RestoreAbility))]
    [KnownType(typeof(Water))]
    [KnownType(typeof(GainEnergy))]
    [KnownType(typeof(Hallucination))]
    [KnownType(typeof(GainLevel))]
    public abstract class Potion : Item, IBurnable, IFreezable
    {
        /// <summary>
        /// This flag keeps KnownStateChanged from being subscribed more than once. It is set on the
        /// first read of ItemName.
        /// </summary>
        private bool _advisedToKnownState = false;

        protected abstract string KnownName { get; }
        protected abstract string PotionDescription { get; }

        public abstract Task OnDrinkAsync(Monster monster);
        public abstract void OnVapor(Monster monster);

        /// <summary>
        /// The entry is fetched from the world's table on every access, keyed by the potion group,
        /// this item and KnownName. Subclasses identify their type by setting Known on it.
        /// </summary>
        public virtual RandomDescriptionInfo PotionInfo
        {
            get { return Level.World.UnknownDescriptionTable.GetDescriptionInfo(UnknownDescriptionTable.RandomGroup.Potion, this, KnownName); }
        }

        public override string ItemName
        {
            get 
            { 
                // The subscription is made lazily on the first name read, so a potion whose
                // ItemName is never read gets no change notifications.
                CheckAdviseKnownState(); 
                return PotionInfo.Known ? KnownName : UnknownName; 
            }
        }

        public override string ItemIdentifiedName
        {
            get { return KnownName; }
        }

        protected string UnknownName
        {
            get { return string.Format("{0} potion", PotionInfo.Description); }
        }

        protected override int BaseCost
        {
            get
            {
                // An unidentified potion reports a flat base cost of 200 instead of the
                // Info.BaseCost that an identified one uses.
                return PotionInfo.Known ? Info.BaseCost : 200;
            }
        }

        public override InventoryCategory InventoryCategory
        {
            get { return InventoryCategory.Potion; }
        }

        private void CheckAdviseKnownState()
        {
            if (!_advisedToKnownState)
            {
                _advisedToKnownState = true;
                PotionInfo.KnownStateChanged += PotionInfo_KnownStateChanged;
            }
        }

        public override string ExtraDescription
        {
            // The potion-specific text is prepended only once the type is known. Until then only
            // the base description shows.
            get { return PotionInfo.Known ? PotionDescription + "\n" + base.ExtraDescription : base.ExtraDescription; }
        }

        void PotionInfo_KnownStateChanged()
        {
            // These three notifications cover every property whose text depends on Known, so bound
            // views refresh when the type is identified.
            NotifyPropertyChanged("ItemName");
            NotifyPropertyChanged("FullItemName");
            NotifyPropertyChanged("ExtraDescription");
        }

        protected override ETile EnsureTile()
        {
            // The tile comes from the same description entry as the unknown name, so both change
            // together.
            return Level.World.UnknownDescriptionTable.GetDescriptionInfo(UnknownDescriptionTable.RandomGroup.Potion, this, KnownName).Tile;
        }

        public Potion(ItemInfo info, ItemId id, Level level)
            : base(info, id , level)
        { }

        /// <summary>
        /// A soaked potion is replaced by a new water item with the same count and BUC, and the
        /// caller must use the returned item. A merely wet potion is returned unchanged.
        /// </summary>
        public override Item GetWet(bool soaked)
        {
            var item = base.GetWet(soaked);
            Util.Assert(item == this);

            if(soaked)
            {
                var water = CreateItem(Constants.Items.Potions.Water, Level, ItemGenerationType.UncursedZeroEnchant);
                water.Count = Count;
                water.BUC = BUC;
                return water;
            }
            else
            {
                return this;
            }
        }

        public void Freeze(Square sq)
        {
            if (Level.World.Player.Items.Contains(this))
            {
                Util.ShowMessage(string.Format("Your {0} freezes and shatters.", ItemName));
            }
            else if (sq.Monster != null && sq.Monster.Items.Contains(this))
            {
                Util.ShowMessage(string.Format("{0}'s {1} freezes and shatters.", sq.Monster.Description, ItemName));
            }
            else if (Level.World.Player.CanSee(sq.Coord))
            {
                Util.ShowMessage(string.Format("The {0} freezes and shatters.", ItemName));
            }

            // Freeze calls base.OnBreak directly, so it skips this class's vapor spread. Boil
            // calls the overridden OnBreak and does release vapor.
            base.OnBreak(sq);
        }

        public void Boil(Square sq)
        {
            if (Level.World.Player.Items.Contains(this))
            {
                Util.ShowMessage(string.Format("Your {0} boils and shatters.", ItemName));
            }
            else if (sq.Monster != null && sq.Monster.Items.Contains(this))
            {
                Util.ShowMessage(string.Format("{0}'s {1} boils and shatters.", sq.Monster.Description, ItemName));
            }
            else if (Level.World.Player.CanSee(sq.Coord))
            {
                Util.ShowMessage(string.Format("The {0} boiled and shatters.", ItemName));
            }

            OnBreak(sq);
        }

        private void CheckResistAndVapor(Monster monster)
        {
            // The player always gets the vapor effect. Another monster gets it only when
            // CheckMagicResistance returns true at the potion resistance level.
            if (monster.IsPlayer || monster.CheckMagicResistance(MagicResLevel.ForPotion()))
            {
                OnVapor(monster);
            }
        }

        public override void OnBreak(Square sq)
        {
            // The order is: base break handling, then vapor on the monster in the square, then the
            // level's vapor at the coordinate, then each monster in the Pattern_Range1 squares.
            base.OnBreak(sq);

            if (sq.Monster != null)
            {
                CheckResistAndVapor(sq.Monster);
            }

            sq.Level.Vapor(sq.Coord);

            Patterns.PerformOnSquares(sq, Patterns.Pattern_Range1, (sqCur) =>
                {
                    if (sqCur.Monster != null)
                    {
                        CheckResistAndVapor(sqCur.Monster);
                    }
                });
        }


        public override void Identify()
        {
            base.Identify();

            PotionInfo.Known = true;
        }

        /// <summary>
        /// Dipping a non-water potion into water hands off to Water.Dip, with this potion as the
        /// item being dipped. Otherwise a unicorn horn may purify the potion, potion pairs mix,
        /// gain level upgrades an IUpgradable item, and anything else just prints a message.
        /// </summary>
        public virtual void Dip(Monster monster, Item item)
        {
            //try generic first
            if (!(this is Water) && item is Water)
            {
                ((Potion)item).Dip(monster, this);
                return;
            }
            else if (item is UnicornHorn)
            {
                ItemInfo newInfo = null;

                // Only sickness becomes identified when purified. Blindness, hallucination and
                // confusion turn into water without being identified.
                if (this.Info == Constants.Items.Potions.Sickness)
                {
                    this.PotionInfo.Known = true;
                    newInfo = Constants.Items.Potions.FruitJuice;
                }
                else if (Info == Constants.Items.Potions.Blindness ||
                    Info == Constants.Items.Potions.Hallucination ||
                    Info == Constants.Items.Potions.Confusion)
                {
                    newInfo = Constants.Items.Potions.Water;
                }

                // A unicorn horn with any other potion type skips this block and continues to the
                // checks below.
                if (newInfo != null)
                {
                    // The old full name is captured before the replacement. The new name shown is
                    // the lower-cased random description, so the message does not identify the
                    // result.
                    var fromName = FullItemName;
                    var newItem = ReplaceItemWith(monster, newInfo);

                    newItem.BUC = BUC;

                    var newPotionName = ((Potion)newItem).KnownName;
                    var toName = this.Level.World.UnknownDescriptionTable.GetDescriptionInfo(UnknownDescriptionTable.RandomGroup.Potion, newItem, newPotionName).Description.ToLower();

                    Util.ShowMessage("{0} turns {1}", fromName, toName);                    
                    return;
                } 
            }

            //then specialized
            if (item is Potion)
            {
                // A pair of the same type keeps that type and sums both stacks.
                if (Info == item.Info)
                {
                    PerformAlchemy(Info, item);
                }
                else if (AreCombinedTypes(item, Constants.Items.Potions.Healing, Constants.Items.Potions.GainEnergy) || AreCombinedTypes(item, Constants.Items.Potions.Healing, Constants.Items.Potions.GainLevel))
                {
                    PerformAlchemy(Constants.Items.Potions.ExtraHealing, item);
                }
                else if (AreCombinedTypes(item, Constants.Items.Potions.ExtraHealing, Constants.Items.Potions.GainEnergy) || AreCombinedTypes(item, Constants.Items.Potions.ExtraHealing, Constants.Items.Potions.GainLevel))
                {
                    PerformAlchemy(Constants.Items.Potions.FullHealing, item);
                }
                else if (AreCombinedTypes(item, Constants.Items.Potions.FullHealing, Constants.Items.Potions.GainEnergy) || AreCombinedTypes(item, Constants.Items.Potions.FullHealing, Constants.Items.Potions.GainLevel))
                {
                    PerformAlchemy(Constants.Items.Potions.GainAbility, item);
                }
                else if (AreCombinedTypes(item, Constants.Items.Potions.Confusion, Constants.Items.Potions.GainEnergy) || AreCombinedTypes(item, Constants.Items.Potions.Confusion, Constants.Items.Potions.GainLevel))
                {
                    PerformAlchemy(Constants.Items.Potions.Booze, item);
                }
                else if (AreCombinedTypes(item, Constants.Items.Potions.Booze, Constants.Items.Potions.GainEnergy) || AreCombinedTypes(item, Constants.Items.Potions.Booze, Constants.Items.Potions.GainLevel))
                {
                    PerformAlchemy(Constants.Items.Potions.Hallucination, item);
                }
                else if (AreCombinedTypes(item, Constants.Items.Potions.FruitJuice, Constants.Items.Potions.Sickness))
                {
                    PerformAlchemy(Constants.Items.Potions.Sickness, item);
                }
                else
                {
                    //generic mix
                    ItemInfo randInfo;

                    // The random mix keeps drawing until the result differs from both inputs and
                    // is not water. One potion is lost in this mix. For example, stacks of 2 and 3
                    // become 4 potions of the new type.
                    do
                    {
                        randInfo = ItemGenerator.Instance.PotionTable.GetRandomInfo();

                    } while (randInfo == Info || randInfo == item.Info || randInfo == Constants.Items.Potions.Water);//no water

                    PerformAlchemy(randInfo, item, item.Count + Count - 1);
                }
            }
            else if (Info == Constants.Items.Potions.GainLevel && item is IUpgradable)
            {
                // The gain level stack is charged, detached and its count zeroed before the item
                // is upgraded in the monster's inventory.
                ChargeUsageFee(monster);

                var usedPotion = monster.DetachItem(this);
                usedPotion.Count = 0;

                UpgradeItem.UpgradeItemInInventory(item, monster);
            }
            else
            {
                Util.ShowMessage("Interesting...");
            }
        }

        private bool AreCombinedTypes(Item item, ItemInfo info1, ItemInfo info2)
        {            
            // This check is order-independent: either this potion or the other may be info1.
            return ((Info == info1 && item.Info == info2) ||
                    (Info == info2 && item.Info == info1));
        }

        protected static Dungeon.BUC NewBucFromItems(Dungeon.BUC buc1, Dungeon.BUC buc2)
        {
            // Uncursed gives way to the other side's BUC, matching BUCs keep it, and blessed with
            // cursed cancel out. For example, blessed and uncursed give blessed, while blessed and
            // cursed give uncursed.
            if (buc2 == Dungeon.BUC.Uncursed)
                return buc1;
            else if (buc1 == Dungeon.BUC.Uncursed)
                return buc2;
            else if (buc1 == buc2)
                return buc1;
            else
                return Dungeon.BUC.Uncursed;
        }

        private void PerformAlchemy(ItemInfo infoTo, Item item, int finalCount)
        {
            // Mixing always acts on the player's inventory, and asserts that both items are in its
            // flat list. If either item is wielded it is unwielded first. Then fees are charged,
            // both inputs are removed and zeroed, and a new potion is created. Its BUC is combined
            // from both inputs, and it is BUC-identified only when both inputs were.
            var player = Level.World.Player;
            Util.Assert(player.Items.FlatList.Contains(item));
            Util.Assert(player.Items.FlatList.Contains(this));

            if(player.MainWeapon == this || player.MainWeapon == item)
            { 
                player.Wield(null, true);
            }

            item.ChargeUsageFee(player);
            ChargeUsageFee(player);         

            player.RemoveItem(item);
            player.RemoveItem(this);

            this.Count = 0;
            item.Count = 0;
            var newPotion = CreateItem(infoTo, player.Level, ItemGenerationType.UncursedZeroEnchant);
            newPotion.BUC = NewBucFromItems(BUC, item.BUC);
            newPotion.BUCIdentified = item.BUCIdentified && BUCIdentified;
            newPotion.Count = finalCount;

            Util.ShowMessage("The potions mix to form {0}", newPotion.FullItemName);
            player.Items.AddItem(newPotion);

            Achievements.BasicAlchemy.Complete();            
        }

        private void PerformAlchemy(ItemInfo infoTo, Item item)
        {
            // A recipe mix keeps every potion, so the new count is the sum of both stacks.
            PerformAlchemy(infoTo, item, item.Count + Count);
        }

        public bool IsBurnable
        {
            get { return true; }
        }

        public void Burn(Square sq)
        {
            // Burning reuses the boil path, including its messages and vapor release.
            Boil(sq);
        }

        public bool IsFreezable
        {
            get { return true; }
        }
    }
}
