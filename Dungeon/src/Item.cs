/*
 * Abstract base for every game item. It holds an item's identity, stack count,
 * blessed/uncursed/cursed state, enchantment, four separate erosion tracks and shop bill owner,
 * and saves them as DataContract members that turn ids, coordinates and item info into ints.
 * Display names are built from BUC, erosion, enchantment and name pieces that each show only once
 * their identification flag is set, and setters raise PropertyChanged for every dependent name so
 * bound views refresh. Prices start in CalculatedBaseCostWithModifier and feed the sell, buy, pay
 * and usage-fee paths, which settle against a ShopKeeper's debt. A new item runs the constructor
 * and then Init; a loaded item needs PostSerializeFixup to attach its level and rebuild its tile.
 */
using Dungeon.Commands;
using Dungeon.Items;
using Dungeon.Items.Armor;
using Dungeon.Items.Books;
using Dungeon.Items.Comestibles;
using Dungeon.Items.Equipment.Weapons;
using Dungeon.Items.Potions;
using Dungeon.Items.Scrolls;
using Dungeon.Items.Tools;
using Dungeon.Items.Wands;
using Dungeon.Model;
using Dungeon.Monsters;
using Dungeon.Platform;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Input;

namespace Dungeon
{
    // DataContractSerializer can only rebuild a concrete subclass from saved data if its type is
    // listed here, so each new item class that can be saved needs its own KnownType line. Types
    // that share a short name in different namespaces, such as scroll and wand Fire, Light,
    // Teleport and CreateMonster, are written fully qualified.
    [KnownType(typeof(Corpse))]
    [KnownType(typeof(Gold))]
    [KnownType(typeof(Items.Tools.Container))]
    [KnownType(typeof(Bow))]

    [KnownType(typeof(Weapon))]
    [KnownType(typeof(Sting))]
    [KnownType(typeof(UnicornHorn))]
    [KnownType(typeof(Magicbane))]
    [KnownType(typeof(Ogresmasher))]
    [KnownType(typeof(Staff))]
    [KnownType(typeof(Arrow))]

    [KnownType(typeof(Armor))]
    [KnownType(typeof(BootsOfMolasses))]
    [KnownType(typeof(Cornuthaum))]
    [KnownType(typeof(DragonArmor))]
    [KnownType(typeof(DragonScales))]
    [KnownType(typeof(DunceCap))]
    [KnownType(typeof(CloakOfDisplacement))]
    [KnownType(typeof(CloakOfMagicResistance))]
    [KnownType(typeof(CloakOfProtection))]
    [KnownType(typeof(Helmet))]
    [KnownType(typeof(HelmOfBrilliance))]
    [KnownType(typeof(HelmOfTelepathy))]
    [KnownType(typeof(GlovesOfDexterity))]
    [KnownType(typeof(GlovesOfStrength))]
    [KnownType(typeof(ElvenBoots))]
    [KnownType(typeof(SpeedBoots))]
    [KnownType(typeof(LevitationBoots))]
    [KnownType(typeof(RandomAppearenceBoot))]
    [KnownType(typeof(RandomAppearenceGlove))]
    [KnownType(typeof(RandomAppearenceHelm))]
    [KnownType(typeof(RandomAppearenceCloak))]
    [KnownType(typeof(RandomAppearenceHat))]

    [KnownType(typeof(Book))]

    [KnownType(typeof(Comestible))]

    [KnownType(typeof(Blindness))]
    [KnownType(typeof(Confusion))]
    [KnownType(typeof(ExtraHealing))]
    [KnownType(typeof(FruitJuice))]
    [KnownType(typeof(FullHealing))]
    [KnownType(typeof(Booze))]
    [KnownType(typeof(GainAbility))]
    [KnownType(typeof(GainEnergy))]
    [KnownType(typeof(GainLevel))]
    [KnownType(typeof(Healing))]
    [KnownType(typeof(Hallucination))]
    [KnownType(typeof(Levitation))]
    [KnownType(typeof(Paralysis))]
    [KnownType(typeof(RestoreAbility))]
    [KnownType(typeof(Sickness))]
    [KnownType(typeof(Sleeping))]
    [KnownType(typeof(Speed))]
    [KnownType(typeof(Water))]

    [KnownType(typeof(Amnesia))]
    [KnownType(typeof(Dungeon.Items.Scrolls.CreateMonster))]
    [KnownType(typeof(DestroyArmor))]
    [KnownType(typeof(EnchantArmor))]
    [KnownType(typeof(EnchantWeapon))]
    [KnownType(typeof(Dungeon.Items.Scrolls.Fire))]
    [KnownType(typeof(Identify))]
    [KnownType(typeof(Dungeon.Items.Scrolls.Light))]
    [KnownType(typeof(MagicMapping))]
    [KnownType(typeof(RemoveCurse))]
    [KnownType(typeof(Dungeon.Items.Scrolls.Teleport))]

    [KnownType(typeof(Cold))]
    [KnownType(typeof(Dungeon.Items.Wands.Fire))]
    [KnownType(typeof(Dungeon.Items.Wands.Light))]
    [KnownType(typeof(Lightning))]
    [KnownType(typeof(MagicMissile))]
    [KnownType(typeof(Sleep))]
    [KnownType(typeof(Dungeon.Items.Wands.Teleport))]
    [KnownType(typeof(Dungeon.Items.Wands.CreateMonster))]

    [DataContract]
    public abstract class Item : INotifyPropertyChanged, IId<ItemId>
    {
        public event PropertyChangedEventHandler PropertyChanged;
        // Raises PropertyChanged for the given name when any handler is attached. Setters across
        // the class call it several times in a row, once for each derived display property that
        // depends on the changed field.
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        // Starts as Coord.Nil, the value TeleportToRandomSquareOnLevel asserts against, so an item
        // never placed on the map is recognisable.
        private Coord _coord = Coord.Nil;
        // Backing field for Info. Info is also stored as an index into ItemGenerator's table, and
        // the Info setter keeps the two in step.
        private ItemInfo _info;
        // Holds the true blessed/cursed state. BUCKnown and the name strings hide it until
        // BUCIdentified is set.
        private BUC _buc = BUC.Uncursed;

        private bool _IsEquipped;
        // Empty when the item is paid for; otherwise the id of the shopkeeper holding its bill.
        // IsUnpaid, StacksWith and every pricing and payment path read this field.
        private MonsterId _unpaidOwner;
        private bool _isVisibleToPlayer;
        // Backing delegate for the CheckedChanged event. IsChecked invokes it only when the value
        // actually changes.
        private Action<bool> _CheckedChanged;
        private bool _IsChecked;
        // Id of the monster wielding the item, or empty. It is stored as an id rather than a
        // reference and is resolved against Level when read.
        private MonsterId _wieldedMonsterId;
        public bool _isQuivered = false;

        // Cached tile. It is filled by EnsureTile in Init and again in PostSerializeFixup, because
        // SerializeTile does not round-trip it.
        private ETile _Tile;

        public abstract InventoryCategory InventoryCategory { get; }

        #region Serialization
        // Saves the ItemId as its bare int key and wraps the key back into a new ItemId on load.
        [DataMember(Name = "Id")]
        public int SerializeId
        {
            get { return Id.key; }
            set { Id = new ItemId(value); }
        }

        // On load this sets the index first and then resolves the ItemInfo through ItemGenerator.
        // The Info setter then recomputes ItemInfoIndex from the resolved info, so the table must
        // map index and info both ways.
        [DataMember(Name = "Info")]
        public int ItemInfoIndexSerialize
        {
            get { return ItemInfoIndex; }
            set { ItemInfoIndex = value; Info = Dungeon.Items.ItemGenerator.Instance.IndexToInfo(value); }
        }

        // The coordinate is packed into a single int by Coord.ToSerialize and unpacked by
        // Coord.FromSerialize. The load path goes through the Coord setter, so it raises Coord and
        // Pos notifications.
        [DataMember(Name = "Pos")]
        public int SerializePos
        {
            get { return Dungeon.Coord.ToSerialize(Coord); }
            set { Coord = Dungeon.Coord.FromSerialize(value); }
        }

        // EmitDefaultValue = false here and on the other flags leaves false, zero and default
        // values out of the saved data, which keeps saves small. On load those members are simply
        // left at their defaults.
        [DataMember(EmitDefaultValue = false, Name = "Equiped")]
        public bool SerializeIsEquipped
        {
            get { return _IsEquipped; }
            set { _IsEquipped = value; }
        }

        // MonsterId.Serialize has overloads in both directions: id to int when saving and int to
        // id when loading.
        [DataMember(EmitDefaultValue = false, Name = "WieldedMonster")]
        public int SerializeMonsterId
        {
            get { return MonsterId.Serialize(_wieldedMonsterId); }
            set { _wieldedMonsterId = MonsterId.Serialize(value); }
        }

