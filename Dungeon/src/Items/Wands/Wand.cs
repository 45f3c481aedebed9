/*
 * Base for all wands: tracks charges and whether they are known, names and prices the wand through
 * the world's unknown-description table, and drives zapping and breaking. OnZap spends a charge,
 * then either traces a bouncing beam and calls DoBeamEffect on each square, or calls DoEffect
 * once. Subclasses supply those hooks plus OnSnapped. OnBreak snaps the wand only if charges
 * remain.
 */
using System.Runtime.Serialization;

namespace Dungeon.Items.Wands
{
    /// <summary>
    /// Lists every concrete wand so the data-contract serializer can restore a Wand field as its
    /// actual subclass.
    /// </summary>
    [KnownType(typeof(Light))]
    [KnownType(typeof(Fire))]
    [KnownType(typeof(CreateMonster))]
    [KnownType(typeof(Lightning))]
    [KnownType(typeof(Cold))]
    [KnownType(typeof(MagicMissile))]
    [KnownType(typeof(Teleport))]
    [KnownType(typeof(Sleep))]
    [DataContract]
    public abstract class Wand : Item
    {
        /// <summary>
        /// Each zap draws its beam length between these two bounds.
        /// </summary>
        public const int MinRange = 7;
        public const int MaxRange = 13;
        protected int MaxCharges { get { return ((WandInfo)Info).MaxCharges; } }


        protected abstract bool IsRay { get; }
        protected abstract ETile EffectTile { get; }

        protected abstract string KnownName { get; }
        protected abstract string WandDescription { get; }

        int _charges;
        [DataMember(EmitDefaultValue = false)]
        public int Charges
        {
            get { return _charges; }
            // Names show the charge count only when charges are known, so only then does a change
            // need to refresh them.
            set
            {
                _charges = value;
                if (ChargesKnown)
                {
                    NotifyPropertyChanged("FullItemName");
                    NotifyPropertyChanged("ItemName");
                }
            }
        }

        bool _chargedKnown;


        [DataMember(Name = "ChargedKnown", EmitDefaultValue = false)]
        public bool SerializeChargesKnown
        {
            get { return ChargesKnown; }
            set { ChargesKnown = value; }
        }

        bool ChargesKnown
        {
            get { return _chargedKnown; }
            set
            {
                _chargedKnown = value;
                NotifyPropertyChanged("FullItemName");
                NotifyPropertyChanged("ItemName");
            }
        }

        /// <summary>
        /// Looked up again on each access, keyed by the wand group, this wand and its known name.
        /// Its Known flag controls identified naming, pricing and description.
        /// </summary>
        protected RandomDescriptionInfo WandInfo
        {
            get
            {
                return Level.World.UnknownDescriptionTable.GetDescriptionInfo(UnknownDescriptionTable.RandomGroup.Wand, this, KnownName);
            }
        }
        public override string ItemInfo
        {
            get
            {
                return WandInfo.Description;
            }
        }
        protected override int BaseCost
        {
            get
            {
                // An unidentified wand is priced at a flat 200, so its price does not reveal its
                // kind.
                if (WandInfo.Known == false)
                    return 200;

                return Info.BaseCost;
            }
        }

        protected virtual bool IdentifiesTypeOnFire { get { return true; } }
        protected virtual bool CanBounce { get { return true; } }

        public override string ItemName
        {
            get
            {
                CheckAdviseKnownState();
                // For example, an identified wand of cold with 5 known charges shows Wand of Cold
                // (5); a wand of unknown kind shows its random description followed by the word
                // wand.
                return (WandInfo.Known ? KnownName : UnknownName) + (ChargesKnown ? string.Format(" ({0})", Charges) : "");
            }
        }
        public override string ItemIdentifiedName
        {
            get
            {
                CheckAdviseKnownState();
                return string.Format("{0} ({1})", KnownName, Charges);
            }
        }

        protected string UnknownName { get { return string.Format("{0} wand", WandInfo.Description); } }

        public override string ExtraDescription
        {
            get
            {
                if (WandInfo.Known)
                    return WandDescription + "\n" + base.ExtraDescription;

                return base.ExtraDescription;
            }
        }

