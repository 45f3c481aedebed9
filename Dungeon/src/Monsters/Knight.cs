/*
 * Sets the starting numbers, gear and level-up gains for one player class, and hands them to the
 * shared Player code through overrides. Init fills health and power while the experience level is
 * 0, then moves to level 1 and builds attributes and a Skills object capped by MaxSkillLevels.
 * GenerateInventory creates the starting kit and identifies, stores and equips each piece in turn.
 * HealthGainForLevel and PowerGainForLevel return random or fixed per-level increases. ExtraInfo
 * lazily builds one help record that every instance shares.
 */
using System;
using System.Runtime.Serialization;

namespace Dungeon.Monsters
{
	/// <summary>
	/// Description of Knight.
	/// </summary>
	[DataContract]
	public class Knight : Player
	{
		public override int SpellFailureRateBase { get { return 8; } }
		public override int SpellFailureRateEmergencyModifier { get { return -2; } }
		public override int SpellFailureMetallicSuitModifier { get { return 5; } }
		public override int SpellFailureMetallicHelmModifier { get { return 2; } }
		public override int SpellFailureMetallicGlovesModifier { get { return 3; } }
		public override int SpellFailureMetallicBootsModifier { get { return 1; } }
		public override int SpellFailureShieldModifier { get { return 0; } }
	    public override Dungeon.Monsters.Spells.SpellType SpellTypeSpecial { get { return Dungeon.Monsters.Spells.SpellType.Blink; } }
		public override bool SpellCastingUsesWisdom { get { return true; } }
		public override Achievement EscapeAchievment() { return Achievements.DungeonEscapePaladin; }
		public override Achievement KillSolsavexAchievement() { return Achievements.SolsavexPaladin; }
		public override ItemInfo RatCellerArtifact() { return (ItemInfo)Constants.Items.Weapons.Excalibur; }
	
		public Knight(MonsterInfo info, MonsterId id, Level level)  : base(info, id, level) { }
	
		public override void Init()
		{
			base.Init();

			// Health and power pools start at 16 and 2 while the experience level is still 0;
			// level 1 is set only after both are initialised.
			SetExperinceLevel(0);
			Health.Init(16);
			Power.Init(2);
			
			SetExperinceLevel(1);
			
			// The first array holds six values in the order named by the comment below; the second
			// six-entry array is passed alongside it in the same order.
			Attributes = new Attributes(this, 
			                            new int[] { 13, 7, 14, 8, 10, 17 },
			                            new int[] { 30, 15, 15, 10, 20, 10});
		//	Strength, Intelligence, Wisdom, Dexterity, Constitution, Charisma};
			
			Skills = new Skills(this);
            // new Skills(this) has already capped each skill from MaxSkillLevels, so long sword
            // starts at the Basic count of 20 under its Expert cap of 180.
            Skills.SetLevel(Skills.ESkill.WeaponLongSword, Skill.ESkillLevel.Basic);
		}
		
		protected override void GenerateInventory()
		{
			base.GenerateInventory();

			// Each piece is created at the player's Level, identified, and added to Items before
			// it is equipped or wielded, so the equipped item is one the inventory already holds.
			var armor = (Equipment)Item.CreateItem(Constants.Items.Armor.BodyArmor.Chainmail, Level, Item.ItemGenerationType.UncursedOrOneBlessed);
			armor.Identify();
			Items.AddItem(armor);
			armor.Identify();
			Equip(armor);
			
			armor = (Equipment)Item.CreateItem(Constants.Items.Armor.Gloves.Leather, Level, Item.ItemGenerationType.UncursedOrOneBlessed);
			armor.Identify();
			Items.AddItem(armor);
			armor.Identify();
			Equip(armor);

			armor = (Equipment)Item.CreateItem(Constants.Items.Armor.Shields.SmallShield, Level, Item.ItemGenerationType.UncursedOrOneBlessed);
			armor.Identify();
			Items.AddItem(armor);
			armor.Identify();
			Equip(armor);
			
			var weapon = Item.CreateItem(Constants.Items.Weapons.LongSword, Level, Item.ItemGenerationType.UncursedOrOneBlessed);
			weapon.Identify();
			Items.AddItem(weapon);
			weapon.Identify();
			Wield(weapon, false);
			
			// Cherries are the only starting item left unequipped; their stack size comes from
			// Util.RandomBetween(6, 13) and is set before identification and storage.
			var cherries = Item.CreateItem(Constants.Items.Comestibles.Cherry, Level, Item.ItemGenerationType.UncursedOrOneBlessed);
			cherries.Count = Util.RandomBetween(6, 13);
			cherries.Identify();
			Items.AddItem(cherries);
		}
	