        [DataMember(Name = "UnpaidOwner", EmitDefaultValue = false)]
        public int SerializeUnpaidOwner
        {
            get { return MonsterId.Serialize(_unpaidOwner); }
            set { _unpaidOwner = MonsterId.Serialize(value); }
        }

        // A change raises both IsQuivered and StatusString, because StatusString lists "readied"
        // for quivered items. The setter only fires when the value differs.
        [DataMember(EmitDefaultValue = false)]
        public bool IsQuivered
        {
            get { return _isQuivered; }
            set
            {
                if (_isQuivered != value)
                {
                    _isQuivered = value;
                    NotifyPropertyChanged("IsQuivered");
                    NotifyPropertyChanged("StatusString");
                }
            }
        }

        // Count is the stack size. Weight, FullName plurals, pricing and throwing all multiply or
        // branch on it, and it is set to 0 to mark an item as used up or broken.
        [DataMember]
        public int Count
        {
            get { return _count; }
            set { _count = value; NotifyPropertyChanged("FullItemName"); }
        }

        // The enum is stored as its int value and cast back on load. This writes the field
        // directly, so no notifications fire during deserialization.
        [DataMember(EmitDefaultValue = false, Name = "BUC")]
        public int SerializeBUC
        {
            get { return (int)_buc; }
            set { _buc = (BUC)value; }
        }

        // Goes through the private Enchantment setter, so loading raises EnchantmentString and
        // FullItemName notifications.
        [DataMember(Name = "En")]
        public int SerializeEnchantment
        {
            get { return Enchantment; }
            set { Enchantment = value; }
        }

        // Once set, BUCString and BUCKnown start showing the real state. That is why both
        // FullItemName and BUCKnown are notified.
        [DataMember(EmitDefaultValue = false, Name = "BUCIdn")]
        public bool BUCIdentified
        {
            get { return _bucIdentified; }
            set { _bucIdentified = value; NotifyPropertyChanged("FullItemName"); NotifyPropertyChanged("BUCKnown"); }
        }

        [DataMember(EmitDefaultValue = false, Name = "EnIdn")]
        public bool EnchantmentIdentified
        {
            get { return _enchantmentIdentified; }
            set { _enchantmentIdentified = value; NotifyPropertyChanged("FullItemName"); NotifyPropertyChanged("EnchantmentString"); }
        }

        // Four erosion tracks, indexed by casting an ErosionType to int. The Rust, Corrosion,
        // Burning and Rotting properties read and write their own slot, and StacksWith compares
        // every slot.
        [DataMember(Name = "Erosion")]
        public Erosion[] DetailedErosion = new Erosion[4];

        [DataMember(EmitDefaultValue = false, Name = "ErodeProof")]
        public bool SerializeErodeProof
        {
            get { return _erodeProof; }
            set { _erodeProof = value; }
        }
        [DataMember(EmitDefaultValue = false, Name = "ErodeProofIdentified")]
        public bool SerializeErodeProofIdentified
        {
            get { return _erodeProofIdentified; }
            set { _erodeProofIdentified = value; }
        }

        // The tile is not persisted. The getter always writes ETile.Empty, the setter discards
        // whatever was saved, and PostSerializeFixup rebuilds _Tile from EnsureTile after loading.
        [DataMember(IsRequired = false, EmitDefaultValue = false, Name = "Tile")]
        public ETile SerializeTile
        {
            get { return ETile.Empty; }
            set { }
        }
        #endregion

        // Weight is the weight of one unit times the stack size; for example, 10 arrows of weight
        // 1 weigh 10. Subclasses may override it.
        public virtual int Weight { get { return Info.Weight * Count; } }
        public Material Material { get { return Info.Material; } }
        // The setter raises BUCString, FullItemName and BUCKnown, since all three are derived from
        // the state.
        public BUC BUC { get { return _buc; } set { _buc = value; NotifyPropertyChanged("BUCString"); NotifyPropertyChanged("FullItemName"); NotifyPropertyChanged("BUCKnown"); } }
        public BUC BUCKnown
        {
            // Until BUC is identified this reports Uncursed whatever the real state is, so callers
            // that show or reason about player knowledge never see a cursed or blessed value
            // early.
            get { if (!BUCIdentified) return BUC.Uncursed; return BUC; }
        }

        protected string BUCString
        {
            get
            {
                // Empty until identified, so an unidentified item's name carries no BUC word at
                // all.
                if (!BUCIdentified)
                    return "";
                return BUCIdentifiedString;
            }
        }

        protected string BUCIdentifiedString
        {
            get
            {
                // Subclasses can hide only the word while keeping BUC rules such as stacking, by
                // overriding SuppressBUCStringOnly. By default it follows SuppressBUC. The word
                // gets a trailing space so it can be joined directly before the rest of the name.
                if (!SuppressBUCStringOnly)
                    return String.Format("{0} ", BUC.ToString());
                return "";
            }
        }

        // The setter is private; outside code changes enchantment through AddEnchantment, which
        // also runs the OnAddEnchantment hook.
        public int Enchantment { get { return _enchantment; } private set { _enchantment = value; NotifyPropertyChanged("EnchantmentString"); NotifyPropertyChanged("FullItemName"); } }

        public string EnchantmentString
        {
            get
            {
                // Empty until identified. Even after identification it can still be empty when the
                // item type has no visible enchantment.
                if (!EnchantmentIdentified)
                    return "";
                return EnchantmentIdentifiedString;
            }
        }

        private string EnchantmentIdentifiedString
        {
            get
            {
                // Only subclasses that override HasVisibleEnchantment to true show a number;
                // otherwise this is empty even when the item is identified.
                if (!HasVisibleEnchantment)
                    return "";
                // Zero and positive values get an explicit plus sign and negative values keep
                // their own minus, for example "+0 ", "+3 " or "-2 ".
                if (Enchantment >= 0)
                    return String.Format("+{0} ", Enchantment);
                return Enchantment.ToString() + " ";
            }
        }

        public virtual bool HasVisibleEnchantment { get { return false; } }

        public string StatusString
        {
            get
            {
                // Collects the active states in a fixed order and joins them with commas, for
                // example "worn, unpaid". When no state applies it returns an empty string.
                var parts = new List<string>();
                if (IsEquipped)
                    parts.Add("worn");
                if (IsQuivered)
                    parts.Add("readied");
                if (IsWielded)
                    parts.Add("wielded");
                if (IsUnpaid)
                    parts.Add("unpaid");
                return string.Join(", ", parts.ToArray());
            }
        }
        private int _count;
        private int _enchantment;
        private bool _enchantmentIdentified;

        private bool _bucIdentified;

        private bool _erodeProof;
        private bool _erodeProofIdentified;

        // Weak references to the collections this item is associated with, so that the item does
        // not keep a discarded collection alive. The list is created lazily by ItemCollections,
        // and ChangeLevel prunes dead entries.
        private List<WeakReference> _itemCollections;

        private Level _level;

        #region WieldedMonster

        public Monster WieldedMonster
        {
            // Resolves the stored id against the item's current Level, so Level must be set before
            // this is read.
            get { return _wieldedMonsterId.GetMonster(Level); }
            set
            {
                // Setting null clears the id. The setter raises IsWielded and StatusString too,
                // because both are derived from the id.
                _wieldedMonsterId = value == null ? MonsterId.Empty : value.Id;
                NotifyPropertyChanged("WieldedMonster");
                NotifyPropertyChanged("IsWielded");
                NotifyPropertyChanged("StatusString");
            }
        }
        public bool IsWielded { get { return !_wieldedMonsterId.IsEmpty; } }

        #endregion

        #region Static Item Properties

        // Both flags are read from the shared ItemInfo, so every item of the same kind answers
        // alike.
        public bool IsFragile { get { return (Info.Flags & ItemFlags.Fragile) == ItemFlags.Fragile; } }
        public bool IsThrowingItem { get { return (Info.Flags & ItemFlags.ThrowingItem) == ItemFlags.ThrowingItem; } }

        #endregion

        #region Graphics

        public ETile Tile { get { return _Tile; } }
        // Subclasses override this when the tile depends on per-item state, for example a
        // randomised appearance. Init calls it only after BUC and erosion have been generated.
        protected virtual ETile EnsureTile()
        {
            return Info.Tile;
        }
        #endregion

        #region CurrentStatus

        // The setter is protected so only equipment logic in subclasses toggles it. It also
        // notifies StatusString, which shows "worn".
        public bool IsEquipped { get { return _IsEquipped; } protected set { _IsEquipped = value; NotifyPropertyChanged("IsEquipped"); NotifyPropertyChanged("StatusString"); } }

