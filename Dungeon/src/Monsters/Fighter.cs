/*
 * Sets up the fighter player class: per-skill caps, spell-casting constants, its achievements and
 * artifact, starting stats and skills, a starting kit, and per-level health and power gains. Init
 * calls base.Init first and then sets health, power, attributes and skills. GenerateInventory
 * creates each starting item, identifies it and adds it to Items, then equips the armour and
 * wields the mace.
 */
using System;
using Dungeon.Items;
using Dungeon.Monsters.Spells;
using static Dungeon.Skills;
using System.Runtime.Serialization;

namespace Dungeon.Monsters
{
    [DataContract]
	public class Fighter : Player
	{
		/// <summary>
		/// Thirty-six caps, shared by every Fighter and returned as the same array by
		/// MaxSkillLevels.
		/// </summary>
		readonly static Skill.ESkillLevel[] _MaxSkillLevels = {
			Skill.ESkillLevel.Skilled, Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Unskilled, 
			Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Basic,
			Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Expert, Skill.ESkillLevel.Skilled, Skill.ESkillLevel.Expert, 
			Skill.ESkillLevel.Skilled, Skill.ESkillLevel.Skilled, Skill.ESkillLevel.Skilled, Skill.ESkillLevel.Skilled, 
			Skill.ESkillLevel.Basic, Skill.ESkillLevel.Skilled, Skill.ESkillLevel.Expert, Skill.ESkillLevel.Skilled, 
			Skill.ESkillLevel.Basic, Skill.ESkillLevel.Expert, Skill.ESkillLevel.Basic, Skill.ESkillLevel.Unskilled, 
			Skill.ESkillLevel.Skilled, Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Skilled, Skill.ESkillLevel.Unskilled, 
			Skill.ESkillLevel.Basic, Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Unskilled, 
			Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Unskilled,
		};
		public override Skill.ESkillLevel[] MaxSkillLevels
		{
			get
			{
				return _MaxSkillLevels;
			}
		}
		private static PlayerExtraInfo _extraInfo;
		/// <summary>
		/// Built on first read and then reused by all Fighters.
		/// </summary>
		public static PlayerExtraInfo ExtraInfo
		{
			get
			{
				if (_extraInfo == null)
				{
					_extraInfo = new PlayerExtraInfo(EHelpTopic.Fighter);
				}
				return _extraInfo;
			}
		}
		public override int SpellFailureRateBase
		{
			get
			{
				return 14;
			}
		}
		public override int SpellFailureRateEmergencyModifier
		{
			get
			{
				return 0;
			}
		}
		public override int SpellFailureMetallicSuitModifier
		{
			get
			{
				return 8;
			}
		}
		public override int SpellFailureShieldModifier
		{
			get
			{
				return 0;
			}
		}
		public override SpellType SpellTypeSpecial
		{
			get
			{
				return SpellType.SelfHaste;
			}
		}

		public override bool SpellCastingUsesWisdom
		{
			get 
			{
				return false;
			}
		}

		public override Achievement EscapeAchievment()
		{
			return Achievements.DungeonEscapeFighter;
		}

		public override Achievement KillSolsavexAchievement()
		{
			return Achievements.SolsavexFighter;
		}

		public override ItemInfo RatCellerArtifact()
		{
			return Constants.Items.Weapons.Cleaver;
		}

		public Fighter(MonsterInfo info, MonsterId id, Level level)
			: base(info, id, level)
		{
		}

		/// <summary>
		/// Health and Power are set up while the experience level is 0, then the level is set to 1
		/// before attributes and skills are made.
		/// </summary>
		public override void Init()
		{
			base.Init();
			SetExperinceLevel(0);

			Health.Init(16);
			Power.Init(2);
			SetExperinceLevel(1);

			Attributes = new Attributes(
				this,

				new int[] { 16, 07, 7, 15, 16, 6 },
				new int[] { 30, 06, 7, 20, 30, 7 });

			Skills = new Skills(this);

			// These three weapon skills are raised to Basic on the freshly made Skills object.
			Skills.SetLevel(ESkill.WeaponAxe, Skill.ESkillLevel.Basic);
			Skills.SetLevel(ESkill.WeaponMace, Skill.ESkillLevel.Basic);
			Skills.SetLevel(ESkill.WeaponShortSword, Skill.ESkillLevel.Basic);
		}

		protected override void GenerateInventory()
		{
			base.GenerateInventory();

			{
				// The cast assumes the created body armour is an Equipment.
				Equipment armor = (Equipment)Item.CreateItem(Constants.Items.Armor.BodyArmor.StuddedLeather, Level, Item.ItemGenerationType.UncursedOrOneBlessed);
				armor.Identify();
				// Each item is added to Items before Equip or Wield is called on it.
				Items.AddItem(armor);
				armor.Identify();
				Equip(armor);
			}

			{
				Item weapon = Item.CreateItem(Constants.Items.Weapons.Mace, Level, Item.ItemGenerationType.UncursedOrOneBlessed);
				weapon.Identify();
				Items.AddItem(weapon);
				weapon.Identify();
				Wield(weapon, false);
			}

			{
				// The food ration is only added, not equipped.
				Item foodration = Item.CreateItem(Constants.Items.Comestibles.FoodRation, Level, Item.ItemGenerationType.UncursedOrOneBlessed);
				foodration.Identify();
				Items.AddItem(foodration);
			}
		}

		/// <summary>
		/// Below level 10 the gain is RandomBetween(1, 10) plus RandomBetween(1, 2); from level 10
		/// on it is a flat 3.
		/// </summary>
		public override int HealthGainForLevel(int level)
		{
			if (level < 10)
				return Util.RandomBetween(1, 10) + Util.RandomBetween(1, 2);
			else
				return 3;
		}

		/// <summary>
		/// Next(Wisdom / 2 + 1) picks 0 to Wisdom / 2, then 2 is added and the sum scaled by 3/4
		/// with integer division: with Wisdom 7 the pick is 0 to 3, giving 2 to 5 and then 1, 2, 3
		/// or 3.
		/// </summary>
		public override int PowerGainForLevel()
		{
			int gain = Util.Random.Next(Attributes.Wisdom.Current / 2 + 1);
			gain += 2;
			gain = (gain * 3) / 4;
			return gain;
		}
	}
}