        bool _advisedToKnownState;
        /// <summary>
        /// Subscribes to the description's change event once, on the first name read, so a later
        /// identification refreshes displayed names.
        /// </summary>
        private void CheckAdviseKnownState()
        {
            if (_advisedToKnownState == false)
            {
                _advisedToKnownState = true;
                WandInfo.KnownStateChanged += WandInfo_KnownStateChanged;
            }
        }

        void WandInfo_KnownStateChanged()
        {
            NotifyPropertyChanged("ItemName");
            NotifyPropertyChanged("FullItemName");
        }

        protected abstract void OnSnapped(Square sq);

        public override InventoryCategory InventoryCategory
        {
            get { return InventoryCategory.Wand; }
        }

        protected override ETile EnsureTile()
        {
            return Level.World.UnknownDescriptionTable.GetDescriptionInfo(UnknownDescriptionTable.RandomGroup.Wand, this, KnownName).Tile ;
        }

        public Wand(ItemInfo info, ItemId id, Level level)
            : base(info, id, level)
        {
            // Starts with a random charge count from 4 up to the kind's MaxCharges.
            Charges = Util.RandomBetween(4, MaxCharges);
        }

        public override void Identify()
        {
            base.Identify();
            ChargesKnown = true;
            WandInfo.Known = true;
        }

        /// <summary>
        /// Returns false on an empty wand and shows a message unless suppressed. Otherwise it
        /// consumes one charge and returns true, because the post-decrement compares the old,
        /// nonzero count.
        /// </summary>
        public bool FCheckCharges(bool fShowMessage = true)
        {
            if (Charges == 0)
            {
                if (fShowMessage)
                {
                    Util.ShowMessage("Nothing happens");
                }
                return false;
            }

            return Charges-- != 0;
        }

        protected override double AdditionalBuySellModifier()
        {
            // An empty wand is worth a tenth of its usual buy or sell price.
            if (Charges == 0)
            {
                return 0.1;
            }

            return base.AdditionalBuySellModifier();
        }

        protected virtual void DoBeamEffect(Monster causedBy, Square sq)
        { }

        protected virtual void DoEffect(Monster monster, Square sq)
        { }
        /// <summary>
        /// Zap order is charge check, then identification, then effect; an empty wand does nothing
        /// further.
        /// </summary>
        public void OnZap(Monster zappedBy, Square sq)
        {
            if (FCheckCharges() == false)
                return;

            if (IdentifiesTypeOnFire)
            {
                WandInfo.Known = true;
            }

            if (IsRay)
            {
                var dir = Direction.None;
                // Zapping at the zapper's own square applies the beam effect there only, with no
                // traced beam.
                if(zappedBy.Coord.DumbDistance(sq.Coord) == 0)
                {
                    DoBeamEffect(zappedBy, sq);
                    return ;
                }
                var range = Util.RandomBetween(MinRange, MaxRange);
                var sqCoords = new System.Collections.Generic.List<CoordDirPair>(range);
                if (Util.IsDirectionFromPos(zappedBy.Coord, sq.Coord, out dir) == false)
                {
                    Util.Assert(false, "Trying to zap not in a direction");
                }

                // The beam starts at the square next to the zapper in the chosen direction and
                // collects the squares it crosses into sqCoords for drawing.
                Util.DoBeam(zappedBy,
                            zappedBy.Coord.GetCoordInDir(dir), 
                            dir,
                            range,
                            CanBounce,
                            DoBeamEffect,
                            sqCoords);

                // Wands whose EffectTile is None still apply their effect but draw no beam.
                if (EffectTile != ETile.None)
                {
                    zappedBy.Level.Beam(sqCoords, EffectTile);
                }
            }
            else
            {
                DoEffect(zappedBy, sq);
            }
        }

        public override void OnBreak(Square sq)
        {
            // Breaking an empty wand only shows a message, and only if the player can see the
            // square; OnSnapped runs only when charges remain.
            if (Charges == 0 && Level.World.Player.CanSee(sq.Coord))
                Util.ShowMessage("Nothing happens..");

            if (Charges != 0)
                OnSnapped(sq);

            base.OnBreak(sq);
        }
    }
}