        public bool IsUnpaid
        {
            get
            {
                return !_unpaidOwner.IsEmpty;
            }
        }

        #endregion

        #region Bill

        // Clears the bill only when this keeper is the one holding it. Ids are compared with
        // Equals.
        public void RemoveUnpaidIfOwner(ShopKeeper keeper)
        {
            if (keeper.Id.Equals(_unpaidOwner))
                RemoveUnpaid();
        }

        /*
         * Removes entry without sales fee
         */
        public virtual void RemoveUnpaid()
        {
            // The guard keeps notifications from firing when the item is already paid.
            if (!_unpaidOwner.IsEmpty)
            {
                _unpaidOwner = MonsterId.Empty;
                NotifyPropertyChanged("IsUnpaid");
                NotifyPropertyChanged("StatusString");
            }
        }

        public bool IsUnpaidOwner(ShopKeeper keeper)
        {
            return keeper.Id.Equals(_unpaidOwner);
        }

        // Overwrites any existing owner with the given keeper. SellItemCompletedInternal uses this
        // to hand a sold item over to the shop's bill.
        public virtual void MarkUnpaid(MonsterId keeperId)
        {
            _unpaidOwner = keeperId;
            NotifyPropertyChanged("IsUnpaid");
            NotifyPropertyChanged("StatusString");
        }

        public ShopKeeper TryGetUnpaidOwner()
        {
            // The cast assumes the stored id always refers to a ShopKeeper. Returns null when the
            // keeper is missing or dead so callers can treat the bill as void.
            var keeper = (ShopKeeper)_unpaidOwner.TryGetMonster(Level);
            if (keeper == null || !keeper.IsAlive)
                return null;
            return keeper;
        }

        // Subclasses can override this to price by per-item state instead of the shared ItemInfo
        // cost.
        protected virtual int BaseCost
        {
            get
            {
                return Info.BaseCost;
            }
        }

        // Builds a multiplier from enchantment, BUC and erosion, clamps it to [0.5, 2], applies
        // the subclass modifier and truncates. Example: BaseCost 100, identified +2 gives 1 + 0.4
        // = 1.4; identified blessed adds 0.2 for 1.6; eroded takes 0.1 for 1.5; the result is 150.
        // The clamp runs before AdditionalBuySellModifier, so that modifier can push the final
        // value outside the range.
        protected int CalculatedBaseCostWithModifier()
        {
            double costAdjustmentFactor = 1;

            // Enchantment sets base price. Unenchanted/mundane/unknown enchantment gear vary in value
            if (EnchantmentIdentified)
            {
                costAdjustmentFactor += Enchantment * 0.2;
            }
            else
            {
                // When enchantment is unknown, the Id key adds a fixed variation from -0.2 to
                // +0.2. For example, key 13 gives 13 % 5 = 3, so (3 - 2) * 0.1 = +0.1, and the
                // same item always quotes the same price.
                costAdjustmentFactor += ((Id.key % 5) - 2) * 0.1;
            }

            if (BUCIdentified)
            {
                switch (BUC)
                {
                    case Dungeon.BUC.Blessed:
                        costAdjustmentFactor += 0.2;
                        break;
                    case Dungeon.BUC.Cursed:
                        costAdjustmentFactor -= 0.2;
                        break;
                }
            }
            else
            {
                // When BUC is unknown, a blessed item whose key is divisible by 4 gets +0.2. Every
                // other case gets 0.2 × ((key % 3) - 1): key 14 gives +0.2, key 13 gives 0 and key
                // 12 gives -0.2.
                if (BUC == Dungeon.BUC.Blessed && Id.key % 4 == 0)
                {
                    costAdjustmentFactor += 0.2;
                }
                else
                {
                    costAdjustmentFactor += 0.2 * ((Id.key % 3) - 1);
                }
            }

            // Object's "worth" is partially determined by its erosion
            switch (Erosion)
            {
                case Erosion.Eroded:
                    costAdjustmentFactor -= 0.1;
                    break;
                case Erosion.VeryEroded:
                    costAdjustmentFactor -= 0.2;
                    break;
                case Erosion.ThoroughlyEroded:
                    costAdjustmentFactor -= 0.25;
                    break;
            }

            if (costAdjustmentFactor < 0.5)
                costAdjustmentFactor = 0.5;

            if (costAdjustmentFactor > 2)
                costAdjustmentFactor = 2;

            costAdjustmentFactor *= AdditionalBuySellModifier();

            return (int)(BaseCost * costAdjustmentFactor);
        }

        // Hook for subclasses to scale both buy and sell prices after the clamp. The default of 1
        // leaves the price unchanged.
        protected virtual double AdditionalBuySellModifier()
        {
            return 1;
        }

        public int BuySellPrice
        {
            get
            {
                // If the player stands in a shop whose keeper holds this item's bill, the buy
                // price is shown; otherwise the price the shop would pay.
                var keeper = Level.World.Player.Square.TryGetShopOwner();
                if (keeper != null && IsUnpaidOwner(keeper))
                    return GetBuyFromShopCost(keeper);
                return GetSellToShopCost();
            }
        }

        /*
         * Get's sales price from shopkeeper.
         */
        public virtual int GetSellToShopCost()
        {
            // Integer division: the per-unit price is divided first and then multiplied by Count.
            // For example, 150 / 2 = 75, and 75 × 3 = 225 for three units. A dunce cap on the
            // player's helm slot changes the divisor to 3, which gives 50 per unit.
            var helm = Level.World.Player.GetEquipmentForSlot(EquipmentSlot.Helm);
            int costMod = 2;

            if (helm != null && helm.Info == Constants.Items.Armor.Helm.DunceCap)
                costMod = 3;

            // The floor of 1 means even a zero-value result, or Count 0, still quotes one gold.
            return Math.Max(1, CalculatedBaseCostWithModifier() / costMod * Count);
        }

        /*
         * Get's actual price charged to buy from shopkeeper.  Used for pay and usage fees.
         */
        public virtual int GetBuyFromShopCost(ShopKeeper keeper)
        {
            double modifSeed = 0;

            // Maps the player's current Charisma to a surcharge or discount applied to the
            // modified base cost. Charisma 11–15 pays list price; anything above 18 falls to the
            // default bracket at half price.
            switch (Level.World.Player.Attributes.Charisma.Current)
            {
                case var charisma when charisma <= 5:
                    modifSeed = 1; //200%
                    break;
                case var charisma when charisma <= 7:
                    modifSeed = 0.5; //150%
                    break;
                case var charisma when charisma <= 10:
                    modifSeed = 0.33; //133%
                    break;
                case var charisma when charisma <= 15:
                    modifSeed = 0; //100%
                    break;
                case var charisma when charisma <= 17:
                    modifSeed = -0.25; //75%
                    break;
                case var charisma when charisma <= 18:
                    modifSeed = -0.33; //66%
                    break;
                default:
                    modifSeed = -0.5; //50%
                    break;
            }
            var baseCost = CalculatedBaseCostWithModifier();
            // The adjustment is truncated toward zero. For example, at base 150 with Charisma 6
            // (0.5) the cost is 150 + 75 = 225; with Charisma 18 (-0.33) it is 150 + (int)(-49.5)
            // = 101.
            var cost = baseCost + (int)(baseCost * modifSeed);

            var helm = Level.World.Player.GetEquipmentForSlot(EquipmentSlot.Helm);
            // Dunce cap: the total is raised by a third with integer math. For example, 225 × 1 ×
            // 4 / 3 = 300.
            if (helm != null && helm.Info == Constants.Items.Armor.Helm.DunceCap)
                return Math.Max(1, cost * Count * 4 / 3);

            return Math.Max(1, cost * Count);
        }
        #endregion

