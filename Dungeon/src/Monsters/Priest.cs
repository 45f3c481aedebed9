/*
 * Defines the priest player class. Fixed overrides set its skill caps, spell failure tuning,
 * wisdom-based casting, special spell, achievements and artifact. Init sets starting stats and
 * skills, and GenerateInventory then adds fixed gear and two validated spellbooks and identifies
 * everything carried. HealthGainForLevel and PowerGainForLevel give the per-level gains, and
 * OnBeforePickup reveals the blessed/cursed state of anything picked up.
 */
using Dungeon.Items;
using Dungeon.Items.Armor;
using Dungeon.Items.Comestibles;
using Dungeon.Monsters.Attachments;
using Dungeon.Monsters.Spells;
using static Dungeon.Skills;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace Dungeon.Monsters
{
    [DataContract]
    public class Priest : Player
    {
        /// <summary>
        /// Holds 36 entries read by position. MaxSkillLevels returns this same static array to
        /// every Priest, so a change made through that property affects them all.
        /// </summary>
        private static readonly Skill.ESkillLevel[] _MaxSkillLevels = new Skill.ESkillLevel[]
        {
            Skill.ESkillLevel.Unskilled,     Skill.ESkillLevel.Expert,         Skill.ESkillLevel.Expert,        Skill.ESkillLevel.Unskilled,        Skill.ESkillLevel.Unskilled,
            Skill.ESkillLevel.Expert,        Skill.ESkillLevel.Unskilled,      Skill.ESkillLevel.Unskilled,     Skill.ESkillLevel.Unskilled,        Skill.ESkillLevel.Unskilled,
			Skill.ESkillLevel.Unskilled,     Skill.ESkillLevel.Unskilled,      Skill.ESkillLevel.Unskilled,     Skill.ESkillLevel.Unskilled,        Skill.ESkillLevel.Unskilled,
			Skill.ESkillLevel.Unskilled,     Skill.ESkillLevel.Unskilled,      Skill.ESkillLevel.Expert,        Skill.ESkillLevel.Expert,           Skill.ESkillLevel.Expert,
            Skill.ESkillLevel.Expert,        Skill.ESkillLevel.Expert,         Skill.ESkillLevel.Expert,        Skill.ESkillLevel.Skilled,          Skill.ESkillLevel.Skilled,
			Skill.ESkillLevel.Skilled,		 Skill.ESkillLevel.Skilled,        Skill.ESkillLevel.Unskilled,     Skill.ESkillLevel.Unskilled,        Skill.ESkillLevel.Basic,
			Skill.ESkillLevel.Basic,		 Skill.ESkillLevel.Basic,          Skill.ESkillLevel.Basic,         Skill.ESkillLevel.Basic,            Skill.ESkillLevel.Unskilled,
			Skill.ESkillLevel.Skilled
        };


        /// <summary>
        /// Shared by all priests and filled on the first read of ExtraInfo.
        /// </summary>
        private static PlayerExtraInfo _extraInfo = null;

        public override int SpellFailureRateBase { get { return 3; } }
        public override int SpellFailureRateEmergencyModifier { get { return -2; } }
        public override int SpellFailureMetallicSuitModifier { get { return 10; } }
        public override int SpellFailureShieldModifier { get { return 2; } }
        public override SpellType SpellTypeSpecial { get { return SpellType.RemoveCurse; } }
        public override bool SpellCastingUsesWisdom { get { return true; } }

        public override Achievement EscapeAchievment()
        {
            return Achievements.DungeonEscapePriest;
        }

        public override Achievement KillSolsavexAchievement()
        {
            return Achievements.SolsavexPriest;
        }

        public override ItemInfo RatCellerArtifact()
        {
            return Constants.Items.Weapons.Ogresmasher;
        }

        public Priest(MonsterInfo info, MonsterId id, Level level) : base(info, id, level) { }

        /// <summary>
        /// Health and Power are set up while the experience level is 0, and only then is level 1
        /// set. The Attributes arrays and starting skills are applied after that.
        /// </summary>
        public override void Init()
        {
            base.Init();
            SetExperinceLevel(0);
            Health.Init(14);
            Power.Init(2);
            SetExperinceLevel(1);
            Attributes = new Attributes(this, new int[] { 7, 7, 10, 7, 7, 7 }, new int[] { 15, 10, 30, 15, 20, 10 });

            Skills = new Skills(this);
            Skills.SetLevel(ESkill.SpellClerical, Skill.ESkillLevel.Basic);
            Skills.SetLevel(ESkill.WeaponHammer, Skill.ESkillLevel.Basic);
        }

        protected override void GenerateInventory()
        {
            // Base items come first. Everything added below is identified again by the final loop.
            base.GenerateInventory();

            var shield = (Equipment)Item.CreateItem(Constants.Items.Armor.Shields.SmallShield, Level, Item.ItemGenerationType.UncursedZeroEnchant);
            Items.AddItem(shield);
            shield.Identify();
            Equip(shield);

            var robes = (Equipment)Item.CreateItem(Constants.Items.Armor.Cloak.Robe, Level, Item.ItemGenerationType.UncursedZeroEnchant);
            Items.AddItem(robes);
            robes.Identify();
            Equip(robes);

            // The variable is named mace but holds a war hammer, raised to +1 before it is
            // wielded.
            var mace = Item.CreateItem(Constants.Items.Weapons.WarHammer, Level, Item.ItemGenerationType.UncursedZeroEnchant);
            mace.AddEnchantment(1);
            Items.AddItem(mace);
            mace.Identify();
            Wield(mace, false);

            Dungeon.Items.Books.Book firstSpell = null;
            Dungeon.Items.Books.Book nextSpell = null;
            // i advances only when a book passes both checks, so the loop runs until two
            // acceptable, distinct books appear. There is no cap on retries.
            for (int i = 0; i < 2; )
            {
                bool correctSpell = true;

                // A book rejected on the previous pass was never added to Items. Its count is
                // zeroed here before the reference is replaced.
                if (nextSpell != null)
                {
                    nextSpell.Count = 0;
                }
                nextSpell = ItemGenerator.Instance.CreateRandomSpellBook(Level, Item.ItemGenerationType.UncursedZeroEnchant);
                // While i is 0 this is overwritten on every retry, so by the time i is 1 it holds
                // the accepted first book.
                if (i == 0)
                    firstSpell = nextSpell;

                /* only clerical, healing and divination are allowed */
                Skills.ESkill spellSkill = Dungeon.Monsters.Spells.Spells.GetSpellSkill(nextSpell.BookType);
                if (spellSkill != Skills.ESkill.SpellHealing && spellSkill != Skills.ESkill.SpellDivination && spellSkill != Skills.ESkill.SpellClerical)
                {
                    correctSpell = false;
                }

                /* no same spells as previous */
                if (i == 1 && firstSpell.BookType == nextSpell.BookType)
                {
                    correctSpell = false;
                }

                if (correctSpell == false)
                    continue;

                nextSpell.Identify();
                Items.AddItem(nextSpell);
                // Set for each accepted book, so the second book's spell is the one left in
                // FireSpell.
                FireSpell = nextSpell.BookType;
                nextSpell.ForceLearnSpell(this);
                // Clearing the reference keeps the zeroing step above from touching a book already
                // in Items.
                nextSpell = null;
                ++i;
            }

            var potions = Item.CreateItem(Constants.Items.Potions.Water, Level, Item.ItemGenerationType.UncursedZeroEnchant);
            potions.Count = 4;
            potions.BUC = BUC.Blessed;
            potions.Identify();
            Items.AddItem(potions);

            // Works on a snapshot of the list, which includes the base-generated items.
            foreach (var item in Items.FlatList.ToArray())
            {
                item.Identify();
            }
        }

        protected override void OnBeforePickup(Item item)
        {
            // Makes the blessed/cursed state known before base pickup handling runs.
            item.BUCIdentified = true;
            base.OnBeforePickup(item);
        }

        /// <summary>
        /// Below level 12 the gain is the sum of two random rolls. From level 12 on it is a flat 2.
        /// </summary>
        public override int HealthGainForLevel(int level)
        {
            if (level < 12)
            {
                return Util.RandomBetween(1, 8) + Util.RandomBetween(1, 2);
            }
            else
            {
                return 2;
            }
        }

        /// <summary>
        /// The roll's bound is Wisdom / 2 (integer division) plus 2; with Wisdom 10 the bound is 7.
        /// The result is (r + 2) × 2, so a roll of r = 3 gives 10.
        /// </summary>
        public override int PowerGainForLevel()
        {
            var power = Util.Random.Next(Attributes.Wisdom.Current / 2 + (ExperienceLevel < 10 ? 2 : 2));
            power += 2;
            power = power * 2;
            return power;
        }

        public override Skill.ESkillLevel[] MaxSkillLevels
        {
            get
            {
                return _MaxSkillLevels;
            }
        }
        /// <summary>
        /// Lazily creates the help-topic info the first time it is read and marks it as needing
        /// premium. Later reads return the cached instance.
        /// </summary>
        public static PlayerExtraInfo ExtraInfo
        {
            get
            {
                if (_extraInfo == null)
                {
                    _extraInfo = new PlayerExtraInfo(EHelpTopic.Priest)
                    {
                        IsPremiumNeeded = true
                    };
                }
                return _extraInfo;
            }
        }
    }
}
