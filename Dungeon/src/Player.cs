/*
 * Represents the player character as a special kind of monster. It keeps the score, kill log,
 * conduct flags, encumbrance, nutrition, skills and vision, and re-checks encumbrance after every
 * inventory change. It also connects the turn-based game loop to player input through task
 * completion sources. MonsterThinkAsync hands the loop a pending task and stores a callback. When
 * a move is queued, OnMoveAddedAsync runs it and feeds the result to that callback, which
 * completes the task. Callers of AddMoveAndWaitForAllMovesCompleted stay suspended until
 * FireAllWaitingForPlayerMovesCompleted runs. Init must follow construction to create Encumbrance,
 * Nutrition and Score, and PostSerializeFixup re-links Encumbrance and Skills to their owner after
 * loading.
 */
using System;
using System.Linq;
using Dungeon.Affects;
using Dungeon.Monsters.Attachments;
using Dungeon.Monsters.Spells;
using Dungeon.Platform;
using DungeonModel;
using System.Threading.Tasks;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Dungeon
{
    /// <summary>
    /// The KnownType list names the five concrete classes, so a Player-typed member can be
    /// deserialized back into its actual subclass.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Monsters.Knight))]
    [KnownType(typeof(Monsters.Mage))]
    [KnownType(typeof(Monsters.Priest))]
    [KnownType(typeof(Monsters.Ranger))]
    [KnownType(typeof(Monsters.Fighter))]
    public abstract class Player : Monster
    {
        #region Attributes

        /// <summary>
        /// Serialization wrapper under the contract name "Score": reading and writing go straight
        /// to Score, which keeps its private setter for all other code.
        /// </summary>
        [DataMember(Name="Score")]
        public Score SerializeScore { get { return this.Score; } set { this.Score = value; } }
        /// <summary>
        /// Null until Init runs, which is why OnLevelChanged checks it before use.
        /// </summary>
        public Score Score { get; private set; }
        /// <summary>
        /// Created fresh in the constructor; on load the stored value replaces it.
        /// </summary>
        [DataMember]
        public KillLog KillLog { get; set; }
        /// <summary>
        /// Per-class spell failure inputs. Helm, gloves and boots default to 4, 6 and 2, and a
        /// subclass may override them. The base, emergency, suit and shield values, the special
        /// spell type and the wisdom flag must be supplied by each class.
        /// </summary>
        public abstract int SpellFailureRateBase { get; }
        public abstract int SpellFailureRateEmergencyModifier { get; }
        public virtual int SpellFailureMetallicHelmModifier { get { return 4; } }
        public virtual int SpellFailureMetallicGlovesModifier { get { return 6; } }
        public virtual int SpellFailureMetallicBootsModifier { get { return 2; } }
        public abstract int SpellFailureMetallicSuitModifier { get; }
        public abstract int SpellFailureShieldModifier { get; }
        public abstract SpellType SpellTypeSpecial { get; }
        public abstract bool SpellCastingUsesWisdom { get; }

        #endregion //Attributes

        #region Commands

        /// <summary>
        /// Each command property creates its command on first access, passes this player in, and
        /// returns the cached instance after that. So each player holds at most one object of each
        /// command type.
        /// </summary>
        private LootCommand _lootCommand;
        public LootCommand LootCommand
        {
            get
            {
                if (_lootCommand == null)
                {
                    _lootCommand = new LootCommand(this);
                }
                return _lootCommand;
            }
        }

        private RestCommand _restCommand;
        public RestCommand RestCommand
        {
            get
            {
                if (_restCommand == null)
                {
                    _restCommand = new RestCommand(this);
                }
                return _restCommand;
            }
        }

        private StairsCommand _stairsCommand;
        public StairsCommand StairsCommand
        {
            get
            {
                if (_stairsCommand == null)
                {
                    _stairsCommand = new StairsCommand(this);
                }
                return _stairsCommand;
            }
        }

        private WhatIsCommand _whatIsCommand;
        public WhatIsCommand WhatIsCommand
        {
            get
            {
                if (_whatIsCommand == null)
                {
                    _whatIsCommand = new WhatIsCommand(this);
                }
                return _whatIsCommand;
            }
        }

        private LongRestCommand _longRestCommand;
        public LongRestCommand LongRestCommand
        {
            get
            {
                if (_longRestCommand == null)
                {
                    _longRestCommand = new LongRestCommand(this);
                }
                return _longRestCommand;
            }
        }

        /// <summary>
        /// Unlike the other commands, the attack command is built with an extra argument of 1.
        /// </summary>
        private AttackCommand _attackCommand;
        public AttackCommand AttackCommand
        {
            get
            {
                if (_attackCommand == null)
                {
                    _attackCommand = new AttackCommand(this, 1);
                }
                return _attackCommand;
            }
        }

        private EatHereCommand _eatHereCommand;
        public EatHereCommand EatHereCommand
        {
            get
            {
                if (_eatHereCommand == null)
                {
                    _eatHereCommand = new EatHereCommand(this);
                }
                return _eatHereCommand;
            }
        }

        private DrinkHereCommand _drinkHereCommand;
        public DrinkHereCommand DrinkHereCommand
        {
            get
            {
                if (_drinkHereCommand == null)
                {
                    _drinkHereCommand = new DrinkHereCommand(this);
                }
                return _drinkHereCommand;
            }
        }

        private PayBillCommand _payBillCommand;
        public PayBillCommand PayBillCommand
        {
            get
            {
                if (_payBillCommand == null)
                {
                    _payBillCommand = new PayBillCommand(this);
                }
                return _payBillCommand;
            }
        }

        #endregion Commands

        #region Construction

        /// <summary>
        /// Every conduct flag starts true and is cleared when the player breaks that conduct, as
        /// MoveSpeed does for NotSoFast once the player is fast.
        /// </summary>
        public Player(MonsterInfo info, Monsters.MonsterId id, Level level)
            : base(info, id, level)
        {
            this.KillLog = new KillLog();

            this.NoBookworm = true;
            this.Illiterate = true;
            this.NoPointing = true;
            this.Thirsty = true;
            this.NotSoFast = true;
        }

        /// <summary>
        /// base.Init runs first. Encumbrance, Nutrition and Score are then created in that order.
        /// The encumbrance check comes last because it needs Encumbrance to exist.
        /// </summary>
        public override void Init()
        {
            base.Init();

            this.Encumbrance = new Monsters.Encumbrance(this);
            this.Nutrition = new Monsters.Nutrition(this);
            this.Score = new Score();
            // The class number stored in the score is this monster's position in the player class
            // table.
            this.Score.Class = Constants.Monsters.PlayerClassTable.IndexOf(Info);
            // The chained assignment starts both the current depth and the deepest depth at 1;
            // OnLevelChanged updates them later.
            this.Score.Level = this.Score.MaxLevel = 1;
            this.Score.PlatformId = Platform.Platform.Instance.PlatformID();

            this.Encumbrance.CheckEncumbranceChanged();
        }

        /// <summary>
        /// Base fixup runs first. Encumbrance and Skills are then given this player back as their
        /// owner, because they are restored by the serializer separately from it.
        /// </summary>
        public override void PostSerializeFixup(Level level)
        {
            base.PostSerializeFixup(level);

            this.Encumbrance.PostSerializeFixUp(this);
            this.Skills.PostSerializeFixup(this);
        }

        #endregion Construction

        #region Inventory

        /// <summary>
        /// Fills the starting inventory only when the global settings ask for it. One setting adds
        /// a large fixed set of identified items; the other teaches spells. Without either setting,
        /// this override adds nothing.
        /// </summary>
        protected override void GenerateInventory()
        {
            if (GlobalSettings.CreateExtraItems)
            {
                // Each identify scroll is created and blessed as its own item, so all three carry
                // the blessed state before being added.
                Item temp = Item.CreateItem(Constants.Items.Scrolls.Identify, this.Level, Item.ItemGenerationType.UncursedZeroEnchant);
                temp.BUC = BUC.Blessed;
                this.Items.AddItem(temp);
                temp = Item.CreateItem(Constants.Items.Scrolls.Identify, this.Level, Item.ItemGenerationType.UncursedZeroEnchant);
                temp.BUC = BUC.Blessed;
                this.Items.AddItem(temp);
                temp = Item.CreateItem(Constants.Items.Scrolls.Identify, this.Level, Item.ItemGenerationType.UncursedZeroEnchant);
                temp.BUC = BUC.Blessed;
                this.Items.AddItem(temp);
                this.Items.AddItem(Item.CreateItem(Constants.Items.Scrolls.MagicMapping, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Scrolls.CreateMonster, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                temp = Item.CreateItem(Constants.Items.Gold, this.Level, Item.ItemGenerationType.UncursedZeroEnchant);
                // This adds 104 gold coins (200 - 96), so together with the amount every player
                // gets, the total comes to 200.
                temp.Count = 200 - 96; //Subtract off to account for the total that everyone gets
                this.Items.AddItem(temp);
                this.Items.AddItem(Item.CreateItem(Constants.Items.Armor.Cloak.Protection, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Hallucination, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Hallucination, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Hallucination, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Blindness, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Levitation, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Confusion, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Confusion, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Confusion, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.FullHealing, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Healing, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.GainEnergy, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.GainEnergy, this.Level, Item.ItemGenerationType.Cursed));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.GainEnergy, this.Level, Item.ItemGenerationType.UncursedOrOneBlessed));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.GainEnergy, this.Level, Item.ItemGenerationType.UncursedOrOneBlessed));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.GainEnergy, this.Level, Item.ItemGenerationType.UncursedOrOneBlessed));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.GainEnergy, this.Level, Item.ItemGenerationType.UncursedOrOneBlessed));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.GainEnergy, this.Level, Item.ItemGenerationType.UncursedOrOneBlessed));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Healing, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.GainLevel, this.Level, Item.ItemGenerationType.Cursed));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.GainLevel, this.Level, Item.ItemGenerationType.Cursed));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.GainLevel, this.Level, Item.ItemGenerationType.UncursedOrOneBlessed));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.GainLevel, this.Level, Item.ItemGenerationType.UncursedOrOneBlessed));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.GainLevel, this.Level, Item.ItemGenerationType.UncursedOrOneBlessed));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.GainLevel, this.Level, Item.ItemGenerationType.UncursedOrOneBlessed));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Speed, this.Level, Item.ItemGenerationType.UncursedOrOneBlessed));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Speed, this.Level, Item.ItemGenerationType.UncursedOrOneBlessed));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Speed, this.Level, Item.ItemGenerationType.UncursedOrOneBlessed));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Sleeping, this.Level, Item.ItemGenerationType.UncursedOrOneBlessed));
                // Two stacks of ten water potions: the first is cursed after creation and the
                // second is set to blessed.
                temp = Item.CreateItem(Constants.Items.Potions.Water, this.Level, Item.ItemGenerationType.UncursedZeroEnchant);
                temp.Count = 10;
                temp.Curse();
                this.Items.AddItem(temp);
                temp = Item.CreateItem(Constants.Items.Potions.Water, this.Level, Item.ItemGenerationType.UncursedZeroEnchant);
                temp.Count = 10;
                temp.BUC = BUC.Blessed;
                this.Items.AddItem(temp);
                this.Items.AddItem(Item.CreateItem(Constants.Items.Wands.Teleport, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Wands.Cold, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Wands.Fire, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Wands.MagicMissile, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Wands.Lightning, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Armor.BodyArmor.Chainmail, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Scrolls.Light, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Books.Light, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Weapons.Dagger, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Weapons.Dagger, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Weapons.Dagger, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Weapons.Dagger, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Weapons.Dagger, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Weapons.Dagger, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Weapons.Dagger, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Weapons.Dagger, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Weapons.Dagger, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Weapons.Magicbane, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));
                this.Items.AddItem(Item.CreateItem(Constants.Items.Weapons.Scimitar, this.Level, Item.ItemGenerationType.UncursedZeroEnchant));

                // Iterates over a copy of the flat list, so any change identifying makes to the
                // inventory cannot break the enumeration.
                foreach (Item item in this.Items.FlatList.ToArray())
                {
                    item.Identify();
                }
            }
            if (GlobalSettings.HaveAllSpells)
            {
                // The bounds 1 and 17 teach the 16 spell types numbered 1 through 16, cast
                // directly from the loop counter.
                for (int i=1;i<17;i++)
                {
                    this.Spells.LearnSpell((SpellType)i);
                }
            }
        }

        /// <summary>
        /// Pickup, drop and detach each let the base class change the inventory first, then
        /// re-check encumbrance so its state matches the new load.
        /// </summary>
        protected override void OnAfterPickup(Item item)
        {
            base.OnAfterPickup(item);
            this.Encumbrance.CheckEncumbranceChanged();
        }

        public override void DropItem(Item item)
        {
            base.DropItem(item);
            this.Encumbrance.CheckEncumbranceChanged();
        }

        public override Item DetachItem(Item item)
        {
            // The detached item is captured before the encumbrance check and returned unchanged.
            var result = base.DetachItem(item);
            this.Encumbrance.CheckEncumbranceChanged();
            return result;
        }

        #endregion Inventory

        #region Game State

        public override bool IsPlayer { get { return true; } }
        /// <summary>
        /// Reads the current square's shop flag; OnMovedToSquare raises the change notification for
        /// it after each move.
        /// </summary>
        public bool IsInShop { get { return this.Square.IsShop; } }
        /// <summary>
        /// Reading this property has a side effect: if the player is fast, the NotSoFast conduct is
        /// cleared. The result is base speed times the encumbrance multiplier, truncated and
        /// floored at 1. For example, base 12 with multiplier 0.75 gives 9, and a multiplier of 0
        /// still gives 1.
        /// </summary>
        public override int MoveSpeed { get { if (this.IsFast) { NotSoFast = false; } return Math.Max(1, (int)(base.MoveSpeed * this.Encumbrance.MoveMultiplier)); } }

        #endregion //Game State

        #region Encumbrance

        /// <summary>
        /// Serialization wrapper for Encumbrance; PostSerializeFixup re-links the restored object
        /// to this player.
        /// </summary>
        [DataMember(Name = "Encumbrance")]
        public Monsters.Encumbrance SerializeEncumbrance { get { return this.Encumbrance; } set { this.Encumbrance = value; } }
        public override Monsters.Encumbrance.State EncumbranceState { get { return this.Encumbrance.Current; } }

        #endregion

        #region Spells

        /// <summary>
        /// Change notification is raised only when the value actually differs.
        /// EmitDefaultValue=false leaves the default spell type out of saved data.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public SpellType FireSpell
        {
            get
            {
                return _fireSpell;
            }
            set
            {
                if (_fireSpell != value)
                {
                    this._fireSpell = value;
                    NotifyPropertyChanged("FireSpell");
                }
            }
        }
        private SpellType _fireSpell;

        #endregion Spells

        #region Tick Event Handling

        /// <summary>
        /// Each turn, every unidentified attachment on each equipped item has a 1-in-500 chance
        /// (Next(500) returns 0..499) of becoming identified. The item's full name is compared
        /// before and after, so the message and notification fire once per item per turn, even if
        /// several attachments are revealed together. The base turn handling runs afterwards.
        /// </summary>
        protected override void OnTurnDone()
        {
            foreach (Equipment item in this.Equipment)
            {
                String oldName = item.FullItemName;
                foreach (Attachment attachment in item.Attachments)
                {
                    if (attachment.Identified == false)
                    {
                        if (Util.Random.Next(500) == 0)
                        {
                            attachment.Identified = true;                            
                        }
                    }
                }
                String newName = item.FullItemName;
                if (oldName.Equals(newName) == false)
                {
                    item.NotifyPropertyChanged("FullItemName");
                    Util.ShowMessage("After wearing it for a while, you become more familiar with your {0}", newName);
                }
            }
            base.OnTurnDone();
        }

        /// <summary>
        /// Order matters: the base move handling runs first, then newly visible squares are
        /// explored, then IsInShop is announced. After that comes auto-loot, then noise.
        /// </summary>
        public override void OnMovedToSquare()
        {
            base.OnMovedToSquare();

            ExploreSurroundings();

            NotifyPropertyChanged("IsInShop");

            // Auto-loot is skipped inside shops and while levitating. It walks a copy of the
            // square's items because Pickup can remove them from the square.
            if (this.IsInShop == false)
            {
                if (this.IsLevitating == false)
                {
                    foreach (Item item in this.Square.Items.ToArray())
                    {
                        // && binds tighter than ||, so each line is one "category and its setting"
                        // test. An item is picked up if any of them holds.
                        if (item.Info == Constants.Items.Gold && GlobalSettings.AutoLootGold
                            || item.InventoryCategory == InventoryCategory.Scroll && GlobalSettings.AutoLootScroll
                            || item.InventoryCategory == InventoryCategory.Potion && GlobalSettings.AutoLootPotion
                            ||  item.InventoryCategory == InventoryCategory.Book && GlobalSettings.AutoLootBook
                            ||  item.InventoryCategory == InventoryCategory.Wand && GlobalSettings.AutoLootWand
                            || item is Dungeon.Items.Equipment.Weapons.Arrow && GlobalSettings.AutoLootArrows
                            )
                        {
                            Pickup(item);
                        }
                    }
                }
            }

            if (this.IsLevitating == false)
            {
                // There is a 20% chance per move to make noise. The noise is 2 with a further 5%
                // chance and 1 otherwise, and stealth lowers it by one. A stealthy player
                // therefore makes 0 or 1 noise, for example 2 - 1 = 1.
                if (Util.PercentChance(20))
                {
                    int noise = Util.PercentChance(5) ? 2 : 1;
                    if (this.IsStealthy) noise--;
                    Awaken.MakeNoise(this.Square, noise);
                }
            }
        }

        /// <summary>
        /// Marks every square that Vision reports as currently visible as explored; OnMovedToSquare
        /// calls this after each move.
        /// </summary>
        public void ExploreSurroundings()
        {
            //Update explored squares.
            foreach (Square square in this.Vision.GetCanSeeSquares())
            {
                square.Explore(false);
            }
        }

        /// <summary>
        /// Automatic movement is stopped before the base class handles the attack, so a multi-step
        /// move does not continue under attack.
        /// </summary>
        public override void OnAttackedBy(Monster monster, bool fMelee)
        {
            InteruptAutoMove();
            base.OnAttackedBy(monster, fMelee);
        }

        #endregion Tick Event Handling

        #region Log

        /// <summary>
        /// Set by DieInternal to the killing monster, which may be null. It has no DataMember, so
        /// it is not saved.
        /// </summary>
        public Monster KilledBy;

        /// <summary>
        /// Conduct flags. With EmitDefaultValue=false, a flag that has become false is left out of
        /// saved data.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool NoBookworm { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool Illiterate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool NoPointing { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool Thirsty { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool NotSoFast { get; set; }

        /// <summary>
        /// Copies only true flags into the score and never writes false, so a score flag that is
        /// already set stays set.
        /// </summary>
        public void UpdateScoreConducts()
        {
            if (NoBookworm) this.Score.NoBookworm = true;
            if (Illiterate) this.Score.Illiterate = true;
            if (NoPointing) this.Score.NoPointing = true;
            if (NotSoFast) this.Score.NotSoFast = true;
            if (Thirsty) this.Score.Thirsty = true;
        }

        /// <summary>
        /// With the invincible setting, or while unit tests run, the method returns before anything
        /// happens, so the player does not die.
        /// </summary>
        protected override void DieInternal(String cause, Monster killedBy)
        {
            Logging.LogWithCrashInfo(Logging.Component.GameLoop, "Player::Die");
            if (GlobalSettings.Invincible) return;
            if (UnitTests.IsRunning) return;

            // The achievement is granted only if every neighbouring square holds a monster; the
            // first empty square ends the check.
            bool surrounded = true;
            foreach (Direction dir in Util.AllDirections)
            {
                Square square = this.Level.GetExistingSquare(this.Coord.GetCoordInDir(dir));
                if (square.Monster == null)
                {
                    surrounded = false;
                    break;
                }
            }

            if (surrounded == true)
            {
                Achievements.ThereWasNoHope.Complete();
            }

            // Base death handling runs before the score is filled in. After it, auto-move is
            // stopped and the conducts are copied into the score.
            base.DieInternal(cause, killedBy);

            InteruptAutoMove();
            this.Score.Reason = GameEndReason.Died;
            UpdateScoreConducts();
            this.Score.KilledBy = cause;
            if (killedBy != null)
            {
                this.Score.MonsterDescription = killedBy.ScoreLogDescription();
            }

            // When no cause text was passed, the killed-by text is built from the killing monster
            // instead. The monster description is set only when there is a killer.
            if (this.Score.KilledBy == null)
            {
                this.Score.KilledBy = Damage.MonsterKilledByDescription(killedBy);
            }

            KilledBy = killedBy;
            // All possessions are identified over a copied list. GameOver is then set, after which
            // AddScore adds nothing more.
            foreach (Item item in this.Items.FlatList.ToArray())
            {
                item.Identify();
            }
            this.Level.World.GameOver = true;

            Platform.Platform.PlayRandomSound(ESoundSet.Death, this.Coord, this);

            Util.ShowMessage("You{0} Your possessions have been identified.", this.Score.DeathString);
        }        

        /// <summary>
        /// Each kill adds four times the monster's experience value, for example 20 experience
        /// gives 80 points; a null monster adds nothing.
        /// </summary>
        protected override void OnKilledMonster(Monster monster)
        {
            base.OnKilledMonster(monster);

            if (monster != null)
            {
                this.AddScore(monster.ExperienceForKilling * 4);
            }
        }

        /// <summary>
        /// Points are ignored once the game is over, so kills after death cannot change the final
        /// score.
        /// </summary>
        private void AddScore(int points)
        {
            //Don't add score if the game is over
            if (this.Level.World.GameOver == false)
            {
                this.Score.Points += points;
            }
        }

        #endregion //Log

        #region Vision

        /// <summary>
        /// After the base handling, the score tracks the new depth while MaxLevel keeps the deepest
        /// reached. For example, with MaxLevel 5, moving to depth 3 leaves MaxLevel at 5 and sets
        /// Level to 3. Vision is then pointed at the new level.
        /// </summary>
        public override void OnLevelChanged(Level level, Square sq)
        {
            base.OnLevelChanged(level, sq);
            if (level != null)
            {
                if (this.Score != null)
                {
                    if (this.Score.MaxLevel < level.ID.Depth)
                    {
                        this.Score.MaxLevel = level.ID.Depth;
                    }
                    this.Score.Level = level.ID.Depth;
                }
                this.Vision.Level = level;                
            }
        }

        /// <summary>
        /// Created on first access, bound to this player and the level it is on at that moment;
        /// OnLevelChanged keeps its level current afterwards.
        /// </summary>
        private global::DungeonModel.Vision _vision;
        public DungeonModel.Vision Vision 
        { 
            get
            {
                if (_vision == null)
                {
                    _vision = new DungeonModel.Vision();
                    _vision.Monster = this;
                    _vision.Level = this.Level;
                }
                return _vision;
            }
        }

        /// <summary>
        /// Visibility is answered entirely by the player's Vision for the coordinate's X and Y.
        /// </summary>
        public override bool CanSee(Coord coord)
        {
            return this.Vision.CanSee(coord.X, coord.Y);
        }

        #endregion //Vision

        #region Actions

        //this returns the result of the move that might be sitting on this moveCompleted after it was actually already complete
        private System.Action<CommandCompletedArgs> moveCompletedAction;

        /// <summary>
        /// Tasks waiting for the player's queued moves to finish. The list is created on the first
        /// wait and emptied each time the waiters are released.
        /// </summary>
        List<TaskCompletionSource<bool>> WaitingForMovesCompleted;

        /// <summary>
        /// Registers a new waiter whose task completes only when
        /// FireAllWaitingForPlayerMovesCompleted next runs.
        /// </summary>
        Task<bool> WaitForPlayerMovesCompleted()
        {
            var ret = new TaskCompletionSource<bool>();
            if (this.WaitingForMovesCompleted == null)
            {
                this.WaitingForMovesCompleted = new List<TaskCompletionSource<bool>>();
            }
            WaitingForMovesCompleted.Add(ret);

            return ret.Task;
        }

        /// <summary>
        /// The waiters are copied and the list cleared before any result is set. A continuation
        /// that runs inline on SetResult can therefore register a new waiter without altering the
        /// loop or being released early.
        /// </summary>
        public void FireAllWaitingForPlayerMovesCompleted()
        {
            if (this.WaitingForMovesCompleted == null)
            {
                return;
            }

            Logging.Log(Logging.Component.GameLoop, "FireAllWaitingForPlayerMovesCompleted");
            var snapshot = new List<TaskCompletionSource<bool>>(this.WaitingForMovesCompleted);
            this.WaitingForMovesCompleted.Clear();

            foreach (var moveCompleted in snapshot)
            {
                moveCompleted.SetResult(true);
            }
            Logging.Log(Logging.Component.GameLoop, "FireAllWaitingForPlayerMovesCompleted - End");
        }

        /// <summary>
        /// The waiter is registered before the move is added, so a release triggered while adding
        /// the move still completes this caller's task.
        /// </summary>
        public async Task AddMoveAndWaitForAllMovesCompleted(Command command, Square sq)
        {
            Logging.Log(Logging.Component.GameLoop, "AddMoveAndWaitForAllMovesCompleted {0}", command);
            var waitingForAllMovesToGetDone = this.WaitForPlayerMovesCompleted();

            this.AddMove(command, sq);
            await waitingForAllMovesToGetDone;
        }

        /// <summary>
        /// Acts only if the game loop is waiting on MonsterThinkAsync, that is, when a callback is
        /// stored. The callback is taken and cleared before the move runs, so a reentrant call
        /// cannot deliver a second result to it. The move's result is then passed to the callback,
        /// which completes the task the loop is awaiting.
        /// </summary>
        protected async override Task OnMoveAddedAsync()
        {
            Util.Assert(this.HasQueuedMoves());

            if (this.moveCompletedAction != null)
            {
                var thisMoveCompletedAction = this.moveCompletedAction;
                this.moveCompletedAction = null;

                var finishedMove = this.FirstMoveCommand;
                Util.Assert(finishedMove != null);

                CommandCompletedArgs ret = await this.ActivateCurrentMoveAsync();
                // If the player is no longer alive after a move flagged as available while dead,
                // the result is not passed on and the callback is not invoked.
                if (this.IsAlive == false && finishedMove.IsAvailiableWhileDead == true)
                {
                    Util.Assert(ret.NoMovementCost == false);
                    //player died during this move, there shouldn't be any more actions left.
                }
                else
                {
                    thisMoveCompletedAction(ret);
                }
            }
        }

        /// <summary>
        /// Unlike monster AI, the player does not choose a move here. The method returns a pending
        /// task and stores the callback that OnMoveAddedAsync will complete with the next move's
        /// result. During unit tests, a move is scheduled on the platform's dispatcher so the task
        /// does not wait forever.
        /// </summary>
        protected override Task<CommandCompletedArgs> MonsterThinkAsync()
        {
            {
                Util.Assert(this.HasQueuedMoves() == false); //Don't call think when we have moves scheduled
                if (UnitTests.IsRunning)
                {
                    Platform.Platform.Instance.BeginInvoke(() => UnitTests.AddPlayerMove(this.Level.World));
                }

                TaskCompletionSource<CommandCompletedArgs> moveTask = new TaskCompletionSource<CommandCompletedArgs>();

                moveCompletedAction = (CommandCompletedArgs ret) =>
                {
                    moveTask.SetResult(ret);
                };

                return moveTask.Task;
            }
        }

        #endregion //Actions

        #region Skills

        /// <summary>
        /// Set from the Skills2 string when loading and given back its owner in PostSerializeFixup.
        /// </summary>
        public Skills Skills { get; protected set; }

        /// <summary>
        /// Read-only legacy member: the getter returns null and EmitDefaultValue is false, so it is
        /// never written, but data stored under "Skills" can still load into Skills.
        /// </summary>
        [DataMember(Name = "Skills", EmitDefaultValue = false, IsRequired = false)]
        public Skills SerializeSkills { get { return null; } set { this.Skills = value; } }

        /// <summary>
        /// Skills are saved as a string under "Skills2" through the Skills type's own serialize and
        /// deserialize methods.
        /// </summary>
        [DataMember(Name = "Skills2")]
        public string SerializeSkills2 { get { return this.Skills.SerializeSkills(); } set { this.Skills = Dungeon.Skills.DeserializeSkills(value); } }

        public override Skill.ESkillLevel GetSkillLevel(Skills.ESkill skill)
        {
            return this.Skills.GetLevel(skill);
        }

        /// <summary>
        /// Compares each skill's testing maximum with MaxSkillLevels at the same position. The two
        /// must list skills in the same order, and a mismatch breaks into the debugger and throws.
        /// </summary>
        public void ValidateSkillsMatch()
        {
            var skills = this.Skills.AllSkills().ToList();

            for (int i = 0; i < skills.Count; i++)
            {
                Skill skill = skills[i];
                if (skill._testingMax != this.MaxSkillLevels[i])
                {
                    System.Diagnostics.Debugger.Break();
                    throw new Exception();
                }
            }
        }

        /// <summary>
        /// The array must have an entry for each skill, in the order AllSkills returns them, for
        /// ValidateSkillsMatch to pass.
        /// </summary>
        abstract public Skill.ESkillLevel[] MaxSkillLevels { get; }
        #endregion Skills

        #region Class Specific Functions

        /// <summary>
        /// Each class supplies its own achievements and its own artifact item info through these
        /// three methods.
        /// </summary>
        abstract public Achievement KillSolsavexAchievement();

        abstract public Achievement EscapeAchievment();

        abstract public ItemInfo RatCellerArtifact();
        #endregion //Class Specific Functions
    }

}