        public virtual async Task<bool> AttemptPayForAsync()
        {
            // Only unpaid items can be paid for. A false return means nothing changed, whether the
            // reason was an error or the player declining.
            if (!IsUnpaid)
                return false;

            var keeper = (ShopKeeper)_unpaidOwner.TryGetMonster(Level);
            // The keeper must exist and be visible to the player; otherwise payment is refused
            // with a message.
            if (keeper == null || !Level.World.Player.CanSee(keeper.Coord))
            {
                Util.ShowMessage("You cannot find the shopkeeper to pay.");
                return false;
            }
            if (!keeper.AcceptingPayment)
            {
                Util.ShowMessage("{0} is too angry to accept your payment!", keeper.Description);
                return false;
            }

            // Looks up the player's gold by ItemInfo in the flattened inventory. SingleOrDefault
            // throws if more than one gold item is found, so gold is expected to form a single
            // stack.
            var gold = (Gold)Level.World.Player.Items.FlatList.SingleOrDefault(item => item.Info == Constants.Items.Gold);

            var cost = GetBuyFromShopCost(keeper);
            if (gold == null || gold.Count < cost)
            {
                Util.ShowMessage("{0} wants {1} gold for {2}. You do not have sufficient gold to pay for {2}.\n\nYou have {3} gold.",
                    keeper.Description, cost, FullItemName, gold == null ? 0 : gold.Count);
                return false;
            }

            // Asks the player to confirm. Gold is deducted only after a yes.
            if (!await Platform.Platform.Instance.ShowYesNoMessageAsync(String.Format("{0} wants {1} gold for {2}.  Do you wish to buy {2}?\n\nYou have {3} gold.",
                    keeper.Description, cost, FullItemName, gold == null ? 0 : gold.Count)))
                return false;

            // Subtracts the cost from the gold stack and removes the stack once it reaches 0, so
            // no empty gold item stays in the inventory. Only then is the bill cleared.
            gold.Count -= cost;
            if (gold.Count == 0)
            {
                Level.World.Player.RemoveItem(gold);
            }
            RemoveUnpaidIfOwner(keeper);
            Util.ShowMessage("You pay {0} {1} for {2}", keeper.Description, cost, ItemName);

            return true;
        }

        // Completes a sale: the price first goes toward the player's debt with this keeper, and
        // any remainder comes back as a new gold item. The item is then marked unpaid to the
        // keeper, so it now belongs to the shop. Example: price 75 with a 30 debt leaves 45, which
        // is paid out, and the message says 30 settled the tab.
        private bool SellItemCompletedInternal(ShopKeeper keeper)
        {
            if (Info == Constants.Items.Gold)
                return false;

            var cost = GetSellToShopCost();

            // The code treats the return value as the part of cost left after debt. It equals cost
            // when there was no debt and 0 when the whole price went to the tab.
            int leftover = keeper.PayDebt(cost);
            if (leftover > 0)
            {
                // Creates a fresh uncursed gold item for the remainder and puts it straight into
                // the player's inventory without touching any square.
                var gold = Level.ItemLookup.CreateItem(Constants.Items.Gold, Level, ItemGenerationType.UncursedZeroEnchant).GetItem(Level);
                gold.Count = leftover;
                Level.World.Player.PickupNoRemoveFromSquare(gold);
            }

            MarkUnpaid(keeper.Id);
            // The message branches follow how the price was split: all paid in cash, all absorbed
            // while some credit is still owed, all absorbed and the tab settled, or split between
            // debt and cash.
            if (leftover == cost)
            {
                Util.GameLogMessage("{0} gives you {1} gold for {2}.", keeper.Description, cost, FullItemName);
            }
            else if (leftover == 0 && keeper.PlayerCredit != 0)
            {
                Util.ShowMessage("{0} uses the {1} gold for {2} to go towards settling your tab.", keeper.Description, cost, FullItemName);
            }
            else if (leftover == 0)
            {
                Util.ShowMessage("{0} uses the {1} gold for {2} to settle your tab.", keeper.Description, cost, FullItemName);
            }
            else
            {
                Util.ShowMessage("{0} takes {1} to settle your tab, and gives you the remaining {2} gold for {3}.",
                    keeper.Description, cost - leftover, leftover, FullItemName);
            }
            return true;
        }

        public async Task<bool> AttemptSellItemAsync(Square sq, bool showUI)
        {
            // Callers must unequip first; this is only asserted.
            Util.Assert(!IsEquipped, "Item cannot be sold while equipped");

            // Unpaid items already belong to the shop, so they cannot be sold again, and selling
            // only works while standing on a shop square.
            if (IsUnpaid || !sq.IsShop)
                return false;

            if (Info == Constants.Items.Gold)
                return false;

            var keeper = sq.TryGetShopOwner();
            if (keeper == null || !Level.World.Player.CanSee(keeper.Coord))
            {
                Util.ShowMessage("You cannot find the shopkeeper to sell {0} to.", FullItemName);
                return false;
            }

            // With showUI false the sale goes through without confirmation, for callers that have
            // already confirmed.
            if (showUI)
            {
                if (! await Platform.Platform.Instance.ShowYesNoMessageAsync(String.Format("{0} will pay {1} gold for {2}.  Do you wish to sell?",
                        keeper.Description, GetSellToShopCost(), FullItemName)))
                    return false;
            }

            return SellItemCompletedInternal(keeper);
        }

        public Coord Coord
        {
            get
            {
                return _coord;
            }
            set
            {
                // Returns early on an unchanged value so no notifications fire. On a change, both
                // Coord and Pos are raised.
                if (_coord == value)
                    return;

                _coord = value;
                NotifyPropertyChanged("Coord");
                NotifyPropertyChanged("Pos");
            }
        }

        #region UI Related
        public bool IsVisibleToPlayer
        {
            get
            {
                return _isVisibleToPlayer;
            }
            set
            {
                if (_isVisibleToPlayer != value)
                {
                    _isVisibleToPlayer = value;
                    NotifyPropertyChanged("IsVisibleToPlayer");
                }
            }
        }