		/// <summary>
		/// Levels below 10 gain the sum of two rolls, RandomBetween(1, 8) plus RandomBetween(1, 2);
		/// from level 10 on the gain is a flat 3. For example, level 9 with rolls 5 and 2 gains 7,
		/// while level 10 always gains 3.
		/// </summary>
		public override int HealthGainForLevel(int level)
		{
			if (level < 10) {
				return Util.RandomBetween(1, 8) + Util.RandomBetween(1, 2);
			}
			return 3;
		}
		
		/// <summary>
		/// Draws a random base whose bound is half of current Wisdom plus 1 below experience level
		/// 10, or plus 2 from level 10 on, then adds 2 and scales by 3/2 with integer division.
		/// With Wisdom 14 at level 1 the bound is 7 + 1 = 8, and a draw of 5 gives (5 + 2) * 3 / 2
		/// = 10.
		/// </summary>
		public override int PowerGainForLevel()
		{
			int @base = Util.Random.Next(Attributes.Wisdom.Current / 2 + (ExperienceLevel < 10 ? 1 : 2));
			@base += 2;
			@base = @base * 3 / 2;
			return @base;
		}
		
		/// <summary>
		/// Per-skill caps are read by index i in Skills, so the entries must follow Skills.ESkill
		/// order and number CONST_MAX (36); a shifted entry would cap the wrong skill. Long swords
		/// and lances allow Expert, the highest cap here, while the missile weapons from bow to
		/// boomerang, plus whip and unicorn horn, stay Unskilled.
		/// </summary>
		private readonly static Skill.ESkillLevel[] _MaxSkillLevels = new Skill.ESkillLevel[] {
			Skill.ESkillLevel.Basic,    Skill.ESkillLevel.Basic,    /* Spell Attack, Spell Clerical */
			Skill.ESkillLevel.Unskilled,Skill.ESkillLevel.Unskilled,Skill.ESkillLevel.Unskilled,/* Spell Divination, Spell Enchantment, Spell Escape */
			Skill.ESkillLevel.Basic,    Skill.ESkillLevel.Unskilled,/* Spell Healing, Spell Matter */
			Skill.ESkillLevel.Basic,    Skill.ESkillLevel.Basic,    Skill.ESkillLevel.Skilled,    /* Weapon Dagger, Weapon Knife, Weapon Axe */
			Skill.ESkillLevel.Basic,    Skill.ESkillLevel.Skilled,    Skill.ESkillLevel.Skilled,    /* Weapon Pick Axe, Weapon ShortSword, Weapon BroadSword */
		    Skill.ESkillLevel.Expert,   Skill.ESkillLevel.Skilled,    Skill.ESkillLevel.Basic,      /* Weapon LongSword, Weapon Two Handed, Weapon Scimitar */
			Skill.ESkillLevel.Skilled,  Skill.ESkillLevel.Basic,      Skill.ESkillLevel.Skilled,    /* Weapon Saber, Weapon Club, Weapon Mace */
		    Skill.ESkillLevel.Skilled,  Skill.ESkillLevel.Basic,      Skill.ESkillLevel.Basic,      /* Weapon MorningStar, Weapon Flail, Weapon Hammer */
			Skill.ESkillLevel.Unskilled,Skill.ESkillLevel.Skilled,    Skill.ESkillLevel.Skilled,    /* Weapon Quarter Staff, Weapon Polearms, Weapon Spear */
			Skill.ESkillLevel.Skilled,  Skill.ESkillLevel.Basic,      Skill.ESkillLevel.Expert,     /* Weapon Javelin, Weapon Trident, Weapon Lance */
		    Skill.ESkillLevel.Unskilled,    Skill.ESkillLevel.Unskilled,    Skill.ESkillLevel.Unskilled,  /* Weapon Bow, Weapon Sling, Weapon Cross Bow */
		    Skill.ESkillLevel.Unskilled,    Skill.ESkillLevel.Unskilled,    Skill.ESkillLevel.Unskilled,  /* Weapon Dart, Weapon Shuriken, Weapon Boomerang */
		    Skill.ESkillLevel.Unskilled,    Skill.ESkillLevel.Unskilled,            /* Weapon Whip, Weapon Unicorn Horn */
		};

		public override Skill.ESkillLevel[] MaxSkillLevels { get{ return _MaxSkillLevels; } }

		private static PlayerExtraInfo _extraInfo;
		/// <summary>
		/// Built on first access and then reused by every Knight, since the backing field is
		/// static.
		/// </summary>
		public static PlayerExtraInfo ExtraInfo {
			get {
				if (_extraInfo == null) {
					_extraInfo = new PlayerExtraInfo(EHelpTopic.Paladin);
				}
				return _extraInfo;
			}
		}
		
	}
}
