/*
 * Defines the ranger player class. Overrides set its skill caps, spell failure tuning and
 * non-wisdom casting, plus a flat hit bonus for shot weapons and an extra multishot for arrows.
 * Init sets starting stats and skills. GenerateInventory adds an enchanted cloak, a dagger, a bow,
 * two arrow stacks and rations, then identifies all of it. Level-up gains come from
 * HealthGainForLevel and PowerGainForLevel.
 */
using Dungeon.Items;
using Dungeon.Items.Armor;
using Dungeon.Items.Comestibles;
using Dungeon.Monsters.Attachments;
using Dungeon.Monsters.Spells;
using static Dungeon.Skills;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Dungeon.Monsters
{
    [DataContract]
    public class Ranger : Player
    {
        /// <summary>
        /// Holds 36 entries read by position. This same static array is returned to every Ranger by
        /// MaxSkillLevels.
        /// </summary>
        private static readonly Skill.ESkillLevel[] _MaxSkillLevels = new Skill.ESkillLevel[]
        {
            Skill.ESkillLevel.Unskilled,    Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Expert,       Skill.ESkillLevel.Unskilled,    Skill.ESkillLevel.Basic,
            Skill.ESkillLevel.Basic,        Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Expert,       Skill.ESkillLevel.Unskilled,    Skill.ESkillLevel.Skilled,
			Skill.ESkillLevel.Basic,        Skill.ESkillLevel.Basic,     Skill.ESkillLevel.Unskilled,    Skill.ESkillLevel.Unskilled,    Skill.ESkillLevel.Unskilled,
			Skill.ESkillLevel.Unskilled,    Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Unskilled,    Skill.ESkillLevel.Unskilled,    Skill.ESkillLevel.Basic,
			Skill.ESkillLevel.Skilled,      Skill.ESkillLevel.Basic,     Skill.ESkillLevel.Basic,        Skill.ESkillLevel.Skilled,      Skill.ESkillLevel.Skilled,
			Skill.ESkillLevel.Unskilled,    Skill.ESkillLevel.Basic,     Skill.ESkillLevel.Unskilled,    Skill.ESkillLevel.Expert,       Skill.ESkillLevel.Expert,
			Skill.ESkillLevel.Expert,       Skill.ESkillLevel.Expert,    Skill.ESkillLevel.Unskilled,    Skill.ESkillLevel.Expert,       Skill.ESkillLevel.Basic,
			Skill.ESkillLevel.Unskilled
        };


        /// <summary>
        /// Shared by all rangers and filled on the first read of ExtraInfo.
        /// </summary>
        private static PlayerExtraInfo _extraInfo = null;
        public override int SpellFailureRateBase { get { return 9; } }
        public override int SpellFailureRateEmergencyModifier { get { return 2; } }
        public override int SpellFailureMetallicSuitModifier { get { return 10; } }
        public override int SpellFailureShieldModifier { get { return 1; } }
        public override SpellType SpellTypeSpecial { get { return SpellType.None; } }
        public override bool SpellCastingUsesWisdom { get { return false; } }

        public override int HitBonusForShotWeapons()
        {
            return 1;
        }

        public override Achievement EscapeAchievment()
        {
            return Achievements.DungeonEscapeRanger;
        }

        public override Achievement KillSolsavexAchievement()
        {
            return Achievements.SolsavexRanger;
        }

        public override ItemInfo RatCellerArtifact()
        {
            return Constants.Items.Tools.Brahmastra;
        }

        /// <summary>
        /// Uses an is check, so any Arrow subtype also gets +1 and every other thrown item gets 0.
        /// </summary>
        public override int MultishotBonus(Item thrownItem)
        {
            if (thrownItem is Dungeon.Items.Equipment.Weapons.Arrow)
            {
                return 1;
            }
            return 0;
        }


        public Ranger(MonsterInfo info, MonsterId id, Level level) : base(info, id, level) { }

        /// <summary>
        /// Health and Power are initialised at experience level 0, and only then is level 1 set.
        /// </summary>
        public override void Init()
        {
            base.Init();
            SetExperinceLevel(0);
            Health.Init(15);
            Power.Init(2);
            SetExperinceLevel(1);
            Attributes = new Attributes(this, new int[] { 13, 13, 13, 9, 13, 7 }, new int[] { 30, 10, 10, 20, 20, 10 });
            
            Skills = new Skills(this);
            Skills.SetLevel(ESkill.WeaponBow, Skill.ESkillLevel.Basic);
            Skills.SetLevel(ESkill.WeaponDagger, Skill.ESkillLevel.Basic);
        }

        protected override void GenerateInventory()
        {
            // The cloak uses UncursedOrOneBlessed and then gets +2 on top of whatever that
            // produced.
            base.GenerateInventory();
            var dislacementCloak = (Equipment)Item.CreateItem(Constants.Items.Armor.Cloak.Displacement, Level, Item.ItemGenerationType.UncursedOrOneBlessed);
            dislacementCloak.AddEnchantment(2);
            Items.AddItem(dislacementCloak);
            dislacementCloak.Identify();
            Equip(dislacementCloak);

            var dagger = Item.CreateItem(Constants.Items.Weapons.Dagger, Level, Item.ItemGenerationType.UncursedZeroEnchant);
            dagger.AddEnchantment(1);
            Items.AddItem(dagger);
            dagger.Identify();
            Wield(dagger, false);

            // The bow is added but not wielded; the dagger remains the wielded weapon.
            var bow = Item.CreateItem(Constants.Items.Tools.Bow, Level, Item.ItemGenerationType.UncursedZeroEnchant);
            bow.AddEnchantment(1);
            Items.AddItem(bow);

            // This +2 stack of 50–59 arrows is kept separate from the plain stack and is not
            // quivered.
            var bundleOfArrowsEco = Item.CreateItem(Constants.Items.Weapons.Arrow, Level, Item.ItemGenerationType.UncursedZeroEnchant);
            bundleOfArrowsEco.AddEnchantment(2);
            bundleOfArrowsEco.Count = Util.RandomBetween(50, 59);
            Items.AddItem(bundleOfArrowsEco);

            var bundleOfArrows = Item.CreateItem(Constants.Items.Weapons.Arrow, Level, Item.ItemGenerationType.UncursedZeroEnchant);
            bundleOfArrows.Count = Util.RandomBetween(30, 39);
            Items.AddItem(bundleOfArrows);
            // Only the plain, unenchanted arrow stack is quivered.
            this.QuiveredWeapon = bundleOfArrows;

            var rations = Item.CreateItem(Constants.Items.Comestibles.FoodRation, Level, Item.ItemGenerationType.UncursedZeroEnchant);
            rations.Count = Util.RandomBetween(3, 6);
            Items.AddItem(rations);

            // Iterates a snapshot and identifies every carried item, including the bow, arrows and
            // rations not identified above, plus base items.
            foreach (var item in Items.FlatList.ToArray())
            {
                item.Identify();
            }
        }

        /// <summary>
        /// Below level 13 the gain is the sum of two random rolls. From level 13 on it is a flat 2.
        /// </summary>
        public override int HealthGainForLevel(int level)
        {
            if (level < 13)
            {
                return Util.RandomBetween(1, 6) + Util.RandomBetween(1, 2);
            }
            else
            {
                return 2;
            }
        }

        /// <summary>
        /// The roll's bound is Wisdom / 2 (integer division) plus 1; with Wisdom 10 the bound is 6.
        /// A roll r returns r + 2, so r = 4 gives 6.
        /// </summary>
        public override int PowerGainForLevel()
        {
            var numpow = Util.Random.Next(Attributes.Wisdom.Current / 2 + (ExperienceLevel < 12 ? 1 : 1));
            numpow += 2;
            numpow = numpow * 1;
            return numpow;
        }

        public override Skill.ESkillLevel[] MaxSkillLevels
        {
            get
            {
                return _MaxSkillLevels;
            }
        }
        /// <summary>
        /// Lazily created on first read, marked as needing premium, and cached for later reads.
        /// </summary>
        public static PlayerExtraInfo ExtraInfo
        {
            get
            {
                if (_extraInfo == null)
                {
                    _extraInfo = new PlayerExtraInfo(EHelpTopic.Ranger)
                    {
                        IsPremiumNeeded = true
                    };
                }
                return _extraInfo;
            }
        }
    }
}