        public event Action<bool> CheckedChanged
        {
            add { _CheckedChanged += value; }
            remove { _CheckedChanged -= value; }
        }
        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                // CheckedChanged subscribers and the IsChecked notification fire only on a real
                // change, so setting the same value twice has no effect.
                var old = _IsChecked;
                _IsChecked = value;
                if (old != _IsChecked)
                {
                    NotifyPropertyChanged("IsChecked");
                    if (_CheckedChanged != null)
                    {
                        _CheckedChanged(value);
                    }
                }
            }
        }
        #endregion

        public abstract string ItemName { get; }

        // Subclasses whose unidentified name differs from their real name override this. By
        // default both names are the same.
        public virtual string ItemIdentifiedName { get { return ItemName; } }
        // Shows only what the player has identified. FullItemNameIdentified shows everything,
        // whatever the identification flags say.
        public string FullItemName                      // Unidentified (not known enchant, not known blessed/cursed)
        {
            get
            {
                return FullName(false);
            }
        }
        public string FullItemNameIdentified            // "Perfectly" identified
        {
            get 
            {
                return FullName(true);
            }
        }

        // The article is chosen from the first character of the assembled core, which includes any
        // BUC, erosion and enchantment prefix. For example, an identified "uncursed long sword"
        // becomes "an uncursed long sword", while an unidentified one becomes "a long sword". For
        // Count 3 the result is "3 " + core + "s", unless NoSForPlural suppresses the "s".
        private string FullName(bool forceIdentified)               
        {
            var core = forceIdentified ? GetItemNameCoreIdentified() : GetItemNameCore();

            string aAn;
            if (Count == 1)
            {
                switch (Char.ToLower(core[0]))
                {
                    case 'a':
                    case 'e':
                    case 'i':
                    case 'o':
                    case 'u':
                        aAn = "an ";
                        break;
                    default:
                        aAn = "a ";
                        break;
                }
                // Items whose ItemInfo carries NoAPrefix get no article when Count is 1.
                if ((Info.Flags & ItemFlags.NoAPrefix) == ItemFlags.NoAPrefix)
                    aAn = "";
            }
            else
            {
                aAn = String.Format("{0} ", Count);
            }


            var pluralS = ((Info.Flags & ItemFlags.NoSForPlural) == ItemFlags.NoSForPlural) ? "" : "s";

            return String.Format("{0}{1}{2}", aAn, core, Count == 1 ? "" : pluralS);
        }

        // Names the item from its holder's side: "Your" for the player and "<description>'s" for
        // others. The count is shown for stacks, for example "Your 2 daggers".
        public string GetYourItemName(Monster monster)
        {
            if (Count == 1)
                return String.Format("{0} {1}", monster.IsPlayer ? "Your" : monster.Description + "'s", GetItemNameCore());

            var pluralS = ((Info.Flags & ItemFlags.NoSForPlural) == ItemFlags.NoSForPlural) ? "" : "s";
            return String.Format("{0} {1} {2}{3}", monster.IsPlayer ? "Your" : monster.Description + "'s", Count, GetItemNameCore(), pluralS);
        }

        public string GetYourItemNameVerb(Monster monster, string verb)
        {
            // Singular subjects take a verb ending in "s". For example, "Your dagger rusts" but
            // "Your 2 daggers rust".
            return String.Format("{0} {1}{2}", GetYourItemName(monster), verb, Count == 1 ? "s" : "");
        }

        internal string GetItemNameCore()
        {
            // Every piece except the enchantment is lowercased. Each non-empty piece carries its
            // own trailing space, so the pieces join directly.
            return String.Format("{0}{1}{2}{3}", BUCString.ToLower(), ErodeString.ToLower(), EnchantmentString, ItemName.ToLower());
        }

        private string GetItemNameCoreIdentified()
        {
            // Uses the identified variants of each piece, which ignore the identification flags.
            // The BUC word is still dropped when SuppressBUCStringOnly is set.
            return String.Format("{0}{1}{2}{3}", BUCIdentifiedString.ToLower(), ErodeString.ToLower(), EnchantmentIdentifiedString, ItemIdentifiedName.ToLower());
        }

        public virtual string ItemInfo { get { return null; } }

        public virtual string ItemFlagsDescription
        {
            get
            {
                string desc = "";
                if ((Info.Flags & ItemFlags.ThrowingItem) == ItemFlags.ThrowingItem)
                    desc += "Makes a good throwing weapon.\n";

                if ((Info.Flags & ItemFlags.Fragile) == ItemFlags.Fragile)
                    desc += "Caution: Fragile\n";

                // Items with an ArtifactFallback set are described as unique.
                if (Info.ArtifactFallback != null)
                    desc += "Unique!\n";

                return desc;
            }
        }
        public virtual string ExtraDescription { get { return ""; } }
        #region Erosion

        public bool ErodeProof
        {
            get { return _erodeProof; }
            set { _erodeProof = value; NotifyPropertyChanged("FullItemName"); }
        }

        public bool ErodeProofIdentified
        {
            get { return _erodeProofIdentified; }
            set { _erodeProofIdentified = value; NotifyPropertyChanged("FullItemName"); }
        }

        public string ErodeString
        {
            get
            {
                // Empty when nothing is eroded and erodeproofing is unknown. Otherwise this joins
                // the proof word, when the item is erodeproof and that is identified, with the
                // per-track erosion words.
                if (Erosion == Erosion.None && !ErodeProofIdentified)
                    return "";

                return String.Format("{0}{1} ", ErodeProofIdentified ? GetErodeProofString() : "", GetErodeString());
            }
        }

        public string GetErodeString()
        {
            // The tracks are always listed in the order burning, corrosion, rotting, rust, and
            // each non-empty word carries its own trailing space.
            return String.Format("{0}{1}{2}{3}", GetBurningErodeString(), GetCorrosionErodeString(), GetRottingErodeString(), GetRustErodeString());
        }

        protected string GetRustErodeString()
        {
            switch (Rust)
            {
                case Erosion.None:
                    return "";
                case Erosion.Eroded:
                    return "rusted ";
                case Erosion.VeryEroded:
                    return "very rusted ";
                case Erosion.ThoroughlyEroded:
                    return "thoroughly rusted ";
            }
            // Reached only for an Erosion value that none of the cases handle. The three sibling
            // helpers below throw in the same way.
            throw new Exception("Unknown Rust");
        }

        protected string GetCorrosionErodeString()
        {
            switch (Corrosion)
            {
                case Erosion.None:
                    return "";
                case Erosion.Eroded:
                    return "corroded ";
                case Erosion.VeryEroded:
                    return "very corroded ";
                case Erosion.ThoroughlyEroded:
                    return "thoroughly corroded ";
            }
            throw new Exception("Unknown corrosion");
        }

        protected string GetBurningErodeString()
        {
            switch (Burning)
            {
                case Erosion.None:
                    return "";
                case Erosion.Eroded:
                    return "burnt ";
                case Erosion.VeryEroded:
                    return "very burnt ";
                case Erosion.ThoroughlyEroded:
                    return "thoroughly burnt ";
            }
            throw new Exception("Unknown Burning");
        }

        protected string GetRottingErodeString()
        {
            switch (Rotting)
            {
                case Erosion.None:
                    return "";
                case Erosion.Eroded:
                    return "rotted ";
                case Erosion.VeryEroded:
                    return "very rotted ";
                case Erosion.ThoroughlyEroded:
                    return "thoroughly rotted ";
            }
            throw new Exception("Unknown Rotting");
        }

        // Picks the word to show for an erodeproof item by material: iron is rustproof, organic
        // and cloth materials are fireproof, and the rest are erodeproof. Any material not listed
        // throws.
        public static string GetErodeProofStringForMaterial(Material material)
        {
            switch (material)
            {
                case Material.Iron:
                    return "Rustproof";
                case Material.Cloth:
                case Material.Leather:
                case Material.Wood:
                case Material.Flesh:
                case Material.Food:
                case Material.Paper:
                case Material.Plastic:
                    return "Fireproof";
                case Material.Mithril:
                case Material.Gold:
                case Material.Glass:
                case Material.Copper:
                case Material.Silver:
                case Material.Wax:
                case Material.DragonScale:
                case Material.Bronze:
                case Material.Bone:
                    return "Erodeproof";
            }
            throw new Exception("Unknown Material");
        }

        public string GetErodeProofString()
        {
            return ErodeProof ? GetErodeProofStringForMaterial(Material) : "";
        }

        // The four track properties each read and write one DetailedErosion slot and notify
        // FullItemName and ErodeString. Erode goes through these setters so the display stays in
        // sync.
        public Erosion Rust { get { return DetailedErosion[(int)ErosionType.Rust]; } set { DetailedErosion[(int)ErosionType.Rust] = value; NotifyPropertyChanged("FullItemName"); NotifyPropertyChanged("ErodeString"); } }
        public Erosion Corrosion { get { return DetailedErosion[(int)ErosionType.Corrosion]; } set { DetailedErosion[(int)ErosionType.Corrosion] = value; NotifyPropertyChanged("FullItemName"); NotifyPropertyChanged("ErodeString"); } }
        public Erosion Burning { get { return DetailedErosion[(int)ErosionType.Burning]; } set { DetailedErosion[(int)ErosionType.Burning] = value; NotifyPropertyChanged("FullItemName"); NotifyPropertyChanged("ErodeString"); } }
        public Erosion Rotting { get { return DetailedErosion[(int)ErosionType.Rotting]; } set { DetailedErosion[(int)ErosionType.Rotting] = value; NotifyPropertyChanged("FullItemName"); NotifyPropertyChanged("ErodeString"); } }

        // The overall level is the worst of the four tracks. For example, rust Eroded plus burning
        // VeryEroded gives VeryEroded.
        public Erosion Erosion
        {
            get
            {
                if (Rust == Erosion.ThoroughlyEroded || Corrosion == Erosion.ThoroughlyEroded
                    || Burning == Erosion.ThoroughlyEroded || Rotting == Erosion.ThoroughlyEroded)
                    return Erosion.ThoroughlyEroded;

                if (Rust == Erosion.VeryEroded || Corrosion == Erosion.VeryEroded
                    || Burning == Erosion.VeryEroded || Rotting == Erosion.VeryEroded)
                    return Erosion.VeryEroded;

                if (Rust == Erosion.Eroded || Corrosion == Erosion.Eroded
                    || Burning == Erosion.Eroded || Rotting == Erosion.Eroded)
                    return Erosion.Eroded;

                return Erosion.None;
            }
        }

        // Finds the track at the highest erosion level. At equal levels the first match wins, in
        // the order rust, corrosion, burning, rotting.
        public ErosionType ErosionType
        {
            get
            {
                if (Rust == Erosion.ThoroughlyEroded)
                    return Dungeon.ErosionType.Rust;
                if (Corrosion == Erosion.ThoroughlyEroded)
                    return Dungeon.ErosionType.Corrosion;
                if (Burning == Erosion.ThoroughlyEroded)
                    return Dungeon.ErosionType.Burning;
                if (Rotting == Erosion.ThoroughlyEroded)
                    return Dungeon.ErosionType.Rotting;

                if (Rust == Erosion.VeryEroded)
                    return Dungeon.ErosionType.Rust;
                if (Corrosion == Erosion.VeryEroded)
                    return Dungeon.ErosionType.Corrosion;
                if (Burning == Erosion.VeryEroded)
                    return Dungeon.ErosionType.Burning;
                if (Rotting == Erosion.VeryEroded)
                    return Dungeon.ErosionType.Rotting;

                if (Rust == Erosion.Eroded)
                    return Dungeon.ErosionType.Rust;
                if (Corrosion == Erosion.Eroded)
                    return Dungeon.ErosionType.Corrosion;
                if (Burning == Erosion.Eroded)
                    return Dungeon.ErosionType.Burning;
                if (Rotting == Erosion.Eroded)
                    return Dungeon.ErosionType.Rotting;
                // Only meant for eroded items. Otherwise it asserts and returns CONST_ArraySize,
                // which is not a real erosion type.
                Util.Assert(false, "Should only ask for ErosionType if item is eroded");
                return ErosionType.CONST_ArraySize;
            }
        }

        // By default getting wet rusts the item one step, and the same item is returned.
        // Subclasses can return a different item instead.
        public virtual Item GetWet(bool soaked)
        {
            Erode(ErosionType.Rust);
            return this;
        }
        // Called by Erode only when the overall Erosion level changes, not on every track change.
        public virtual void OnErodeLevelChanged(Erosion old, Erosion newE)
        {

        }

        // Advances one erosion track by one step unless the item is erodeproof or its material is
        // immune to that type. A track already thoroughly eroded is left unchanged. The player
        // sees a message when the named monster is the player or, with no monster given, when the
        // item is in the player's inventory.
        public void Erode(ErosionType type, Monster monster = null)
        {
            if (!ErodeProof && Util.IsErodable(type, Material))
            {
                bool show;
                if (monster != null)
                {
                    show = monster.IsPlayer;
                }
                else
                {
                    show = Level.World.Player.Items.FlatList.Contains(this);
                }

                Erosion current;

                // The overall level is captured before the change. For example, with rust already
                // Eroded, burning None → Eroded leaves the overall level at Eroded, so
                // OnErodeLevelChanged is not called.
                var old = Erosion;        
                switch (type)
                {
                    case Dungeon.ErosionType.Burning:
                        current = Burning;
                        break;
                    case Dungeon.ErosionType.Corrosion:
                        current = Corrosion;
                        break;
                    case Dungeon.ErosionType.Rotting:
                        current = Rotting;
                        break;
                    case Dungeon.ErosionType.Rust:
                        current = Rust;
                        break;
                    default:
                        throw new Exception("Unknown ErosionType");
                }
                Erosion newEL;
                switch (current)
                {
                    case Erosion.None:
                        newEL = Erosion.Eroded;
                        if (show)
                        {
                            Util.ShowMessage(String.Format("Your {0} {1}.", ItemName, Util.ErosionTypeVerb(type)));
                        }
                        break;
                    case Erosion.Eroded:
                        newEL = Erosion.VeryEroded;
                        if (show)
                        {
                            Util.ShowMessage(String.Format("Your {0} {1} further.", ItemName, Util.ErosionTypeVerb(type)));
                        }
                        break;
                    case Erosion.VeryEroded:
                        newEL = Erosion.ThoroughlyEroded;
                        if (show)
                        {
                            Util.ShowMessage(String.Format("Your {0} is now thoroughly {1}.", ItemName, Util.ErosionTypePastVerb(type)));
                        }
                        break;
                    default:
                        // A ThoroughlyEroded track cannot erode further, so the method returns
                        // without a message or change.
                        return;
                }

                switch (type)
                {
                    case Dungeon.ErosionType.Burning:
                        Burning = newEL;
                        break;
                    case Dungeon.ErosionType.Corrosion:
                        Corrosion = newEL;
                        break;
                    case Dungeon.ErosionType.Rotting:
                        Rotting = newEL;
                        break;
                    case Dungeon.ErosionType.Rust:
                        Rust = newEL;
                        break;
                    default:
                        throw new Exception("Unknown ErosionType");
                }
                if (old != Erosion)
                    OnErodeLevelChanged(old, Erosion);
            }
        }
        #endregion

        public ItemId Id { get; set; }

        // Each setter runs through its property, so notifications fire and ItemInfoIndex is
        // computed from info. Callers must still call Init to generate BUC, erosion and the tile.
        public Item(ItemInfo info, ItemId id, Level level)
        {
            Id = id;

            Enchantment = 0;
            Count = 1;
            BUC = BUC.Uncursed;
            Info = info;
            Level = level;
        }

        // Parameterless constructor. DataContractSerializer does not run constructors or field
        // initializers, so loaded items get their state only from the data members and
        // PostSerializeFixup.
        public Item()
        {

        }

        protected virtual bool CanBeGeneratedEroded { get { return false; } }
        protected virtual bool IsUsuallyCursed { get { return false; } }

        public enum ItemGenerationType
        {
            RandomBUCEnchant, UncursedZeroEnchant, UncursedOrOneBlessed, Cursed
        }
        // Applies the generation mode. Cursed always curses. RandomBUCEnchant gives a 1-in-8
        // curse, a 1-in-8 blessing, and otherwise uncursed, with an 80% curse for IsUsuallyCursed
        // types, and then may erode. UncursedOrOneBlessed blesses 15% of the time. The tile and
        // OnGenerated run last, so they see the final state.
        public void Init(ItemGenerationType type)
        {
            switch (type)
            {
                case ItemGenerationType.Cursed:
                    GenerateCursed(type);
                    break;
                case ItemGenerationType.RandomBUCEnchant:
                    switch (Util.Random.Next(8))
                    {
                        case 0:
                            GenerateCursed(type);
                            break;
                        case 1:
                            GenerateBlessed(type);
                            break;
                        default:
                            GenerateUncursed(type);
                            // Only the uncursed branch rerolls a curse. Items that are usually
                            // cursed end up cursed in 1/8 + 6/8 × 0.8 = 72.5% of random
                            // generations.
                            if (IsUsuallyCursed && Util.PercentChance(80))
                            {
                                Curse();
                            }
                            break;
                    }
                    RandomlyErode();
                    break;
                case ItemGenerationType.UncursedOrOneBlessed:
                    if (Util.PercentChance(15))
                    {
                        GenerateOneBlessed(type);
                    }
                    else
                    {
                        GenerateZeroUncursed(type);
                    }
                    break;
                case ItemGenerationType.UncursedZeroEnchant:
                    GenerateZeroUncursed(type);
                    break;
                default:
                    throw new Exception("Unknown ItemGenerationType: Item::Init");
            }

            _Tile = EnsureTile();
            OnGenerated();
        }

        public virtual void OnGenerated()
        {

        }

        // Builds a fresh single item of the same kind and copies BUC, enchantment, bill owner,
        // erodeproofing, identification flags, position and erosion. The erosion is copied element
        // by element, so the clone gets its own array rather than sharing this one.
        public virtual Item Clone()
        {
            var item = Level.ItemLookup.CreateItem(Info, Level, ItemGenerationType.UncursedZeroEnchant).GetItem(Level);
            item.Count = 1;
            item.BUC = BUC;
            item.Enchantment = Enchantment;
            item._unpaidOwner = _unpaidOwner;
            item._erodeProof = _erodeProof;
            item._bucIdentified = _bucIdentified;
            item._enchantmentIdentified = _enchantmentIdentified;
            item._coord = _coord;

            DetailedErosion.CopyTo(item.DetailedErosion, 0);

            return item;
        }

        // Turns this stack into a new item of another kind inside the monster's inventory. The
        // weapon is unwielded first, and the usage fee is charged while this item still holds its
        // bill. The new item is generated uncursed with the same count. The old item is removed
        // and its Count set to 0, so any leftover reference reads as used up.
        protected Item ReplaceItemWith(Monster monster, ItemInfo  infoTo)
        {
            Util.Assert(monster.Items.FlatList.Contains(this));
           
            if (monster.MainWeapon == this)
            {
                monster.Wield(null, force: true);
            }

            ChargeUsageFee(monster);

            var newItem = CreateItem(infoTo, monster.Level, ItemGenerationType.UncursedZeroEnchant);
            newItem.Count = Count;

            monster.RemoveItem(this);
            Count = 0;

            monster.PickupNoRemoveFromSquare(newItem);

            return newItem;
        }

        public void ChargeUsageFee(Monster monster)
        {
            // Monsters other than the player are never charged; their use simply clears the bill.
            if (!monster.IsPlayer)
            {
                RemoveUnpaid();
                return;
            }

            if (IsUnpaid)
            {
                // A missing or dead keeper cannot collect, so the bill is dropped. Otherwise the
                // full buy price is added to the player's debt.
                var keeper = TryGetUnpaidOwner();
                if (keeper != null)
                {
                    var cost = GetBuyFromShopCost(keeper);
                    keeper.AddDebt(cost);
                    Util.ShowMessage("{0} charges you a {1} usage fee for {2}.  You must select \"pay bill\" to pay this fee before {0} will allow you to leave.", 
                        keeper.Name, cost, ItemName);
                }
                else
                {
                    RemoveUnpaid();
                }
            }
        }

        public void TeleportToRandomSquareOnLevel()
        {
            // Precondition: the item is lying on the map, so Coord is not Nil.
            Util.Assert(!Coord.IsNil());

            var sq = Level.GetExistingSquare(Coord);
            // An item in a shop lands on another movable shop square within the nine-square circle
            // pattern, so it stays inside the shop. Elsewhere it moves to any square on the level
            // it can move into.
            if (sq.IsShop)
            {
                sq = Patterns.RandomSquareInPattern(sq, Patterns.Pattern_Circle9, Patterns.Options.Default,
                    (sq2) => sq2.CanMoveIntoIfNoMonster && sq2.IsShop && sq2 != sq);
            }
            else
            {
                sq = Level.RandomCanMoveIntoSquare();
            }

            if (sq == null)
            {
                Util.ShowMessage(String.Format("{0} shudders for a moment", ItemName));
                return;
            }
            
            // The order matters: the item is removed from the old square while Coord still holds
            // the old position, and Coord is updated before the item is added to the new square.
            Level.Teleport(Coord, sq.Coord, false);
            Level.GetExistingSquare(Coord).RemoveItem(this);
            Coord = sq.Coord;
            sq.AddItem(this);
        }

        private List<WeakReference> ItemCollections
        {
            get
            {
                if (_itemCollections == null)
                {
                    _itemCollections = new List<WeakReference>();
                }
                return _itemCollections;
            }
        }
        // Holds the collection only weakly, then lets the collection check whether this item
        // belongs in it.
        public void AssociateWithItemCollection(ItemCollection ic)
        {
            var wr = new WeakReference(ic);
            ItemCollections.Add(wr);
            ic.CheckItemMatchesCollection(this);
        }

        public void DeassociateWithItemCollection(ItemCollection ic)
        {
            // First throws if the collection was never associated or has already been collected,
            // so callers must pair this with a prior AssociateWithItemCollection.
            var wr = ItemCollections.First((wr2) => wr2.IsAlive && wr2.Target == ic);
            ItemCollections.Remove(wr);
        }

        // Full identification sets the enchantment, erodeproofing and BUC flags. Each setter
        // raises its own notifications.
        public virtual void Identify()
        {
            EnchantmentIdentified = true;
            ErodeProofIdentified = true;
            IdentifyBUC();
        }

        public void IdentifyBUC()
        {
            BUCIdentified = true;
        }

        // Static helper for subclasses and callers: asks the level's item lookup to create an item
        // of the given kind, then resolves it to an Item on that level.
        public static Item CreateItem(ItemInfo info, Level level, ItemGenerationType type)
        {
            return level.ItemLookup.CreateItem(info, level, type).GetItem(level);
        }

        protected virtual bool SuppressBUC { get { return false; } }
        protected virtual bool SuppressBUCStringOnly { get { return SuppressBUC; } }

        // Two items stack only if they share the item kind, enchantment, all four erosion tracks
        // and bill owner. The BUC state and whether it is identified must match too, unless
        // SuppressBUC skips that check. Kinds flagged NeverStacks never stack.
        public virtual bool StacksWith(Item item)
        {
            if (Info != item.Info)
                return false;

            if (Enchantment != item.Enchantment)
                return false;

            for (int i = 0; i < DetailedErosion.Length; i++)
            {
                if (DetailedErosion[i] != item.DetailedErosion[i])
                    return false;
            }
            if (!SuppressBUC)
            {
                if (BUC != item.BUC)
                    return false;

                if (BUCIdentified != item.BUCIdentified)
                    return false;
            }

            // Reads the flag from this item's Info. The earlier Info equality check means it
            // matches the other item's flag too.
            if ((this.Info.Flags & ItemFlags.NeverStacks) == ItemFlags.NeverStacks)
                return false;

            if (!_unpaidOwner.Equals(item._unpaidOwner))
                return false;

            return true;
        }

        // The enchantment is changed first, so OnAddEnchantment overrides see the new value along
        // with the delta.
        public void AddEnchantment(int i)
        {
            Enchantment += i;
            OnAddEnchantment(i);
        }

        protected virtual void OnAddEnchantment(int i)
        {

        }

        // Bless and Curse each move one step along cursed ↔ uncursed ↔ blessed. Blessing a cursed
        // item only uncurses it, and cursing a blessed item only removes the blessing.
        public void Bless()
        {
            if (BUC == BUC.Cursed)
                BUC = BUC.Uncursed;
            else
                BUC = BUC.Blessed;

        }

        public void Curse()
        {
            if (BUC == BUC.Blessed)
                BUC = BUC.Uncursed;
            else
                BUC = BUC.Cursed;
        }

        protected void RandomlyErode()
        {
            // Only types that allow generated erosion take part, and only 4% of the time. One
            // random track is eroded as many times as Util.DX(3) returns; further calls after
            // ThoroughlyEroded change nothing.
            if (CanBeGeneratedEroded && Util.PercentChance(4))
            {
                var t = Util.RandomErosionType();
                for (int i = Util.DX(3); i > 0; --i)
                {
                    Erode(t);
                }
            }
        }

        protected virtual void GenerateCursed(ItemGenerationType type)
        {
            Curse();
        }

        protected virtual void GenerateUncursed(ItemGenerationType type)
        {
            BUC = BUC.Uncursed;
        }

        protected virtual void GenerateZeroUncursed(ItemGenerationType type)
        {
            BUC = BUC.Uncursed;
        }

        // Types with SuppressBUC never generate blessed; they fall back to uncursed.
        protected virtual void GenerateBlessed(ItemGenerationType type)
        {
            BUC = SuppressBUC ? BUC.Uncursed : BUC.Blessed;
        }

        protected virtual void GenerateOneBlessed(ItemGenerationType type)
        {
            BUC = SuppressBUC ? BUC.Uncursed : BUC.Blessed;
        }

        // Breaking sets Count to 0, forces any wielder to drop it, and removes the item from the
        // inventory of the monster on the square and from the square's own items. It is only
        // asserted that the item is not inside a container.
        public virtual void OnBreak(Square sq)
        {
            Count = 0;

            if (WieldedMonster != null)
            {
                WieldedMonster.Wield(null, force: true);
            }

            if (sq.Monster != null)
            {
                if (sq.Monster.Items.Contains(this))
                    sq.Monster.RemoveItem(this);

                Util.Assert(!sq.Monster.Items.ContainsIncludingContainers(this), "Broken item within container?");
            }
            if (sq.Items.Contains(this))
            {
                sq.RemoveItem(this);
            }
        }

        public virtual void OnWield(Monster monster)
        {

        }
        public virtual void OnUnwield(Monster monster)
        {

        }

        public int ThrowRange(Monster thrower)
        {
            // Range in squares is half the thrower's current Strength plus 1, with integer
            // division. For example, Strength 16 gives 9 and Strength 3 gives 2.
            return thrower.Attributes.Strength.Current / 2 + 1;
        }

        public async Task Throw(Monster thrower, Square sq)
        {
            var arrow = this as Arrow;
            bool isArrow = arrow != null;
            var act = isArrow ? "fire" : "throw";

            Direction dir;
            // The target square must lie along one of the directions from the thrower; this is
            // only asserted, and dir is used as computed.
            if (!Util.IsDirectionFromPos(thrower.Coord, sq.Coord, out dir))
            {
                Util.Assert(false, "Trying to throw not in a direction");
            }

            var countMax = Count;
            // When a wielded stack is thrown, one unit is held back so the wielder keeps something
            // in hand. For example, 5 wielded daggers allow at most 4 throws.
            if (Count > 1 && WieldedMonster != null)
            {
                countMax--;
            }
            // The volley size is the multishot value plus the thrower's bonus, capped by the
            // available count. Each shot then goes through ThrowCore in sequence, with its index
            // passed on for the animation.
            var repeatNum = Math.Min(countMax, CalcMultiShot(thrower) + thrower.MultishotBonus(this));

            var pluralS = (Info.Flags & ItemFlags.NoSForPlural) == ItemFlags.NoSForPlural ? "" : "s";
            if (!thrower.IsPlayer && this.Level.World.Player.CanSee(thrower.Coord))
            {
                Util.ShowMessage(String.Format("{0} {3}s {1} {2}{4}", thrower.Description, repeatNum, ItemName.ToLower(), act, pluralS));
            }

            if (thrower.IsPlayer && repeatNum != 1)
            {
                var intro = repeatNum == 2 ? "Double" : repeatNum == 3 ? "Triple" : String.Format("{0}x", repeatNum);
                Level.OverlayString(thrower.Coord, String.Format("{0} {1}", intro, isArrow ? "shot" : "throw"));
                Util.GameLogMessage("You {2} {0} {1}{3}", repeatNum, ItemName.ToLower(), act, pluralS);

                if (IsThrowingItem)
                    Achievements.MultiShot.Complete();
            }

            for (int i = 0; i < repeatNum; i++)
            {
                await ThrowCore(thrower, dir, repeatNum: i);
            }
        }

        protected virtual int CalcMultiShot(Monster thrower)
        {
            return 1;
        }

        private async Task ThrowCore(Monster thrower, Direction dir, int repeatNum)
        {
            // Only when throwing the last unit: a wielded item is unwielded through
            // UnWieldCommand, and the throw is abandoned if that command fails. Quiver status is
            // cleared after that.
            if (Count == 1)
            {
                if (WieldedMonster != null)
                {
                    var unwield = new UnWieldCommand(this, thrower);
                    CommandCompletedArgs args = await unwield.ActivateAsync(null);
                    if (args.CommandFailed)
                        return;
                }

                if (thrower.QuiveredWeapon == this)
                {
                    thrower.QuiveredWeapon = null;
                }
                Util.Assert(WieldedMonster == null);
            }

            // Works on whatever DetachItem returns from this stack. Every later step uses
            // thrownItem, not this.
            var thrownItem = thrower.DetachItem(this);
            bool isDestroyed = false;

            var range = ThrowRange(thrower);

            var coord = thrower.Coord;
            var square = thrower.Square;
            var arrow = thrownItem as Arrow;
            
            // Steps one square at a time for up to range squares. The item stops before a square
            // it cannot fly into, and stops at the first monster it hits; a miss lets it keep
            // flying past.
            for (var i = range; i > 0; i--)
            {
                var nextCoord = coord.GetCoordInDir(dir);
                var nextSq = Level.GetExistingSquare(nextCoord);
                if (nextSq.CanThrowInto == false)
                {
                    // On hitting an obstacle, fragile items always break, and arrows break when
                    // ShouldDestroyOnFired says so. The break happens on the last square reached,
                    // not on the blocking square.
                    isDestroyed = thrownItem.IsFragile || (arrow != null && arrow.ShouldDestroyOnFired());
                    if (isDestroyed)
                    {
                        thrownItem.OnBreak(square);
                    }
                    break;
                }

                coord = nextCoord;
                square = nextSq;

                if (square.Monster != null)
                {
                    var hitMonster = square.Monster;
                    hitMonster.OnBeforeAttackedBy(thrower, null);
                    if (Combat.HitRoll(thrower, hitMonster, thrownItem, fMelee: false))
                    {
                        // This is handled differently than all the other items, because the item may be destroyed
                        // before it can be returned to the ground.
                        if ((thrownItem.Info.Flags & ItemFlags.Fragile) == ItemFlags.Fragile)
                        {
                            thrownItem.OnBreak(square);
                            isDestroyed = true;
                        }
                        else
                        {
                            Combat.HitWithThrownWeapon(thrower, hitMonster, thrownItem, false);
                        }

                        // A hit always ends the flight. OnAttackedBy runs only when the target
                        // survives.
                        if (!hitMonster.IsAlive)
                        {
                            break;
                        }
                        hitMonster.OnAttackedBy(thrower, false);
                        break;
                    }
                    else
                    {
                        Level.Miss(coord);
                    }
                }
            }
            // A fragile item that flew its full range or missed every target still breaks where it
            // lands.
            if (isDestroyed == false && (thrownItem.Info.Flags & ItemFlags.Fragile) == ItemFlags.Fragile)
            {
                thrownItem.OnBreak(square);
                isDestroyed = true;
            }
            if (isDestroyed == false)
            {
                square.AddItem(thrownItem);
            }

            // Arrows animate with their shot tile; anything else spins using its own tile. The
            // thrower's starting coordinate and the final coordinate bound the path.
            if (arrow != null)
                await Level.WaitForItemThrown(thrower.Coord, coord, arrow.ShotTile, repeatNum);
            else
                await Level.WaitForItemThrown(thrower.Coord, coord, thrownItem.Tile, repeatNum, spinning: true);
        }

        #region Console Interface
        // Builds the inventory action list for the player. The list is empty once the game is over
        // or when the item is not in the player's top-level inventory. Pay replaces Sell for
        // unpaid items, and Sell is offered only on a shop square and never for gold.
        public IEnumerable<ItemCommand> GetItemCommands()
        {
            var commands = new List<ItemCommand>();
            var player = Level.World.Player;

            if (Level.World.GameOver)
                return commands;

            if (!player.Items.Contains(this))
                return commands;

            if (IsUnpaid)
                commands.Add(new PayCommand(this, player));
            else if (player.Square.IsShop && Info != Constants.Items.Gold)
                commands.Add(new SellCommand(this, player));

            if (this is Items.Tools.Container)
            {
                commands.Add(new TakeOutCommand(this, player));
                commands.Add(new StashCommand(this, player));
            }
            else if (this is UnicornHorn)
            {
                commands.Add(new UseCommand(this, player));
            }

            if (this is Armor)
            {
                if (player.Equipment.Contains(this as Armor))
                    commands.Add(new TakeOffCommand(this, player));
                else
                    commands.Add(new EquipCommand(this, player));
            }
            else if (this is Scroll)
            {
                commands.Add(new ReadCommand(this, player));
            }
            else if (this is Book)
            {
                commands.Add(new ReadCommand(this, player));
            }
            else if (this is Potion)
            {
                commands.Add(new DrinkCommand(this, player));
                commands.Add(new DipCommand(this, player));
            }
            else if (this is Wand)
            {
                commands.Add(new ZapCommand(this, player));
                commands.Add(new SnapCommand(this, player));
            }
            else if (this is Comestible)
            {
                commands.Add(new EatCommand(this, player));
            }
            else if (this is Weapon)
            {
                if (player.MainWeapon != this)
                {
                    commands.Add(new WieldCommand(this, player));
                }
                else
                {
                    commands.Add(new UnWieldCommand(this, player));
                }
            }
            // Arrows with a matching launcher available get Fire instead of Throw; every other
            // item can be thrown.
            if ((this is Arrow) && ((this as Arrow).GetLauncherFromMonster(player) != null))
            {
                commands.Add(new FireCommand(this, player));
            }
            else
            {
                commands.Add(new ThrowCommand(this, player));
            }

            // Drop is offered everywhere except for gold while standing in a shop.
            if (! player.Square.IsShop || Info != Constants.Items.Gold)
            {
                commands.Add(new DropCommand(this, player));
            }

            // Only arrows, potions, wands and throwing items can be readied in the quiver; the
            // command toggles between ready and unready.
            if ((this is Arrow) || (this is Potion) || (this is Wand) || this.IsThrowingItem)
            {
                if (player.QuiveredWeapon == this)
                {
                    commands.Add(new UnreadyCommand(this, player));
                }
                else
                {
                    commands.Add(new ReadyCommand(this, player));
                }
            }

            if (GlobalSettings.DiagnosticMode)
            {
                commands.Add(new Debug_IdentifyItemCommand(this, player));
                commands.Add(new Debug_ErodeProofItemCommand(this, player));
                commands.Add(new Debug_EnchantItemCommand(this, player));
                commands.Add(new Debug_BlessItemCommand(this, player));
                commands.Add(new Debug_CurseItemCommand(this, player));
            }

            return commands;
        }

        public ItemId GetId() { return Id; }
        #endregion

        #region UI Stuff

        public Level Level
        {
            get { return _level; }
            private set
            {
                _level = value;
                NotifyPropertyChanged("Level");
            }
        }

        // After the level is set, every live collection rechecks the item against its own rules,
        // and references whose collection has been collected are removed. The loop runs over a
        // copy, so removing entries during it is allowed.
        public virtual void ChangeLevel(Level level)
        {
            Level = level;

            foreach (var weakReference in ItemCollections.ToArray())
            {
                if (!weakReference.IsAlive)
                {
                    ItemCollections.Remove(weakReference);
                    continue;
                }

                var ic = (ItemCollection)weakReference.Target;
                ic.CheckItemMatchesCollection(this);
            }
        }

        // Must run after loading. It attaches the level, rechecks collections and rebuilds the
        // tile that SerializeTile drops.
        public virtual void PostSerializeFixup(Level level)
        {
            ChangeLevel(level);
            _Tile = EnsureTile();
        }

        public int ItemInfoIndex { get; private set; }
        public ItemInfo Info
        {
            get { return _info; }
            set
            {
                // Keeps ItemInfoIndex in step with the info, so SerializeId and
                // ItemInfoIndexSerialize always save the current kind.
                ItemInfoIndex = Dungeon.Items.ItemGenerator.Instance.InfoToIndex(value);
                _info = value;
            }
        }

        private DelgateCommand _showItemUI;
        public ICommand ShowItemUICommand
        {
            get
            {
                // The command is created the first time it is read and reused after that, so
                // bindings get the same instance each time.
                if (_showItemUI == null)
                {
                    _showItemUI = new DelgateCommand(() => Util.ShowItemInfoScreen(this));
                }
                return _showItemUI;
            }

        }

        #endregion
    }
}
