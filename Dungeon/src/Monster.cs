/*
 * Defines the abstract base for every creature on a dungeon level, the player included through the
 * virtual IsPlayer. It keeps a creature's experience, stats, buffs, inventory, worn equipment,
 * position and queued commands, and it handles damage, death, movement and levelling. DataContract
 * serialization stores most state through Serialize* proxy properties that hold table indexes and
 * item ids rather than objects, and those ids are turned back into objects through Level. After
 * construction, a fresh monster needs Init and then Create, while a loaded one needs
 * PostSerializeFixup(level) before anything reads Level, Equipment or the weapons. Each turn,
 * ThinkAsync runs either the front move queued by AddMove or the subclass's MonsterThinkAsync, and
 * then charges move points when the action cost time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.Serialization;
using System.Threading;
using System.ComponentModel;
using Dungeon.Features;
using Dungeon.Platform;
using Dungeon.Monsters.Spells;
using Dungeon.Monsters.Attachments;
using Dungeon.Monsters;
using Dungeon.Items;
using Dungeon.Attacks;

namespace Dungeon
{
    /// <summary>
    /// DataContractSerializer can only rebuild a Monster-typed member as one of these concrete
    /// classes if each is listed here, so a new subclass that gets saved must be added to this
    /// list.
    /// </summary>
    [KnownType(typeof(Monsters.AcidBlob))]
    [KnownType(typeof(Monsters.Dragon))]
    [KnownType(typeof(Monsters.Enemy))]
    [KnownType(typeof(Monsters.ExplodingEnemy))]
    [KnownType(typeof(Monsters.Fighter))]
    [KnownType(typeof(Monsters.Gnome))]
    [KnownType(typeof(Monsters.Goblin))]
    [KnownType(typeof(Monsters.HidingEnemy))]
    [KnownType(typeof(Monsters.HillOrc))]
    [KnownType(typeof(Monsters.Hobbit))]
    [KnownType(typeof(Monsters.Knight))]
    [KnownType(typeof(Monsters.Mage))]
    [KnownType(typeof(Monsters.MordorOrc))]
    [KnownType(typeof(Monsters.Ogre))]
    [KnownType(typeof(Monsters.OrcShaman))]
    [KnownType(typeof(Monsters.Priest))]
    [KnownType(typeof(Monsters.QueenBee))]
    [KnownType(typeof(Monsters.Ranger))]
    [KnownType(typeof(Monsters.RatKing))]
    [KnownType(typeof(Monsters.ShopKeeper))]
    [KnownType(typeof(Monsters.SplittingEnemy))]
    [KnownType(typeof(Monsters.Solsavex))]
    [KnownType(typeof(Monsters.KeystoneKop))]
    [KnownType(typeof(Monsters.Unicorn))]
    [KnownType(typeof(Monsters.YellowLight))]
    [DataContract]
    public abstract class Monster : TimeEntity, INotifyPropertyChanged, IId<MonsterId>
    {
        #region INotifyPropertyChanged Support
        /// <summary>
        /// Views bind to this event; the names raised include "Pos", "ViewTile" and "IsQuivered",
        /// which are not property names of this class, so listeners must match these exact strings.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies nothing and checks for subscribers first, so it is a no-op when no view is
        /// attached.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Monster Creation
        /// <summary>
        /// Builds through the level's MonsterLookup and resolves the result with GetMonster(level);
        /// OnGenerated uses it for extra group members. The result is not yet placed on a square
        /// and still needs Create.
        /// </summary>
        public static Monster CreateMonster(MonsterInfo info, Level level)
        {
            return level.MonsterLookup.CreateMonster(info, level).GetMonster(level);
        }
        #endregion

        #region Monster Info
        /// <summary>
        /// Saves the monster type as its index in Constants.Monsters.MonsterChanceTable. The setter
        /// also resolves _info, so after loading, Info is valid without any fixup step.
        /// </summary>
        [DataMember(Name = "MonsterInfo")]
        public int MonsterInfoIndexSerialize
        {
            get { return _monsterInfoIndex; }
            set
            {
                _monsterInfoIndex = value;
                _info = Constants.Monsters.MonsterChanceTable[value];
            }
        }
        /// <summary>
        /// Must stay in step with _info; the Info setter and the serialization setter are the only
        /// places that write the pair.
        /// </summary>
        int _monsterInfoIndex;

        public MonsterInfo Info
        {
            get { return _info; }
            // Stores whatever index the table's IndexOf reports for the value, so an Info that is
            // not in MonsterChanceTable cannot be saved and restored faithfully.
            set { _monsterInfoIndex = Constants.Monsters.MonsterChanceTable.IndexOf(value); _info = value; }
        }
        MonsterInfo _info;
        #endregion

        #region Monster Experience
        /// <summary>
        /// Raised with (old level, new level) after the change and after the property
        /// notifications.
        /// </summary>
        public event Action<int, int> ExperienceLevelChanged;
        public int ExperienceLevel
        {
            get { return _experienceLevel; }
            // This setter is private and raises notifications, so levels change only through
            // GainLevel or Init. Loading writes the field through SerializeExperienceLevel and
            // fires nothing.
            private set
            {
                int oldlevel = _experienceLevel;
                _experienceLevel = value;
                NotifyPropertyChanged("ExperienceLevel");
                // NextLevelExp is computed from ExperienceLevel, so bindings to it must be
                // refreshed here as well.
                NotifyPropertyChanged("NextLevelExp");

                if (ExperienceLevelChanged != null)
                {
                    ExperienceLevelChanged(oldlevel, _experienceLevel);
                }
            }
        }

        /// <summary>
        /// Writes the field directly so that deserialization fires no events. Level 0 is omitted
        /// from the save and reads back as the default 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ExpLvl")]
        public int SerializeExperienceLevel { get { return _experienceLevel; } set { _experienceLevel = value; } }

        int _experienceLevel = 0;

        public int ExperiencePoints
        {
            get { return _experiencePoints; }
            private set
            {
                _experiencePoints = value;
                NotifyPropertyChanged("ExperiencePoints");
            }
        }

        /// <summary>
        /// Like the level, it bypasses the notifying setter so that loading raises nothing; a zero
        /// value is left out of the save.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ExpPts")]
        public int SerializeExperiencePoints { get { return _experiencePoints; } set { _experiencePoints = value; } }
        
        int _experiencePoints = 0;

        /// <summary>
        /// Gives percent progress through the current level, where the level starts at
        /// chart[level-1] (0 for level 0) and ends at NextLevelExp. For example, if chart[1]=40 and
        /// chart[2]=80, a level-2 monster with 50 points gives (50-40)*100/(80-40) = 25. Integer
        /// division truncates the result.
        /// </summary>
        public int ExperiencePercentage
        {
            get
            {
                int levelExpStart = ExperienceLevel == 0 ? 0 : Constants.ExperienceChart[ExperienceLevel - 1];
                int expNeededForLevel = NextLevelExp - levelExpStart;
                int expAccumulatedForLevel = ExperiencePoints - levelExpStart;
                return (expAccumulatedForLevel * 100) / expNeededForLevel;
            }
        }
        /// <summary>
        /// AddExperience grants level i+1 only when points strictly exceed chart[i], so this is the
        /// total that must be passed to reach the next level. It indexes the chart directly, so the
        /// level must lie inside the chart's range.
        /// </summary>
        public int NextLevelExp
        {
            get { return Constants.ExperienceChart[ExperienceLevel]; }
        }
        #endregion

        #region Monster Commands
        /// <summary>
        /// Created on first use and then reused, one per monster; it has no DataMember and is
        /// rebuilt lazily after a load.
        /// </summary>
        public MoveCommand MoveCommand
        {
            get
            {
                if (_moveCommand == null)
                    _moveCommand = new MoveCommand(this);
                return _moveCommand;
            }
        }
        MoveCommand _moveCommand;

        /// <summary>
        /// Same lazy, once-per-monster creation as MoveCommand.
        /// </summary>
        public AutoMoveCommand AutoMoveCommand
        {
            get
            {
                if (_autoMoveCommand == null)
                    _autoMoveCommand = new AutoMoveCommand(this);
                return _autoMoveCommand;
            }
        }
        AutoMoveCommand _autoMoveCommand;
        #endregion

        #region Monster Attributes
        /// <summary>
        /// The getter creates default Attributes on demand. This is why a save that omitted them,
        /// or a read before Init, still yields an object.
        /// </summary>
        public Attributes Attributes
        {
            get
            {
                if (_attributes == null)
                    _attributes = new Attributes(this);
                return _attributes;
            }
            // A new Attributes object can change carried capacity, so encumbrance is rechecked.
            // This is skipped while Encumbrance is null, since only subclasses assign it.
            protected set
            {
                _attributes = value;
                if (Encumbrance != null)
                    Encumbrance.CheckEncumbranceChanged();
            }
        }
        Attributes _attributes;

        /// <summary>
        /// Returns null, so the member is omitted, for non-player monsters whose attributes still
        /// equal the enemy defaults. On load the field then stays null and the lazy getter
        /// recreates defaults.
        /// </summary>
        [DataMember(Name = "Attributes", EmitDefaultValue = false, IsRequired = false)]
        public Attributes SerializeAttributes
        {
            get
            {
                if (_attributes == null)
                    return null;
                if (IsPlayer == false && _attributes.IsDefaultEnemyValues())
                    return null;
                return Attributes;
            }
            set
            {
                // Goes through the Attributes setter, so the encumbrance check runs during loading
                // if Encumbrance has already been set.
                Attributes = value;
            }
        }

		/// <summary>
		/// Every monster counts as unencumbered unless a subclass overrides this.
		/// </summary>
		public virtual Encumbrance.State EncumbranceState
		{
			get { return Encumbrance.State.Unencumbered; }
		}
		/// <summary>
		/// Has no DataMember, so it is null after a load until a subclass assigns it again.
		/// </summary>
		public Encumbrance Encumbrance
		{
			get;
			protected set;
		}
        /// <summary>
        /// DataContractSerializer writes members that have no Order in alphabetical order, so the
        /// AA_ prefix places the id first in the output. MonsterId.Serialize is overloaded to
        /// convert in both directions.
        /// </summary>
        [DataMember(Name="AA_Id")]
        public int AA_SerializeId
        {
            get { return MonsterId.Serialize(this.Id); }
            set { this.Id = MonsterId.Serialize(value);}
        }
        public MonsterId Id
        {
            get;
            private set;
        }
        public MonsterId GetId()
        {
            return this.Id;
        }
        /// <summary>
        /// Has no DataMember. It is set by the constructor, OnLevelChanged and PostSerializeFixup,
        /// and the item id lookups for weapons and equipment all depend on it.
        /// </summary>
        public Level Level
        {
            get;
            private set;
        }

        /// <summary>
        /// Dereferences Level, so it throws while Level is unset, as it is just after
        /// deserialization.
        /// </summary>
        public LevelId LevelId
        {
            get { return this.Level.ID; }
        }

        public Resistances Resistances
        {
            get;
            protected set;
        }

        /// <summary>
        /// The public proxy exposes the protected setter to the serializer; PostSerializeFixup
        /// creates a fresh Resistances if the save held none.
        /// </summary>
        [DataMember(Name = "Resistances")]
        public Resistances SerializeResistances
        {
            get { return this.Resistances; }
            set { this.Resistances = value; }
        }
        public Health Health
        {
            get;
            private set;
        }

        /// <summary>
        /// Health, Power and Buffs each have a private setter, so besides Init, loading through
        /// these proxies is the only way they are replaced.
        /// </summary>
        [DataMember(Name = "Hp")]
        public Health SerializeHealth
        {
            get { return this.Health; }
            set { this.Health = value; }
        }

        public Power Power
        {
            get;
            private set;
        }

        [DataMember(Name = "Pw")]
        public Power SerializePower
        {
            get { return this.Power; }
            set { this.Power = value; }
        }

        public Dungeon.Buffs.Buffs Buffs
        {
            get;
            private set;
        }

        [DataMember(Name = "Buffs")]
        public Dungeon.Buffs.Buffs SerializeBuffs
        {
            get { return this.Buffs; }
            set { this.Buffs = value; }
        }

        #endregion
        #region Monster Attachments

        /// <summary>
        /// Holds only attachments on the monster itself; attachments on weapons and equipment are
        /// reached through AllAttachments.
        /// </summary>
        public List<Attachment> MonsterAttachments
        {
            get
            {
                if (_monsterAttachments == null)
                    _monsterAttachments = new List<Attachment>();
                return _monsterAttachments;
            }
        }

        /// <summary>
        /// Yields lazily in three groups: the monster's own attachments, the main weapon's if it is
        /// a Weapon, then those of each worn equipment piece. Adding to or removing from any of
        /// these lists while the sequence is being enumerated makes the List enumerator throw.
        /// </summary>
        public IEnumerable<Attachment> AllAttachments()
        {
            foreach (var attachment in MonsterAttachments)
                yield return attachment;
            if (this.MainWeapon != null)
            {
                Dungeon.Items.Equipment.Weapons.Weapon weapon = this.MainWeapon as Dungeon.Items.Equipment.Weapons.Weapon;
                if(weapon != null)
                    foreach (var attachment in weapon.Attachments)
                        yield return attachment;
            }
            foreach(var equipment in this.Equipment)
                foreach (var attachment in equipment.Attachments)
                    yield return attachment;
        }

        [DataMember(Name = "Attachments", EmitDefaultValue=false)]
        public List<Dungeon.Monsters.Attachments.Attachment> SerializeAttachments 
        { 
            // An empty list is saved as null, so the member is omitted and loads back as a null
            // field, which the lazy getter replaces with an empty list.
            get { if (_monsterAttachments == null || _monsterAttachments.Count == 0) return null; return _monsterAttachments; } 
            set { _monsterAttachments = value; } 
        }
        List<Attachment> _monsterAttachments;
        #endregion
        #region Monster Spells
        public Spells Spells
        {
            get;
            private set;
        }

        [DataMember(Name = "Spells")]
        public Spells SerializeSpells { get { return Spells; } set { Spells = value; } }
        #endregion

        /// <summary>
        /// May be null. PostSerializeFixup only fixes it up when it is present.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Nutrition Nutrition
        {
            get;
            set;
        }

        public event EventHandler StruggleEffect;
        public void RaiseStruggle()
        {
            StruggleEffect(this, EventArgs.Empty);
        }

        /// <summary>
        /// True for Tiny, Small and Medium; every larger size counts as not small.
        /// </summary>
        public bool IsSmall
        {
            get { return Info.Size == MonsterSize.Tiny || Info.Size == MonsterSize.Small || Info.Size == MonsterSize.Medium; }
        }

        /// <summary>
        /// Init copies this from Info.MagicResistance; CheckMagicResistance compares a random roll
        /// against it.
        /// </summary>
        [DataMember(Name = "MR")]
        public int MagicResistance { get; set; }
        public ETile Tile
        {
            get { return this.Info.Tile; }
        }

        /// <summary>
        /// Write-only. Setting it notifies "ViewTile", because that is the property views read.
        /// </summary>
        public ETile HallucinateTile
        {
            set { _HallucinateTile = value; NotifyPropertyChanged("ViewTile"); }
        }

        /// <summary>
        /// Restores the tile without notifying, so it is safe to set while loading, when no views
        /// are attached.
        /// </summary>
        [DataMember(Name = "HalluTile")]
        public ETile SerializeHalluTile { get { return _HallucinateTile; } set { _HallucinateTile = value; } }

        ETile _HallucinateTile;

        /// <summary>
        /// Shows the random tile chosen in Init only while a player exists and is hallucinating;
        /// otherwise it shows the real tile from Info. It needs Level.World.
        /// </summary>
        public ETile ViewTile
        {
            get { return this.Level.World.Player != null && this.Level.World.Player.IsHallucinating ? _HallucinateTile : this.Tile; }
        }

        /// <summary>
        /// The TimeEntity base uses this to decide activity; for monsters it is simply alive, and
        /// ThinkAsync asserts it.
        /// </summary>
        public override bool IsActive
        {
            get { return IsAlive; }
        }
        public bool IsAlive
        {
            get;
            protected set;
        }

        [DataMember(Name="Alive")]
        public bool SerializeIsAlive { get { return this.IsAlive; } set { this.IsAlive = value; } }

        /// <summary>
        /// Loads straight into the field, skipping the "ArmorClass" notification that the public
        /// setter raises.
        /// </summary>
        [DataMember(Name = "AC")]
        public int SerializeArmorClass { get { return _armorClass; } set { _armorClass = value; } } 

        public int ArmorClass 
        {
            get { return _armorClass; } 
            set 
            {
                _armorClass = value;
                NotifyPropertyChanged("ArmorClass");           
            } 
        } 
        int _armorClass;

        [DataMember(EmitDefaultValue = false, Name = "TurnDone")]
        public bool SerializeIsTurnDone { get { return IsTurnDone; } set { IsTurnDone = value; } }
        public bool IsTurnDone
        {
            get;
            private set;
        }

        public virtual bool IsPlayer
        {
            get { return false; }
        }


        /// <summary>
        /// Packs the coordinate into an int. The setter writes _coord directly, so loading does not
        /// notify "Pos" or "Coord".
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name="Pos")]
        public int SerializePos { get { return Coord.ToSerialize(this.Coord); } set { _coord = Coord.FromSerialize(value); } }
        /// <summary>
        /// Starts as Nil, meaning the monster is not on any square; GainLevel skips messages and
        /// effects while the coordinate is Nil.
        /// </summary>
        Coord _coord = Coord.Nil;
        public Coord Coord
        {
            get { return _coord; }
            set 
            {
                // Notifies only on a real change, and raises both "Pos" and "Coord" because views
                // listen under either name.
                if (this.Coord != value)
                {
                    _coord = value;
                    NotifyPropertyChanged("Pos");
                    NotifyPropertyChanged("Coord");
                }
            }
        }

        public bool IsVisibleToPlayer
        {
            get { return _isVisibleToPlayer; }
            set
            {
                // Raises the notification only when the value flips; Create sets it from the
                // player's sight and DieInternal clears it.
                if (_isVisibleToPlayer != value)
                {
                    _isVisibleToPlayer = value;
                    NotifyPropertyChanged("IsVisibleToPlayer");
                }
            }
        }
        bool _isVisibleToPlayer;

        /// <summary>
        /// The base lets every monster be seen; Create, GainLevel and OnGenerated-driven placement
        /// combine this with the player's CanSee.
        /// </summary>
        public virtual bool CanBeSeenBy(Monster monster)
        {
            return true;
        }

        public virtual bool OnBumpedIntoBy(Monster monster)
        {
            return false;
        }

        public Command ActiveCommand
        {
            get
            {
                return _activeCommand;
            }
            set
            {
                // Assigning the same command again is ignored, so it raises no notification and
                // makes no repeated OnPlayerCommandSelected call.
                if (_activeCommand == value)
                    return;
                _activeCommand = value;
                NotifyPropertyChanged("ActiveCommand");
                // Only the player's selection is reported to Util.OnPlayerCommandSelected.
                if (IsPlayer)
                    Util.OnPlayerCommandSelected();
            }
        }
        Command _activeCommand;

        public Square Square
        {
            // Looked up from Coord on every read, so it follows moves without being stored, and it
            // depends on Coord and Level being current.
            get { return this.Level.GetExistingSquare(this.Coord); }
        }

        /// <summary>
        /// Init creates it with fCheckItemsHaveNullPos set, so carried items are expected to have a
        /// Nil coordinate; PickupNoRemoveFromSquare clears the coordinate before adding.
        /// </summary>
        [DataMember]
        public ItemCollection Items;

        /// <summary>
        /// After loading, equipment exists only as ids in _SerializeEquipment. The first read
        /// resolves each id through Level, caches the list and drops the ids, so Level must already
        /// be set when this is first read.
        /// </summary>
        public List<Equipment> Equipment
        {
            get
            {
                //Init
                if (_SerializeEquipment != null)
                {
                    List<Equipment> equiplist = new List<Equipment>(_SerializeEquipment.Count);
                    foreach (int id in _SerializeEquipment)
                    {
                        Equipment equip = (Equipment)(ItemId.Serialize(id).GetItem(this.Level));
                        equiplist.Add(equip);
                    }
                    // Clearing the pending ids ensures the conversion happens only once; later
                    // reads return the cached list.
                    _SerializeEquipment = null;
                    _equipment = equiplist;
                }
                return _equipment;
            }
            set
            {
                // Discards any still-unresolved ids so that the new list takes precedence over
                // what was loaded.
                _SerializeEquipment = null;
                _equipment = value;
            }
        }
        List<Equipment> _equipment;

        /// <summary>
        /// Yields the main weapon, then each worn piece. For non-player monsters that use weapons,
        /// it also yields carried items flagged as usable on the player or self, or as escape
        /// items.
        /// </summary>
        public IEnumerable<Item> ItemsVisbileInMonsterInfo
        {
            get
            {
                if (this.MainWeapon != null)
                    yield return this.MainWeapon;
                foreach (Equipment equipment in this.Equipment)
                    yield return equipment;

                if (IsPlayer == false && Info.Flags.HasFlag(MonsterFlags.UsesWeapons))
                {
                    foreach (var item in this.Items.FlatList)
                    {
                        if (item.Info.Flags.HasFlag(ItemFlags.EnemyUsesDefensivelyOnPlayer) ||
                            item.Info.Flags.HasFlag(ItemFlags.EnemyUsesDefensivelyOnSelf) ||
                            item.Info.Flags.HasFlag(ItemFlags.EnemyUsesOnPlayer) ||
                            item.Info.Flags.HasFlag(ItemFlags.EnemyUsesOnSelf) ||
                            item.Info.Flags.HasFlag(ItemFlags.EscapeItem))
                            yield return item;
                    }
                }
            }
        }

        [DataMember(Name="Eq")]
        public List<int> SerializeEquipment
        {
            // Reads through Equipment, so saving a monster whose ids are still pending resolves
            // them first, which needs Level.
            get
            {
                List<int> equipmentIds = new List<int>(this.Equipment.Count);
                foreach (Equipment eq in this.Equipment)
                    equipmentIds.Add(ItemId.Serialize(eq.Id));
                return equipmentIds;
            }
            set
            {
                _SerializeEquipment = value;
            }
        }
        List<int> _SerializeEquipment;

        /// <summary>
        /// Weapons are stored as item ids and resolved through Level on every read, so they always
        /// refer to the item currently held in the level's lookup. ItemId.Empty means none.
        /// </summary>
        ItemId _mainWeaponId;
        ItemId _quiveredWeaponId;

        public Item MainWeapon
        {
            get
            {
                return _mainWeaponId.GetItem(this.Level);
            }
            // Private, so it changes only through Wield. It detaches the old item's WieldedMonster
            // before storing the new id, then attaches the new item, so at most one item points
            // back at this monster as its wielder.
            private set
            {
                if (MainWeapon != null)
                    MainWeapon.WieldedMonster = null;
                _mainWeaponId = value == null ? ItemId.Empty : value.Id;
                NotifyPropertyChanged("MainWeapon");

                if (MainWeapon != null)
                    MainWeapon.WieldedMonster = this;
            }
        }

		/// <summary>
		/// For a wielded stack of more than one, the item DetachItem returns is eroded and added
		/// back, and whatever AddItem returns is wielded with force, so a curse cannot block the
		/// re-wield. A single item erodes in place.
		/// </summary>
		public void ErodeMainWeapon(ErosionType type)
		{
			if (MainWeapon != null)
			{
				if (MainWeapon.Count > 1)
				{
					Item attachItem = DetachItem(MainWeapon);
					attachItem.Erode(type, this);
					Item newItem = this.Items.AddItem(attachItem);
					Wield(newItem, force: true);
				}
				else
				{
					MainWeapon.Erode(type, null);
				}
			}
		}

        [DataMember(EmitDefaultValue = false, Name="MainWeapon")]
        public int SerializeMainWeaponId
        {
            get 
            {
                return ItemId.Serialize(_mainWeaponId);
            }
            set
            {
                _mainWeaponId = ItemId.Serialize(value);
            }
        }

        /// <summary>
        /// If the stored id no longer resolves, GetItem throws KeyNotFoundException. The getter
        /// then asserts, clears the id, notifies "IsQuivered" and returns null, so a stale
        /// reference repairs itself on the next read.
        /// </summary>
        public Item QuiveredWeapon
        {
            get
            {
                try
                {
                    return _quiveredWeaponId.GetItem(this.Level);
                }
                catch (KeyNotFoundException)
                {
                    Util.Assert(false, "QuiveredWeapon not found!");
                    _quiveredWeaponId = ItemId.Empty;
                    NotifyPropertyChanged("IsQuivered");
                    return null;
                }
            }
            set
            {
                // Reading through the getter here also clears a stale old id before the new one is
                // set.
                Item oldQuivered = this.QuiveredWeapon;
                if (oldQuivered != null) //Unset the old properly
                    oldQuivered.IsQuivered = false;

                _quiveredWeaponId = value == null ? ItemId.Empty : value.Id;

                Item newQuivered = this.QuiveredWeapon;
                if (newQuivered != null) //Set the new properly
                    newQuivered.IsQuivered = true;

                NotifyPropertyChanged("IsQuivered");
            }
        }
        [DataMember(EmitDefaultValue = false, Name = "QuiveredWeapon")]
        public int SerializeQuiveredWeaponId
        {
            get
            {
                return ItemId.Serialize(_quiveredWeaponId);
            }
            set
            {
                _quiveredWeaponId = ItemId.Serialize(value);
            }
        }

        public int ExperienceForKilling
        {
            get { return this.Info.ExpFromKill; }
        }

        public Groups AppearsInGroups
        {
            get { return this.Info.Group; }
        }
        
        #region Monster Moves
        /// <summary>
        /// Holds moves queued by AddMove, executed front first by ActivateCurrentMoveAsync. It has
        /// no DataMember, so a reloaded monster starts with an empty queue.
        /// </summary>
        Queue<Move> Moves
        {
            get
            {
                if (_moves == null)
                    _moves = new Queue<Move>(2);
                return _moves;
            }
        }
        Queue<Move> _moves;
        #endregion

        #region Monster Description
        /// <summary>
        /// A named monster shows its own name instead of the type name from Info.
        /// </summary>
        public virtual string Description
        {
            get 
            {
                if (this.NamedMobInfo != null)
                    return NamedMobInfo.Name;
                return this.Info.Name; 
            }
        }

        public virtual string FullDescription
        {
            get 
            { 
                return Info.Description;
            }
        }
        /// <summary>
        /// Builds one newline-terminated line per matching trait and per attachment, and returns an
        /// empty string when none apply. Note that UsesWeapons adds two lines, the weapons line and
        /// the fleeing line.
        /// </summary>
        public string MonsterFlagsDescription
        {
            get
            {
                string description = "";
                if (this.IsUndead)
                    description += "Is Undead.\n";
                if (Info.Flags.HasFlag(MonsterFlags.UsesWeapons))
                    description += "Knows how to use weapons and items.\n";
                if (Info.Flags.HasFlag(MonsterFlags.SpellCaster))
                    description += "Casts Spells.\n";
                if (Info.Flags.HasFlag(MonsterFlags.UsesWeapons))
                    description += "May flee when low on health.\n";
                if (Info.Flags.HasFlag(MonsterFlags.FollowStairs))
                    description += "Follows player up/down stairs.\n";

                foreach (var attachment in MonsterAttachments)
                    description += attachment.Description + "\n";

                return description;
            }
        }
        #endregion

        #region Named Monsters
        [DataMember(EmitDefaultValue =false)]
        public NamedMobInfo NamedMobInfo { get; set; }

        /// <summary>
        /// Named monsters never take the article; other monsters take it unless Info has the
        /// NoAName flag.
        /// </summary>
        public bool UseAName()
        {
            if (NamedMobInfo != null)
                return false;
            return !Info.Flags.HasFlag(MonsterFlags.NoAName);
        }
        public string aMonster()
        {
            return (UseAName() ? "a " : "") + Description;
        }

        /// <summary>
        /// Named monsters are logged by type name with " (named)" added; all others use aMonster.
        /// </summary>
        public virtual string ScoreLogDescription()
        {
            return NamedMobInfo == null ? aMonster() : String.Format("{0} (named)", Info.Name);
        }
        #endregion

        /// <summary>
        /// Pairs a command with the square it targets; the target may be a Nil square, and
        /// ActivateCurrentMoveAsync checks validity only for commands that need a target.
        /// </summary>
        private sealed class Move
        {
            public Command Command;
            public Square Target;
            public Move(Command command, Square target)
            {
                this.Command = command;
                this.Target = target;
            }
        }

        /// <summary>
        /// Sets only identity, type and level. Everything else is built by Init for a new monster,
        /// or comes from deserialization plus PostSerializeFixup for a loaded one.
        /// </summary>
        protected Monster(MonsterInfo info, MonsterId id, Level level)
        {
            this.Id = id;
            this.Info = info;
            this.Level = level;
        }
        /// <summary>
        /// Builds the components in dependency order, with Items first and Buffs before the
        /// GenAsleep sleep activation, and calls GenerateInventory last so that a subclass can fill
        /// Items and Equipment once they exist.
        /// </summary>
        public virtual void Init()
        {
            this.Items = new ItemCollection(fCheckItemsHaveNullPos: true, level: this.Level);
            // Goes through the notifying setter, so ExperienceLevelChanged fires here with (0,
            // -1).
            this.ExperienceLevel = -1;
            this.ExperiencePoints = 0;
            this.Health = new Health(this);
            this.Power = new Power(this);
            this.Attributes = new Attributes(this);
            this.Buffs = new Dungeon.Buffs.Buffs(this);
            this.Resistances = new Resistances(this);
            if (this.Info.Flags.HasFlag(MonsterFlags.GenAsleep))
                this.Buffs.Sleep.Activate(-1);
            this.Spells = new Spells(this);
            this.MagicResistance = this.Info.MagicResistance;
            this.ArmorClass = 0;
            this.IsAlive = true;
            
            // Assigning through the setter also clears any pending serialized equipment ids.
            this.Equipment = new List<Equipment>();

            HallucinateTile = Util.RandomMonsterTile();

            GenerateInventory();
        }

        public event Action<Level> LevelChanged;
        /// <summary>
        /// Moves the monster's bookkeeping to a new level: it updates Level, rebinds carried items,
        /// takes the square's coordinate, claims the square and raises LevelChanged. It does not
        /// clear the monster from a square on the previous level.
        /// </summary>
        public virtual void OnLevelChanged(Level level, Square sq)
        {
            Level = level;
            if (this.Items != null)
                this.Items.ChangeLevel(level);
            Coord = sq.Coord;
            sq.Monster = this;
            if (LevelChanged != null)
                LevelChanged(level);
        }



        /// <summary>
        /// Must run once after deserialization and before other use. Level is restored first
        /// because item and equipment lookups resolve through it, and then each component receives
        /// its back-reference to this monster.
        /// </summary>
        public virtual void PostSerializeFixup(Level level)
        {
            this.Level = level;

            this.Attributes.PostSerializeFixUp(this);
            if (Resistances == null)
            {
                // A save without a Resistances entry gets a fresh default set, so the fixup below
                // always has an object.
                this.Resistances = new Resistances(this);
            }
            Resistances.PostSerializeFixUp(this);
            Spells.PostSerializeFixUp(this);
            Buffs.PostSerializeFixUp(this);
            Health.PostSerializeFixUp(this);
            Power.PostSerializeFixUp(this);
            Items.PostSerializeFixup(level);

            if (Nutrition != null)
                Nutrition.PostSerializeFixUp(this);

            foreach (Attachment attachment in MonsterAttachments)
                attachment.PostSerializeFixup(this, null);
        }

        /// <summary>
        /// Subclasses are expected to override this. The base version trips an assertion and grants
        /// 1.
        /// </summary>
        public virtual int HealthGainForLevel(int level)
        {
            Util.Assert(false, "Whatever monster this is, needs to override its hp gain for lvl");
            return 1;
        }
        /// <summary>
        /// Same contract as HealthGainForLevel: override it, or get an assertion and a gain of 1.
        /// </summary>
        public virtual int PowerGainForLevel()
        {
            Util.Assert(false, "Whatever monster this is, needs to override its power gain for lvl");
            return 1;
        }
        
        
        

        public virtual int HitBonusForShotWeapons()
        {
            return 0;
        }

        public virtual int MultishotBonus(Item thrownItem)
        {
            return 0;
        }

        public virtual int TurnsTillPowerRegenMultiplier
        {
            get
            {
                return 4;
            }
        }

        /// <summary>
        /// Each condition rolls its own 40% chance. With both confusion and stun active, the chance
        /// of moving randomly is 1 - 0.6*0.6 = 64%.
        /// </summary>
        public bool ShouldMoveRandomly()
        {
            if (IsConfused && Util.PercentChance(40))
                return true;
            if (IsStunned && Util.PercentChance(40))
                return true;
            return false;
        }

        /// <summary>
        /// Without Premium, any level above 5 is over the cap; in all cases, any level above 14 is.
        /// So 5 and 14 are the highest reachable levels.
        /// </summary>
        bool IsAboveMaxPlayerLevel(int level)
        {
            if (!GlobalSettings.Premium && level > 5)
                return true;
            if (level > 14)
                return true;
            return false;
        }

        public event Action GainedLevel;
        /// <summary>
        /// Raises ExperienceLevel by one, unless the player would pass the cap. In that case the
        /// player gets the cap message, and ExperiencePoints is reset to the chart value that
        /// starts the current level, so points do not pile up beyond the cap.
        /// </summary>
        void GainLevel()
        {
            if (IsPlayer && IsAboveMaxPlayerLevel(this.ExperienceLevel + 1))
            {
                if (!GlobalSettings.Premium)
                {
                    // The yes/no prompt runs asynchronously; on a yes, the purchase is handed back
                    // to the platform through BeginInvoke instead of being called from the
                    // continuation's task.
                    Platform.Platform.Instance.ShowYesNoMessageAsync("You have reached the max player level for the trial version of the game. Either download the ad supported free version, or purchase the full version of the game.  Do you wish to purchase the game now?")
                        .ContinueWith(task =>
                        {
                            if (task.Result)
                                Platform.Platform.Instance.BeginInvoke(new Action(() => Platform.Platform.Instance.TryPurchaseGame())); //Go out of task
                        });
                }
                Util.ShowMessage("You've hit the current max experience level.");
                this.ExperiencePoints = Constants.ExperienceChart[this.ExperienceLevel - 1];
            }
            else
            {
                // The increment goes through the private setter, so ExperienceLevelChanged and the
                // property notifications fire before GainedLevel.
                this.ExperienceLevel += 1;
                if (this.GainedLevel != null)
                    this.GainedLevel();
                if (IsPlayer)
                    NotifyPropertyChanged("ExperiencePercentage");


                // A monster that is not on the map, for example one still being set up, levels
                // silently.
                if (!this.Coord.IsNil())
                {
                    if (IsPlayer)
                        Util.ShowMessage("Ding! - Welcome to experience level {0}", ExperienceLevel);
                    else if (this.Level.World.Player.CanSee(Coord) && this.CanBeSeenBy(this.Level.World.Player))
                        Util.ShowMessage("{0} appears more experienced.", this.Description);
                }
                if (this.Level != null && !this.Coord.IsNil())
                {

                    Platform.Platform.PlaySound(ESound.LevelUp, Coord, this.Level.World.Player);
                    this.Level.LevelUp(this.Coord);
                }
            }
        }
        /// <summary>
        /// Raises one level at a time, so every intermediate level fires its events and messages.
        /// For the player it stops once the next level would pass the cap, because GainLevel would
        /// then no longer increase the level and the loop would never end.
        /// </summary>
        public void SetExperinceLevel(int expLevel)
        {
            Util.Assert(ExperienceLevel <= expLevel);
            while (ExperienceLevel < expLevel)
            {
                GainLevel();
                if (IsPlayer && IsAboveMaxPlayerLevel(ExperienceLevel + 1))
                    return;
            }
        }

        /// <summary>
        /// Equip refuses a second item in an occupied slot, so the first match is the only one.
        /// </summary>
        public Equipment GetEquipmentForSlot(EquipmentSlot slot)
        {
            foreach (Equipment equipment in this.Equipment)
            {
                if (equipment.Slot == slot)
                    return equipment;
            }
            return null;
        }

        public Dungeon.Items.Armor.Armor Cloak
        {
            get { return (Dungeon.Items.Armor.Armor)GetEquipmentForSlot(EquipmentSlot.Cloak); }
        }

		public event Action<Equipment> Equipped;
		/// <summary>
		/// The item must already be carried. An occupied slot makes this a no-op, so the caller has
		/// to TakeOff the old piece first.
		/// </summary>
		public void Equip(Equipment equipment)
		{
			Util.Assert(this.Items.Contains(equipment));
			foreach (Equipment equip in this.Equipment)
			{
				//Taking something off the slot may be better
				if (equip.Slot == equipment.Slot)
				{
					if (IsPlayer)
						Util.ShowMessage("You are already wearing something");
					return;
				}
            }
            // A shield needs both hands free of a two-handed weapon, so the weapon is unwielded
            // without force. If a curse keeps it in hand, the shield is refused.
            if (equipment.Slot == EquipmentSlot.Shield && this.MainWeapon != null && this.MainWeapon is Dungeon.Items.Equipment.Weapons.Weapon)
            {
                Dungeon.Items.Equipment.Weapons.Weapon weapon = (Dungeon.Items.Equipment.Weapons.Weapon)this.MainWeapon;
                if ((weapon.WeaponInfo.WeaponFlags & WeaponFlags.TwoHanded) == WeaponFlags.TwoHanded)
                {
                    Wield(null, force: false);
                    if (this.MainWeapon != null)
                    {
                        if(IsPlayer)
                            Util.ShowMessage("You cannot equip a shield while using a two-handed weapon");
                        return;
                    }
                    else
                    {
                        if(IsPlayer)
                            Util.ShowMessage("You are now bare-handed.");
                    }
                }
            }

            // The name is compared before and after OnEquip, and the player sees "You equip" only
            // when equipping changed the item's full name.
            string oldname = equipment.FullItemName;
			equipment.OnEquip(this);
			this.Equipment.Add(equipment);
			if (Equipped != null)
				Equipped(equipment);
			string newname = equipment.FullItemName;
			if (IsPlayer && oldname.Equals(newname) == false)
				Util.ShowMessage("You equip {0}", newname);
		}
        

        /// <summary>
        /// Passing null unwields. The method returns false only when a cursed current weapon blocks
        /// the change without force; in that case the curse is also revealed to the player.
        /// </summary>
        public bool Wield(Item item, bool force) //If it's not cursed
        {
            if (item != null)
                Util.Assert(Items.FlatList.Contains(item));
            if (this.MainWeapon != null && this.MainWeapon.BUC == BUC.Cursed && force == false)
            {
                Util.ShowMessage(String.Format("Unable to unwield your {0}, it is cursed.", MainWeapon.FullItemName));
                MainWeapon.IdentifyBUC();
                return false;
            }
            
            // The old weapon gets OnUnwield before MainWeapon changes, and the new one gets
            // OnWield after, so each hook sees the state it expects.
            if (MainWeapon != null)
                MainWeapon.OnUnwield(this);
            string oldName = item == null ? null : item.FullItemName;
            MainWeapon = item;
            if (MainWeapon != null)
                item.OnWield(this);

            if (IsPlayer && item != null)
            {
                string newName = item.FullItemName;
                if (oldName.Equals(newName) == false)
                    Util.ShowMessage("You wield " + newName);
            }
            return true;
        }

        public event Action<Equipment> TookOff;
		/// <summary>
		/// A cursed piece stays on unless force is set, and the method returns nothing, so callers
		/// must check Equipment to see whether it came off.
		/// </summary>
		public void TakeOff(Equipment equipment, bool force)
		{
			Util.Assert(this.Equipment.Contains(equipment));
			if (equipment.BUC == BUC.Cursed && force == false)
			{
				Util.ShowMessage(String.Format("Unable to remove your {0}, it is cursed.", equipment.FullItemName));
				equipment.IdentifyBUC();
				return;
			}
			equipment.OnTakeOff(this);
			this.Equipment.Remove(equipment);
			if (TookOff != null)
				TookOff(equipment);
		}

		/// <summary>
		/// Hook for subclasses to fill their starting inventory; Init calls it last.
		/// </summary>
		protected virtual void GenerateInventory()
		{
		}
        

        /// <summary>
        /// Places a newly built monster. The coordinate is set first because OnGenerated places
        /// group members around it. The method throws if the square already holds a monster or is
        /// Nil.
        /// </summary>
        public void Create(Coord coord, Level level, MonsterGenerationType type)
        {
            this.Coord = coord;
            var sq = level.GetExistingSquare(coord);
            if (sq.Monster != null)
                throw new Exception("Trying to create a monster on top of another monster!");
            if (sq.IsNil)
                throw new Exception("Trying to create a monster on a Nil square!");
            Util.Assert(sq.Monster == null);
            sq.Monster = this;
            OnGenerated(level, type);

            // Registers the monster with the level's state, then binds it to the level and square
            // and fires square-entry effects, and finally decides visibility.
            level.State.AddEntity(this);
            OnLevelChanged(level, sq);
            OnMovedToSquare();
            this.IsVisibleToPlayer = this.Level.World.Player != null && this.Level.World.Player.CanSee(coord) && this.CanBeSeenBy(this.Level.World.Player);
        }

        /// <summary>
        /// For items that are not on the monster's square, or already taken off it. The coordinate
        /// is cleared before AddItem because the collection is created to check that carried items
        /// have a Nil position.
        /// </summary>
        public void PickupNoRemoveFromSquare(Item item)
        {
            OnBeforePickup(item);
            item.Coord = Coord.Nil;
            this.Items.AddItem(item);
            OnAfterPickup(item);
        }

        /// <summary>
        /// Takes the item off the monster's current square, then adds it as
        /// PickupNoRemoveFromSquare does.
        /// </summary>
        public void Pickup(Item item)
        {
            this.Square.RemoveItem(item);
            PickupNoRemoveFromSquare(item);
        }

        /// <summary>
        /// Branches are checked in order and the first match wins: gold, potion, armor (metal set
        /// or light sound), any other metallic item, cloth or paper by weight (10 or less is
        /// light), mithril or wood, then a generic sound.
        /// </summary>
        public void PlayInventorySound(Item item)
        {
            if (item is Dungeon.Items.Gold)
                Dungeon.Platform.Platform.PlayRandomSound(ESoundSet.Coins, Coord, this.Level.World.Player);
            else if (item is Dungeon.Items.Potions.Potion)
                Dungeon.Platform.Platform.PlayRandomSound(ESoundSet.Potions, Coord, this.Level.World.Player);
            else if (item is Dungeon.Items.Armor.Armor)
            {
                if (item.Material.IsMetallic())
                {
                    Dungeon.Platform.Platform.PlayRandomSound(ESoundSet.MetalArmor, Coord, this.Level.World.Player);
                }
                else
                {
                    Dungeon.Platform.Platform.PlaySound(ESound.ArmorLight, Coord, this.Level.World.Player);
                }
            }
            else if (item.Material.IsMetallic())
                Dungeon.Platform.Platform.PlayRandomSound(ESoundSet.MetalInventory, Coord, this.Level.World.Player);
            else if (item.Material == Material.Cloth || item.Material == Material.Paper)
            {
                if (item.Weight <= 10)
                    Dungeon.Platform.Platform.PlaySound(ESound.ClothLight, Coord, this.Level.World.Player);
                else
                    Dungeon.Platform.Platform.PlaySound(ESound.ClothHeavy, Coord, this.Level.World.Player);
            }
            else if (item.Material == Material.Mithril || item.Material == Material.Wood)
                Dungeon.Platform.Platform.PlaySound(ESound.Wood, Coord, this.Level.World.Player);
            else
                Dungeon.Platform.Platform.PlaySound(ESound.InventoryOther, Coord, this.Level.World.Player);
        }

        /// <summary>
        /// Runs before the item leaves the square's coordinate, and fires the level's pick-up event
        /// at the monster's square.
        /// </summary>
        protected virtual void OnBeforePickup(Item item)
        {
            PlayInventorySound(item);
            this.Level.TriggerPickUpItemEvent(this.Square.Coord, item);
        }

        protected virtual void OnAfterPickup(Item item)
        {
        }

        /// <summary>
        /// A melee attacker is hit back by the defender's passive attacks. A sleeping non-player
        /// always wakes; a sleeping player wakes with a 20% chance. The non-short-circuit | rolls
        /// that chance in either case.
        /// </summary>
        public virtual void OnAttackedBy(Monster monster, bool fMelee)
        {
            if (fMelee)
                this.Info.PassiveAttacks.Attack(this, monster);
            if (IsSleeping && (IsPlayer == false | Util.PercentChance(20)))
                Buffs.Sleep.Cure();
        }

        public virtual bool OnBeforeAttackedBy(Monster monster, IEnumerable<Attack> hitAttacks)
        {
            return true;
        }

        public event Action<Monster> BeforeAttack;
        public void OnBeforeAttack(Monster target)
        {
            if (BeforeAttack != null)
                BeforeAttack(target);
        }
        /// <summary>
        /// Damage types that map to no resistance are never resisted here.
        /// </summary>
        bool CheckResistanceWithEffect(Damage dmg)
        {
            var res = Damage.ResistanceFromDamageType(dmg.DamageType);
            if (res == Resistances.ERes.None)
                return false;

            return IsResistantCheckWithEffect(res);
        }

        /// <summary>
        /// An active resistance buff always succeeds and shows the immune effect; otherwise a
        /// resistance roll decides and shows the resist effect. Both effects appear at the
        /// monster's coordinate.
        /// </summary>
        public bool IsResistantCheckWithEffect(Resistances.ERes resistance)
        {
            if (Buffs.IsResistanceBuffActive(resistance))
            {
                Level.TriggerImmune(Coord);
                return true;
            }
            if (Resistances.ResistanceRoll(resistance))
            {
                Level.Resist(Coord, resistance);
                return true;
            }
            return false;
        }

        /// <summary>
        /// only call once when a spell is cast, it has a sliding scale relative to player xp
        /// </summary>
        /// <returns></returns>
        public bool CheckMagicResistance(MagicResLevel level)
        {
            // Resists when a roll in 0..(99 + level.value - ExperienceLevel) falls below
            // MagicResistance. For example, with MagicResistance 30, level.value 20 and experience
            // level 10, the roll is Next(110) and resists 30 times in 110 (about 27%). Random.Next
            // throws if its bound is negative.
            return Util.Random.Next(100 + level.value - ExperienceLevel) < MagicResistance;
        }

        /// <summary>
        /// The steps run in order: the amount is computed (reduced by armor class when applicable),
        /// a gaze against a blind target, a resisted damage type, or magic damage against a
        /// magic-immune target ends the call with no damage and no OnTookDamage. Otherwise type
        /// side effects, skill practice and log lines follow, then optional silver damage, then the
        /// main damage.
        /// </summary>
        public virtual void TakeDamage(Damage dmg)
        {
            int damageTaken = dmg.GetDamageAmount(this);

            if (Util.IsDamageReducedByAC(dmg))
                damageTaken = Damage.GetReducedDamageFromArmorClass(damageTaken, this.ArmorClass);

            if (dmg.AttackType == AttackType.Gaze && IsBlind)
                return;

            if (CheckResistanceWithEffect(dmg))
                return;

            if (IsMagicImmune)
            {
                if (dmg.AttackType == AttackType.MagicSpell || dmg.DamageType == DamageType.Magic)
                {
                    this.Level.TriggerImmune(this.Coord);
                    return;
                }
            }

            switch (dmg.DamageType)
            {
                case DamageType.Paralysis:
                    {
                        Util.Assert(dmg.MonsterSource != null);
                        if (dmg.MonsterSource != null)
                        {
                            // Paralysis takes effect only 30% of the time and lasts Util.D3()
                            // turns.
                            if (Util.PercentChance(30))
                                Buffs.Paralysis.Activate(Util.D3());
                        }
                        break;
                    }
                case DamageType.Stunning:
                    {
                        Util.Assert(dmg.MonsterSource != null);
                        if (dmg.MonsterSource != null)
                        {
                            // Stun length grows with the attacker's experience level, taken from
                            // Util.XDX(level + 1, 4).
                            int time = Util.XDX(dmg.MonsterSource.ExperienceLevel + 1, 4);

                            Buffs.Stunned.Activate(time);
                        }
                        break;
                    }
                case DamageType.Poison_Strength:
                case DamageType.Poison_Constitution:
                case DamageType.Poison_Attribute:
                    if (IsResistantCheckWithEffect(Resistances.ERes.Poison) == false)
                    {
                        if (dmg.AttackType == AttackType.Melee)
                        {
                            // Two independent rolls must both pass, so an unresisted melee poison
                            // hit drains an attribute about 0.13*0.17 ≈ 2.2% of the time.
                            if (Util.PercentChance(13) && Util.PercentChance(17))
                            {
                                if (dmg.DamageType == DamageType.Poison_Constitution)
                                    this.Attributes.Constitution.DecreaseIntrinsic(true);
                                else if (dmg.DamageType == DamageType.Poison_Strength)
                                    this.Attributes.Strength.DecreaseIntrinsic(true);
                                else
                                    this.Attributes.RandomAttribute().DecreaseIntrinsic(true);
                            }
                        }
                    }
                    break;
            }

            if (damageTaken > 0)
            {
                // Only the player's hits with a Weapon that deal more than zero damage practise
                // that weapon's skill.
                if (dmg.ItemWeapon != null && dmg.MonsterSource != null && dmg.MonsterSource.IsPlayer)
                {
                    var weapon = dmg.ItemWeapon as Dungeon.Items.Equipment.Weapons.Weapon;
                    if(weapon != null)
                        ((Player)dmg.MonsterSource).Skills.Excersise(weapon.Skill, 1);
                }
            }

            // A custom death description replaces the attacker's name in the log. Non-player
            // victims are logged only when the player caused the damage or can see the victim.
            if (dmg.CustomDeathDesc)
            {
                if (this.IsPlayer)
                    Util.GameLogMessage("You take {0} damage from {1}.", damageTaken, dmg.DeathDesc);
                else if ((dmg.MonsterSource != null && dmg.MonsterSource.IsPlayer || this.Level.World.Player.CanSee(Coord)))
                    Util.GameLogMessage("{0} takes {1} damage from {2}.", this.Description, damageTaken, dmg.DeathDesc);
            }
            else if (dmg.MonsterSource != null)
            {
                if (this.IsPlayer)
                {
                    Util.GameLogMessage("{0} deals {1} damage to you{2}.",
                        dmg.MonsterSource.Description,
                        damageTaken,
                        dmg.ItemWeapon == null ? "" : " with " + dmg.ItemWeapon.FullItemName);
                }
                else if ((dmg.MonsterSource != null && dmg.MonsterSource.IsPlayer || this.Level.World.Player.CanSee(Coord)))
                {
                    Util.GameLogMessage(dmg.MonsterSource.IsPlayer ? "You deal {1} damage to {0}{2}." : "{3} deals {1} damage to {0}{2}.",
                        this.Description,
                        damageTaken,
                        dmg.ItemWeapon == null ? "" : " with " + dmg.ItemWeapon.FullItemName,
                        dmg.MonsterSource.Description);

                }
            }

            // Silver against undead adds a separate Util.D20() hit, applied to Health before the
            // main damage.
            if (dmg.ItemWeapon != null && dmg.ItemWeapon.Material == Material.Silver && this.IsUndead)
            {
				int extraDamage = Util.D20();
                Util.Assert(!IsPlayer);
                if ((dmg.MonsterSource != null && dmg.MonsterSource.IsPlayer || this.Level.World.Player.CanSee(Coord)))
                    Util.GameLogMessage("{0} writhes in pain as {2} deals an extra {1} damage.", this.Description, extraDamage, dmg.ItemWeapon.FullItemName);
 
                this.Health.TakeDamage(extraDamage, dmg.CustomDeathDesc ? dmg.DeathDesc : null, dmg.MonsterSource);
            }

            // Health receives the custom death description, or null, which lets it fall back to
            // the source monster.
            this.Health.TakeDamage(damageTaken, dmg.CustomDeathDesc ? dmg.DeathDesc : null, dmg.MonsterSource);
            OnTookDamage(dmg.MonsterSource);
        }

		/// <summary>
		/// Static handlers with the EatingEventArgs event signature. Each sets the taste text, adds
		/// effect messages and applies its effect to args.Monster.
		/// </summary>
		public static class FoodEffects
		{
			/// <summary>
			/// A poison resistance check turns the bite into messages only. Otherwise the eater
			/// takes 1–15 damage and loses strength once for each point of the 1–4 roll.
			/// </summary>
			public static void Poisonous(object sender, EatingEventArgs args)
			{
				args.Taste = "terrible";
				if (args.Monster.IsResistantCheckWithEffect(Resistances.ERes.Poison))
				{
					args.AddEffect("Ecch - that must have been poisonous!");
					args.AddEffect("The poison doesn't seem to affect you.");
                    
				}
				else
				{
					int damage = Util.RandomBetween(1, 15);
					int strdec = Util.RandomBetween(1, 4);
					args.AddEffect(String.Format("Ecch - that must have been poisonous! ({0} damage, -{1} strength)", damage, strdec));
					args.Monster.Health.TakeDamage(damage, String.Format("poisonous {0}", args.Comestible.ItemName), null);
					for (; strdec > 0; strdec--)
						args.Monster.Attributes.Strength.DecreaseIntrinsic(false);
				}
			}
			public static void DeadlyPoisonous(object sender, EatingEventArgs args)
			{
				args.Taste = "as if it has been sitting around rotting for WAY too long";
				args.AddEffect(String.Format("Ulch - that {0} was tainted!", args.Comestible.ItemName));
				// An existing food poisoning is left alone, so a second tainted meal does not
				// restart its 10 + Util.D9() timer.
				if (args.Monster.HasFoodPoison == false)
				{
					args.Monster.Buffs.FoodPoision.Activate(10 + Util.D9());
					Util.ShowMessage("You feel deathly sick.");
				}
			}
			public static void BurningAcidic(object sender, EatingEventArgs args)
			{
				args.Taste = "of burning";
				int damage = Util.D8();
				Damage curdamage = new Damage(damage, DamageType.Unblockable, AttackType.Unblockable, null, null, args.Comestible.ItemName, MagicResLevel.ForWeapon());
				// Acid resistance cancels the burn entirely. Otherwise Util.D8() unblockable
				// damage goes through TakeDamage.
				if (args.Monster.IsResistantCheckWithEffect(Resistances.ERes.Acid) == false)
				{
					args.AddEffect(String.Format("Your stomach burns! [{0} damage]", damage));
					args.Monster.TakeDamage(curdamage);
				}
			}
			public static void Rotten(object sender, EatingEventArgs args)
			{
				args.Taste = "as if it has been sitting around rotting for too long";
				args.AddEffect("You feel sick!");
				// Unlike the acidic case, no resistance is checked here before the Util.D8()
				// unblockable damage.
				args.Monster.TakeDamage(new Damage(Util.D8(), DamageType.Unblockable, AttackType.Unblockable, null, null, String.Format("rotten {0}", args.Comestible.ItemName), MagicResLevel.Unblockable));
			}
			/// <summary>
			/// The percentage is tripled into the chance, and a success always adds 20. For
			/// example, percentage 10 gives a 30% chance of +20.
			/// </summary>
			public static EventHandler<EatingEventArgs> PercentChanceGainResistance(Resistances.ERes resistance, int percentage)
			{
				return (sender, args) =>
				{
					if (Util.PercentChance(percentage * 3))
						args.Monster.Resistances.Increase(resistance, 20, true);
				};
			}
            /// <summary>
            /// Same as the other overload, but the chance and the amount gained are both given
            /// directly.
            /// </summary>
            public static EventHandler<EatingEventArgs> PercentChanceGainResistance(Resistances.ERes resistance, int chance, int percentageGained)
            {
                return (sender, args) =>
                {
                    if (Util.PercentChance(chance))
                        args.Monster.Resistances.Increase(resistance, percentageGained, true);
                };
            }
			public static void GainTelepathy(object sender, EatingEventArgs args)
			{
				// Only a player who lacks the intrinsic sees a message, though AddIntrinsic runs
				// for every eater.
				if (args.Monster.IsPlayer && args.Monster.HasIntrinsicTelepathy == false)
				{
					if (args.Monster.IsHallucinating)
						Util.ShowMessage("You feel in touch with the cosmos. [Gain telepathy while blind]");
					else
						Util.ShowMessage("You feel a strange mental acuity. [Gain telepathy while blind]");
				}
				args.Monster.Buffs.IntrinsicTelepathy.AddIntrinsic();
			}
			public static void GainStrength(object sender, EatingEventArgs args)
			{
				args.Monster.Attributes.Strength.IncreaseIntrinsic(true);
			}
			public static void GainEnergy(object sender, EatingEventArgs args)
			{
				// Gains 1–3 energy. If that would pass the maximum, the maximum is raised by 1
				// first; for example, current 9 with max 10 and a gain of 3 makes the max 11
				// before GainEnergy(3).
				int maxinc = Util.RandomBetween(1, 3);
				//Could overflow, so do some hacky stuff
				if (args.Monster.Power.Current + maxinc > args.Monster.Power.Max)
					args.Monster.Power.IncreaseMax(1);

				args.Monster.Power.GainEnergy(maxinc);
				if (args.Monster.IsPlayer)
					Util.ShowMessage("You feel a mild buzz. [+{0} mana]", maxinc);
			}
		}

        public bool IsUndead
        {
            get { return this.Info.Flags.HasFlag(MonsterFlags.Undead); }
        }
        public bool FollowsUpStairs
        {
            get { return this.Info.Flags.HasFlag(MonsterFlags.FollowStairs); }
        }
        public bool Wanders
        {
            get { return this.Info.Flags.HasFlag(MonsterFlags.Wanders); }
        }
        public bool IsOrc
        {
            get { return this.Info.Flags.HasFlag(MonsterFlags.Orc); }
        }
        /// <summary>
        /// Only elven boots in the boots slot count; any other boots, or none, give false.
        /// </summary>
        public bool IsStealthy
        {
            get
            {
                Equipment boots = GetEquipmentForSlot(EquipmentSlot.Boots);
                if (boots == null)
                    return false;
                return boots.Info == Constants.Items.Armor.Boots.ElvenBoots;
            }
        }

        /// <summary>
        /// Hook that runs after TakeDamage has applied damage; it is skipped when the hit was
        /// resisted or ignored.
        /// </summary>
        protected virtual void OnTookDamage(Monster source)
        {
        }

        public virtual bool CanRegenHealth
        {
            get { return true; }
        }

        public void GainHealth(int heal)
        {
            this.Health.GainHealth(heal);
        }

        public event Action TurnDone;
        /// <summary>
        /// Zero does nothing. Otherwise points are added and the chart is scanned until an entry is
        /// at least the new total; each entry exceeded ensures one more level. For example, with
        /// chart 20, 40, 80 and 45 points, levels 1 and 2 are ensured. Levels never go down.
        /// </summary>
        public void AddExperience(int exp)
        {
            if (exp == 0)
                return;
            this.ExperiencePoints += exp;
            for (int i = 0; i < Constants.ExperienceChart.Length; ++i)
            {
                if (this.ExperiencePoints <= Constants.ExperienceChart[i])
                    break;
                EnsureLevel(i + 1);
            }
            NotifyPropertyChanged("ExperiencePercentage");
        }
        /// <summary>
        /// Only raises; a level at or above the target is left as it is.
        /// </summary>
        void EnsureLevel(int level)
        {
            if (ExperienceLevel < level)
            {
                SetExperinceLevel(level);
            }
        }

        /// <summary>
        /// The item is unwielded first without force. If a curse keeps it wielded, the method
        /// returns after clearing IsChecked, because RemoveItem asserts that the wielded item is
        /// not removed.
        /// </summary>
        public virtual void DropItem(Item item)
        {
            Util.Assert(Items.FlatList.Contains(item));
            if (item.IsWielded)
                Wield(null, force: false);
            
            //HMM doesn't work with stacks
            item.IsChecked = false;

            if (item.IsWielded)
                return;
            Item itemStart = item;

            // A square feature may replace the dropped item, so the square receives the returned
            // item while the original itemStart is what leaves the inventory.
            if (this.Square.Feature != null)
                item = this.Square.Feature.ItemDropped(item, this);
            if (this.IsPlayer || this.Level.World.Player.CanSee(Coord))
                Util.GameLogMessage("{0} {1}", Strings.YouVerb(this, "drop"), item.FullItemName);
            this.Square.AddItem(item);
            PlayInventorySound(item);
            RemoveItem(itemStart);
        }

        /// <summary>
        /// Clears the quiver when it points at this item, so QuiveredWeapon does not keep a
        /// reference to something no longer carried.
        /// </summary>
        public virtual void RemoveItem(Item item)
        {
            Util.Assert(this.MainWeapon != item, "Trying to remove wielded item!");
            if (QuiveredWeapon == item)
                QuiveredWeapon = null;
            Items.RemoveItem(item);
        }

        /// <summary>
        /// The quiver is cleared only for a single item; for a larger stack it is left as it is.
        /// </summary>
        public virtual Item DetachItem(Item item)
        {
            if (item.Count == 1)
                if (this.QuiveredWeapon == item)
                    this.QuiveredWeapon = null;
            return this.Items.DetachItem(item);
        }

        /// <summary>
        /// A second call on a dead monster is ignored, so death effects and experience are awarded
        /// once.
        /// </summary>
        public void Kill(string cause, Monster killedBy = null) //null if suicide/cause
        {
            if (IsAlive == false)
                return;
            DieInternal(cause, killedBy);
        }

        /// <summary>
        /// When cause is null, killedBy must be non-null, since its IsPlayer is read directly. The
        /// monster is marked dead and removed from its square, and the killer is credited before
        /// Died fires.
        /// </summary>
        protected virtual void DieInternal(string cause, Monster killedBy)
        {
            Util.Assert(IsAlive == true);
            if (cause == null && killedBy.IsPlayer)
                Util.GameLogMessage("You killed {0}.", IsPlayer ? "yourself" : Damage.MonsterKilledByDescription(this));
            else
                Util.GameLogMessage("{0} killed by {1}", IsPlayer ? "You were" : Damage.MonsterKilledByDescription(this), cause != null ? cause : Damage.MonsterKilledByDescription(killedBy));

            Util.Assert(IsAlive == true);

            IsAlive = false;

            Square.Monster = null;
            IsVisibleToPlayer = false;
            if (killedBy != null)
                killedBy.OnKilledMonster(this);

            // Non-player corpses shed weapon and equipment with force, so curses cannot keep items
            // attached.
            if (IsPlayer == false) //IsPlayer true only when quit/saved.
            {
                if (this.MainWeapon != null)
                    this.Wield(null, force: true);
                while (this.Equipment.Count > 0)
                    this.TakeOff(this.Equipment[0], force: true);
            }

            Platform.Platform.PlayRandomSound(ESoundSet.MonsterSplat, Coord, this.Level.World.Player);
            if (Died != null)
                Died(this);
        }

        public event Action<Monster> Died;

        /// <summary>
        /// Credits the victim's ExpFromKill from its Info through AddExperience.
        /// </summary>
        protected virtual void OnKilledMonster(Monster monster)
        {
            AddExperience(monster.ExperienceForKilling);
        }

        protected virtual async Task OnMoveAddedAsync()
        {
        }

        /// <summary>
        /// Clears ActiveCommand, queues the move and starts OnMoveAddedAsync without awaiting it;
        /// the task is handed to LogErrors.
        /// </summary>
        public void AddMove(Command command, Square target)
        {
            this.ActiveCommand = null;
            this.Moves.Enqueue(new Move(command, target));
            OnMoveAddedAsync().LogErrors();
        }

        /// <summary>
        /// Clears the queue only when the front move is a RestCommand, so other queued moves are
        /// kept.
        /// </summary>
        public void InteruptLongRest()
        {
            if (Moves.Count > 0 && Moves.Peek().Command is RestCommand)
            {
                InteruptAutoMove();
            }
        }

        public void InteruptAutoMove()
        {
            this.Moves.Clear();
        }

        public virtual bool InterruptPlayerMoveWhenSeen
        {
            get { return true; }
        }

        public bool HasQueuedMoves()
        {
            return Moves.Count != 0;
        }

        /// <summary>
        /// Queue.Peek throws InvalidOperationException when the queue is empty, so callers must
        /// check HasQueuedMoves first.
        /// </summary>
        public Command FirstMoveCommand { get { return this.Moves.Peek().Command; } }

        public bool IsIncapacitated
        {
            get { return IsSleeping || IsParalysed; }
        }

        public bool CanTeleport
        {
            get 
            { 
                return this.Info.Flags.HasFlag(MonsterFlags.CanTeleport) && !HasTeleportFatigue; 
            }
        }


        /// <summary>
        /// Subclass decision-making, used by ThinkAsync only when no move is queued.
        /// </summary>
        protected abstract Task<CommandCompletedArgs> MonsterThinkAsync();

        /// <summary>
        /// Free actions skip the move point charge, OnTurnDone and the TurnDone event, so the same
        /// monster's turn is not ended by them.
        /// </summary>
        void OnThinkComplete(bool movementCost)
        {
            if (movementCost)
            {
                SubtractMovePointsForMove();
                OnTurnDone();
                if (TurnDone != null)
                    TurnDone();
            }
        }

        protected virtual void OnTurnDone()
        {
            // Runs at the end of every turn that cost time.
            this.Items.CompressAndRemoveZeros(this);//Cleanup
        }

        /// <summary>
        /// A front move that allows incapacitation runs even while the monster sleeps or is
        /// paralysed. Otherwise an incapacitated monster loses its queue and spends the turn, since
        /// didMovementCost stays true.
        /// </summary>
        public override async Task ThinkAsync()
        {
            Util.Assert(IsActive, "Non-Active Monster Thinking");
            bool didMovementCost = true;
            bool ranCommandWhileIncapcitated = false;
            if (this.Moves.Count > 0)
                ranCommandWhileIncapcitated = this.Moves.Peek().Command.AllowWhileIncapacited;

            if (!ranCommandWhileIncapcitated && IsIncapacitated)
            {
                this.InteruptAutoMove();
                if (this.IsPlayer)
                    await Task.Factory.StartNew(new Action(() =>
                    {
                        // The event is never signalled, so WaitOne simply blocks a worker thread
                        // for 200 ms while the awaiting turn lets the UI redraw.
                        new AutoResetEvent(false).WaitOne(200);
                    })); //Make asynchronous so UI updates
            }
            else
            {
                if (Moves.Count > 0)
                {
                    CommandCompletedArgs result = await this.ActivateCurrentMoveAsync();
                    didMovementCost = result.NoMovementCost == false;
                }
                else
                {
                    var result = await this.MonsterThinkAsync();
                    didMovementCost = result.NoMovementCost == false;
                }
            }
            // Any command allowed while incapacitated has to be free, or this assertion fails.
            Util.Assert(!ranCommandWhileIncapcitated || !didMovementCost, "If command while incapacitated, no movement cost");
            OnThinkComplete(didMovementCost);
        }

        protected async Task<CommandCompletedArgs> ActivateCurrentMoveAsync()
        {
            //Keeping the command on the queue until it completed allows us to interupt multi-turn moves
            //pretending the monster hasn't actually started the move yet
            Move move = this.Moves.Peek();
            //Target may be Nil here
            if ((this.IsAlive == false && move.Command.IsAvailiableWhileDead == false) ||
                //Some commands are still possible while paralyzed, like looking through your inventory.
                (this.IsIncapacitated == true && move.Command.AllowWhileIncapacited == false) ||
                (move.Command.NeedsTarget && move.Command.IsValidTarget(move.Target) == false))
            {
                // A move that cannot run clears the whole queue, not just the front move.
                this.InteruptAutoMove();
                return CommandCompletedArgs.Failed;
            }
            else
            {
                CommandCompletedArgs ret = await move.Command.ActivateAsync(move.Target);
                if (ret.CommandFailed || ret.CommandCanceled)
                    this.InteruptAutoMove();
                // A move still in progress stays at the front, so the next ThinkAsync runs it
                // again.
                if (ret.InProgress == false) //So we can ask the player about how things went
                {
                    if (Moves.Count > 0) //Queue might have been cleared.  
                        Moves.Dequeue();
                }
                return ret;
            }
        }

        /// <summary>
        /// Only adjacent steps are accepted; a wrong distance or a square that cannot be entered
        /// returns false without moving.
        /// </summary>
        public bool MoveOneSquare(Coord newCoord)
        {
            Util.Assert(CoordExtensions.DumbDistance(newCoord, this.Coord) == 1, "Trying to move more than one square in MoveOneSquare");
            if (CoordExtensions.DumbDistance(newCoord, this.Coord) != 1)
                return false;

            Square newSq = this.Level.GetExistingSquare(newCoord);

            if (newSq.CanMoveInto == false)
                return false;

            InternalMove(newSq);
            return true;
        }

        /// <summary>
        /// The old square is cleared before Coord changes, because the Square getter looks up the
        /// square from the current Coord. The target square must be empty.
        /// </summary>
        void InternalMove(Square newSq)
        {
            Util.Assert(this.Square.Monster == this);
            this.Square.Monster = null;
            Util.Assert(newSq.Monster == null);
            newSq.Monster = this;
            this.Coord = newSq.Coord;
            OnMovedToSquare();
        }

        /// <summary>
        /// Slow subtracts half the base speed (integer division) and takes precedence over fast,
        /// which adds 8; the result is never below 0. For example, base 12 gives 6 when slow and 20
        /// when fast, and base 5 gives 3 when slow.
        /// </summary>
        public override int MoveSpeed
        {
            get
            {
                int speedMod = 0;
                if (this.IsSlow)
                    speedMod -= Info.Speed / 2;
                else if (IsFast)
                    speedMod += 8;
                return Math.Max(0, Info.Speed + speedMod);
            }
        }

        public void TeleportToRandomSquareOnLevel()
        {
            TeleportToSquare(this.Level.RandomCanMoveIntoSquare());
        }
        /// <summary>
        /// A null square means no destination was found; the monster stays put with a shudder
        /// message. Otherwise the effect plays at both ends, the view recentres for the player, and
        /// InternalMove does the move.
        /// </summary>
        public void TeleportToSquare(Square sq)
        {
            if (sq == null)
            {
                if (IsPlayer == false)
                    Util.ShowMessage(String.Format("{0} shudders for a moment", Description));
                else
                    Util.ShowMessage("You shudder for a moment");
                return;
            }
            this.Level.Teleport(this.Coord, sq.Coord, this.IsPlayer);

            if (this.IsPlayer)
                this.Level.CenterOn(sq.Coord);

            InternalMove(sq);
        }

        public virtual void TargetedByTeleport(Monster causedBy)
        {
            
        }

        /// <summary>
        /// Starts at a random offset and tries each direction once in rotation; the first square
        /// that can be entered is taken. With n directions and an offset of 3, the order is 3, 4,
        /// …, n-1, 0, 1, 2.
        /// </summary>
        public bool MoveOneRandomSquare()
        {
            int rand = Util.Random.Next(Util.AllDirections.Length);
            for (int i = 0; i < Util.AllDirections.Length; ++i)
            {
                Direction dir = Util.AllDirections[(i + rand) % Util.AllDirections.Length];
                var sq = this.Level.GetExistingSquare(this.Coord.GetCoordInDir(dir));
                if (sq.CanMoveInto)
                    return MoveOneSquare(sq.Coord);
            }
            return false;
        }

        public delegate void MovedDelegate(Coord pos);
        public event MovedDelegate Moved;

        /// <summary>
        /// Subscribers hear about the move before any feature on the new square reacts; a Nil
        /// square gets no feature call.
        /// </summary>
        public virtual void OnMovedToSquare()
        {
            if (this.Moved != null)
                Moved(Coord);
            Square sq = this.Level.GetExistingSquare(this.Coord);
            
            if(sq.IsNil == false && sq.Feature != null)
                sq.Feature.MonsterEntered();
        }

        /// <summary>
        /// Plans a path with monsters taken into account, then again with all monsters ignored if
        /// that found nothing. A Nil result means no route. If the first step is occupied, it looks
        /// for an enterable neighbour at the same path distance to the target; if none exists, the
        /// blocked step is returned and MoveOneSquare will reject it.
        /// </summary>
        public Coord GetMovePositionTowards(Coord newPos)
        {
            var options = new AStarOptions(true, this, false, this.Level.Squares);
            Coord newMove = this.Level.GetPath(this.Coord, newPos, options);

            // The options are changed in place, so every distance computed below also ignores
            // monsters.
            options.IgnoreAllMonsters = true;
            if(newMove.IsNil())
                newMove = this.Level.GetPath(this.Coord, newPos, options);
            
            if (newMove.IsNil())//Occurs when moving through narrow paths
                return Coord.Nil;
            else if (this.Level.GetExistingSquare(newMove).CanMoveInto == false) //AStar returns the last unblocked square, and useful/undesirable for moving around other mobs
            {
                int dist = this.Level.GetDistanceBetween(newMove, newPos, options /* ignoreAllMonsters */);
                foreach (Direction dir in Util.AllDirections)
                {
                    Coord curpos = this.Coord.GetCoordInDir(dir);
                    if (this.Level.GetExistingSquare(curpos).CanMoveInto == true && 
                        this.Level.GetDistanceBetween(curpos, newPos, options /* ignoreAllMonsters */) == dist)
                    {
                        newMove = curpos; //any valid  square towards newPos works
                        break;
                    }
                }
            }
            return newMove;
        }

        public bool MoveTowards(Coord newPos)
        {
            Coord newMove = this.GetMovePositionTowards(newPos);

            if (newMove.IsNil())//Occurs when moving through narrow paths
                return false;
            return MoveOneSquare(newMove);
        }

        public virtual bool CanSee(Coord pos)
        {
            if (IsBlind)
                return false;
            return this.Square.IsInLineOfSightFrom(pos);
        }

        /// <summary>
        /// NoGroups stops group members from spawning groups of their own.
        /// </summary>
        public enum MonsterGenerationType
        {
            AllowGroups,
            NoGroups,
        }
        /// <summary>
        /// For Small groups, a named monster, or a player at level 5 or higher passing a 50% roll,
        /// adds 1–3 extras. For Large groups, a named monster or a level-5+ player passing a 66%
        /// roll adds 1–10, and otherwise 1–3.
        /// </summary>
        public virtual void OnGenerated(Level level, MonsterGenerationType type)
        {
            if (type == MonsterGenerationType.AllowGroups)
            {
                int groupAmt = 0;
                if (this.AppearsInGroups == Groups.Small)
                {
                    if (this.NamedMobInfo != null || (this.Level.World.Player.ExperienceLevel >= 5 && Util.PercentChance(50)))
                        groupAmt = Util.RandomBetween(1, 3);
                }
                else if (this.AppearsInGroups == Groups.Large)
                {
                    if (this.NamedMobInfo != null || (this.Level.World.Player.ExperienceLevel >= 5 && Util.PercentChance(66)))
                        groupAmt = Util.RandomBetween(1, 10);
                    else
                        groupAmt = Util.RandomBetween(1, 3);
                }
                for (int i = 0; i < groupAmt; ++i)
                {
                    var monster = CreateMonster(this.Info, level);
                    // Each extra gets five random adjacent tries that skip blocked and stair
                    // squares; if all five fail, that extra is never placed.
                    for (int tries = 0; tries < 5; ++tries)
                    {
                        var newPos = this.Coord.GetCoordInDir(Util.RandomDirection());
                        var sq = level.GetExistingSquare(newPos);
                        if (sq.CanMoveInto)
                            if (!(sq.Feature is Stairs))
                            {
                                monster.Create(newPos, level, MonsterGenerationType.NoGroups);
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// The base treats every monster as Skilled in every skill.
        /// </summary>
        public virtual Skill.ESkillLevel GetSkillLevel(Dungeon.Skills.ESkill Skill)
        {
            return Dungeon.Skill.ESkillLevel.Skilled;
        }
        /// <summary>
        /// These state checks all read Buffs, so they need Init or a load to have set it first.
        /// </summary>
        public bool IsBlind
        {
            get { return this.Buffs.IsActive(Dungeon.Buffs.Buffs.EBuff.Blind); }
        }
        public bool IsHallucinating
        {
            get { return this.Buffs.IsActive(Dungeon.Buffs.Buffs.EBuff.Hallucinating); }
        }
        public bool IsLevitating
        {
            get { return this.Buffs.IsActive(Dungeon.Buffs.Buffs.EBuff.Levitation); }
        }
        public bool HasTeleportFatigue
        {
            get { return this.Buffs.IsActive(Dungeon.Buffs.Buffs.EBuff.TeleportFatigue); }
        }
        public bool IsConfused
        {
            get { return this.Buffs.IsActive(Dungeon.Buffs.Buffs.EBuff.Confused); }
        }
        public bool IsStunned
        {
            get { return this.Buffs.IsActive(Dungeon.Buffs.Buffs.EBuff.Stunned); }
        }

        public bool IsParalysed
        {
            get { return this.Buffs.IsActive(Dungeon.Buffs.Buffs.EBuff.Paralysis); }
        }

        public bool HasIntrinsicTelepathy
        {
            get { return this.Buffs.IsActive(Dungeon.Buffs.Buffs.EBuff.IntrinsicTelepathy); }
        }
        public bool IsTelapathic
        {
            get { return this.Buffs.IsActive(Dungeon.Buffs.Buffs.EBuff.Telepathy); }
        }
        public bool IsSlow
        {
            get { return this.Buffs.IsActive(Dungeon.Buffs.Buffs.EBuff.Slow); }
        }
        public bool IsIll
        {
            get { return this.Buffs.IsActive(Dungeon.Buffs.Buffs.EBuff.Illness); }
        }
        public bool HasFoodPoison
        {
            get { return this.Buffs.IsActive(Dungeon.Buffs.Buffs.EBuff.FoodPoison); }
        }
        public bool IsSleeping
        {
            get { return this.Buffs.IsActive(Dungeon.Buffs.Buffs.EBuff.Sleep); }
        }
        public bool IsMagicImmune
        {
            get { return this.Buffs.IsActive(Dungeon.Buffs.Buffs.EBuff.MagicImmune); }
        }
        public bool IsDisplaced
        {
            get { return this.Buffs.IsActive(Dungeon.Buffs.Buffs.EBuff.Displacement); }
        }
        public bool IsFast
        {
            get { return this.Buffs.IsActive(Dungeon.Buffs.Buffs.EBuff.Speed); }
        }
        public bool IsEscaping
        {
            get { return this.Buffs.IsActive(Dungeon.Buffs.Buffs.EBuff.Escaping); }
        }
    }
}
