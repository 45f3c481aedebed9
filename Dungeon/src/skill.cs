/*
 * Tracks weapon and spell proficiency as a growing count per skill, with the level read off fixed
 * thresholds and the count capped by a per-class maximum. Skills owns one Skill per ESkill value,
 * and that integer value indexes the SkillLevels array, SkillInfoTable and a player's
 * MaxSkillLevels, so all three must share one order. Excersise raises a count up to Max and
 * reports level changes through a message and through PropertyChanged events for bound views.
 * State travels through the DataContract members or through a newline-separated list of counts;
 * the text form carries no caps, so PostSerializeFixup must restore them from the player.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Dungeon
{
	/// <summary>
	/// Static text for one skill; Description is filled in only for the spell entries.
	/// </summary>
	public class SkillInfo
	{
		public string Description { get; set; }
		public string Name { get; set; }
		public string GainMessage;
		public Skills.ESkill Type;
	}

	/// <summary>
	/// Descripion of Skill.
	/// </summary>
	[DataContract]
	public class Skill : INotifyPropertyChanged
	{
		/// <summary>
		/// Values 0 to 5 double as indexes into LevelFromCount, so adding a level needs a matching
		/// threshold.
		/// </summary>
		public enum ESkillLevel
		{
			Unskilled = 0,
			Basic,
			Skilled,
			Expert,
			Master,
			GrandMaster,
		}
		#region PropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;

	    public void NotifyPropertyChanged(string propertyName)
	    {
	        // Copying the delegate first means a handler removed between the null check and the
	        // call cannot leave a null to invoke.
	        var handler = PropertyChanged;
	        if (handler != null)
	            handler(this, new PropertyChangedEventArgs(propertyName));
	    }
		#endregion

		[DataMember]
		public Skills.ESkill SkillType;

		/// <summary>
		/// Looks up by the numeric SkillType and relies on SkillInfoTable being in ESkill order.
		/// </summary>
		private SkillInfo Info { get { return SkillInfoTable[(int)SkillType]; } }

	    public string Name { get { return Info.Name; } }
	    private int _current;
	    public int Current
	    {
	        get
	        {
	            return _current;
	        }
	        private set
	        {
	            _current = value;
	            // IsMax is derived from Current, so its change is announced here as well.
	            NotifyPropertyChanged("Current");
                NotifyPropertyChanged("IsMax");
	        }
	    }

		/// <summary>
		/// Exposes the private setter to serialization under the name Current; EmitDefaultValue =
		/// false leaves a zero count out of the output.
		/// </summary>
		[DataMember(Name = "Current", EmitDefaultValue = false)]
		public int SerializeCurrent { get { return Current; } set { Current = value; } }

		public int Max
		{
	        get { return _max; }
	        private set
	        {
	            _max = value;
	            NotifyPropertyChanged("Max");
	        }
		}

		[DataMember(Name = "Max", EmitDefaultValue = false)]
		public int SerialiszeMax { get { return Max; } set { Max = value; } }

		private int _max;
	    /// <summary>
	    /// Keeps the level last passed to SetMax, while Max holds the matching count.
	    /// </summary>
	    public ESkillLevel _testingMax;
		/// <summary>
		/// Converts a cap level to its threshold count. Unskilled maps to 0, which is raised to 1,
		/// and NextSkillLevel treats that 1 as a skill that cannot be improved; Expert, for
		/// example, gives Max = 180.
		/// </summary>
		public void SetMax(ESkillLevel level)
		{
		    _testingMax = level;
			Max = LevelFromCount[(int)level];
			if (Max == 0)
				Max = 1;
		}

	    /// <summary>
	    /// With Current 50 and Max 180 the level is Basic, so this returns Skilled and NextLevelUp
	    /// returns 80; clamping at GrandMaster keeps NextLevelUp's index within LevelFromCount.
	    /// </summary>
	    public ESkillLevel NextSkillLevel
	    {
	        get
	        {
            if (Max == Current || Max == 1)
                return SkillLevel;   // If we're full or if this skill can't be improved just return our current level.

            var from = GetLevel();
            if (from == ESkillLevel.GrandMaster)
                from = ESkillLevel.Master;  // Hack so we don't go above GrandMaster.
	            return from + 1;
	        }
	    }

	    /// <summary>
	    /// Minimum count for each ESkillLevel by index: 20 reaches Basic, 80 Skilled, 180 Expert,
	    /// 320 Master and 500 GrandMaster.
	    /// </summary>
	    private static int[] LevelFromCount = new int[] { 0, 20, 80, 180, 320, 500 };

		public int NextLevelUp
		{
	        get
	        {
	            return LevelFromCount[(int)NextSkillLevel];
	        }
		}

		/// <summary>
		/// Count at which the current level began, for example 20 for any count from 20 to 79.
		/// </summary>
		public int LevelBase { get { return LevelFromCount[(int)GetLevel()]; } }

		public bool IsMax { get { return Current == Max; } }

	    /// <summary>
	    /// These properties are computed and have no setters, so nothing else raises their change
	    /// events; callers raise them after a level change.
	    /// </summary>
	    private void NotifyLevelChangedProperties()
	    {
            NotifyPropertyChanged("SkillLevel");
            NotifyPropertyChanged("NextSkillLevel");
            NotifyPropertyChanged("NextLevelUp");
            NotifyPropertyChanged("LevelBase");
            NotifyPropertyChanged("IsMax");
	    }

	    public ESkillLevel SkillLevel { get { return GetLevel(); } }


		public void SetLevel(ESkillLevel level)
		{
			// Puts Current at the level's threshold without comparing it to Max, unlike Excersise;
			// Basic gives 20.
			Current = LevelFromCount[(int)level];
	        NotifyLevelChangedProperties();
		}

		/// <summary>
		/// Returns null for weapon skills, whose table entries set no Description.
		/// </summary>
		public static string GetSkillDescription(Skills.ESkill skill)
		{
			return SkillInfoTable[(int)skill].Description;
		}

		#region Experience / Training
	    /// <summary>
	    /// Name, GainMessage
	    /// </summary>
	    public static readonly SkillInfo[] SkillInfoTable = new SkillInfo[] {
			// Spell Attack
			new SkillInfo() { Description="Attack", Name="Attack Spells", GainMessage="at attack spells.", Type = Skills.ESkill.SpellAttack },
			// Spell Clerical
			new SkillInfo() { Description="Clerical", Name="Clerical Spells", GainMessage="at clerical spells.", Type = Skills.ESkill.SpellClerical },
			// Spell Divination
			new SkillInfo() { Description="Divination", Name="Divination Spells", GainMessage="at divination spells.", Type = Skills.ESkill.SpellDivination },
			// Spell Enchantment
			new SkillInfo() { Description="Enchantment", Name="Enchantment Spells", GainMessage="at enchantment spells.", Type = Skills.ESkill.SpellEnchantment }, 
			// Spell Escape
			new SkillInfo() { Description="Escape", Name="Escape Spells", GainMessage="at escape spells.", Type = Skills.ESkill.SpellEscape }, 
			// Spell Healing
			new SkillInfo() { Description="Healing", Name="Healing Spells", GainMessage="at healing spells.", Type = Skills.ESkill.SpellHealing }, 
			// Spell Matter
			new SkillInfo() { Description="Matter", Name="Matter Spells", GainMessage="at matter spells.", Type = Skills.ESkill.SpellMatter },
			// Weapon Dagger
			new SkillInfo() { Name="Daggers", GainMessage="with daggers.", Type = Skills.ESkill.WeaponDagger },
			// Weapon Knife
			new SkillInfo() { Name="Knives", GainMessage="with knives.", Type = Skills.ESkill.WeaponKnife }, 
			// Weapon Axe
			new SkillInfo() { Name="Axes", GainMessage="with axes.", Type = Skills.ESkill.WeaponAxe }, 
			// Weapon PickAxe
			new SkillInfo() { Name="Pick-Axes", GainMessage="with pick-axes.", Type = Skills.ESkill.WeaponPickAxe }, 
			// Weapon ShortSword
			new SkillInfo() { Name="Short Swords", GainMessage="with short swords.", Type = Skills.ESkill.WeaponShortSword }, 
			// Weapon BroadSword
			new SkillInfo() { Name="Broad Swords", GainMessage="with broad swords.", Type = Skills.ESkill.WeaponBroadSword },  
			// Weapon LongSword
			new SkillInfo() { Name="Long Swords", GainMessage="with long swords.", Type = Skills.ESkill.WeaponLongSword }, 
			// Weapon TwoHandedSword
			new SkillInfo() { Name="Two-Handed Swords", GainMessage="with two-handed swords.", Type = Skills.ESkill.WeaponTwoHandedSword }, 
			// Weapon Scimitar
			new SkillInfo() { Name="Scimitars", GainMessage="with scimitars.", Type = Skills.ESkill.WeaponScimitar }, 
			// Weapon Saber
			new SkillInfo() { Name="Sabers", GainMessage="with sabers.", Type = Skills.ESkill.WeaponSaber }, 
			// Weapon Club
			new SkillInfo() { Name="Clubs", GainMessage="with clubs.", Type = Skills.ESkill.WeaponClub }, 
			// Weapon Mace
			new SkillInfo() { Name="Maces", GainMessage="with maces.", Type = Skills.ESkill.WeaponMace }, 
			// Weapon MorningStar
			new SkillInfo() { Name="Morning Stars", GainMessage="with morning stars.", Type = Skills.ESkill.WeaponMorningStar }, 
			// Weapon Flail
			new SkillInfo() { Name="Flails", GainMessage="with flails.", Type = Skills.ESkill.WeaponFlail }, 
			// Weapon Hammer
			new SkillInfo() { Name="Hammers", GainMessage="with hammers.", Type = Skills.ESkill.WeaponHammer }, 
			// Weapon QuarterStaff
			new SkillInfo() { Name="Quarterstaves", GainMessage="with quarterstaves.", Type = Skills.ESkill.WeaponQuarterStaff }, 
			// Weapon PolearmsAxe
			new SkillInfo() { Name="Polearms", GainMessage="with polearms.", Type = Skills.ESkill.WeaponPolearms }, 
			// Weapon SpearAxe
			new SkillInfo() { Name="Spears", GainMessage="with spears.", Type = Skills.ESkill.WeaponSpear }, 
			// Weapon Javelin
			new SkillInfo() { Name="Javelins", GainMessage="with javelins.", Type = Skills.ESkill.WeaponJavelin }, 
			// Weapon Trident
			new SkillInfo() { Name="Tridents", GainMessage="with tridents.", Type = Skills.ESkill.WeaponTrident }, 
			// Weapon Lance
			new SkillInfo() { Name="Lances", GainMessage="with lances.", Type = Skills.ESkill.WeaponLance }, 
			// Weapon Bow
			new SkillInfo() { Name="Bows", GainMessage="with bows.", Type = Skills.ESkill.WeaponBow }, 
			// Weapon Sling
			new SkillInfo() { Name="Slings", GainMessage="with slings.", Type = Skills.ESkill.WeaponSling }, 
			// Weapon CrossBow
			new SkillInfo() { Name="Crossbows", GainMessage="with crossbows.", Type = Skills.ESkill.WeaponCrossBow }, 
			// Weapon Dart
			new SkillInfo() { Name="Darts", GainMessage="with darts.", Type = Skills.ESkill.WeaponDart }, 
			// Weapon Shuriken
			new SkillInfo() { Name="Shurikens", GainMessage="with shurikens.", Type = Skills.ESkill.WeaponShuriken }, 
			// Weapon Boomerang
			new SkillInfo() { Name="Boomerangs", GainMessage="with boomerangs.", Type = Skills.ESkill.WeaponBoomerang }, 
			// Weapon Whip
			new SkillInfo() { Name="Whips", GainMessage="with whips.", Type = Skills.ESkill.WeaponWhip }, 
			// Weapon UnicornHorn
			new SkillInfo() { Name="Unicorn horns", GainMessage="with unicorn horns.", Type = Skills.ESkill.WeaponUnicornHorn },
		};

		/// <summary>
		/// Gives the phrase placed after "You feel" in the level-up message; a value outside the
		/// enum reaches the assert.
		/// </summary>
		private static string GainMessageForSkillLevel(ESkillLevel level)
		{
			switch (level)
			{
                case ESkillLevel.Unskilled:
					return "unskilled";
                case ESkillLevel.Basic:
					return "somewhat skilled";
                case ESkillLevel.Skilled:
					return "skilled";
                case ESkillLevel.Expert:
					return "expertly skilled";
                case ESkillLevel.Master:
					return "masterly";
                case ESkillLevel.GrandMaster:
					return "grandmasterly";
			}

			Util.Assert (false, "UnknownSkillLevel");
			return "";
		}

		/// <summary>
		/// Returns one below the index of the first threshold above Current. For Current 85,
		/// thresholds 0, 20 and 80 are not above it and 180 sits at index 3, giving Skilled (2);
		/// counts of 500 or more fall through to GrandMaster.
		/// </summary>
		public ESkillLevel GetLevel()
		{
			for (int i = 0; i < LevelFromCount.Length; ++i)
			{
				if (LevelFromCount[i] > Current)
				{
					return (ESkillLevel)(i - 1);
				}
			}
			return ESkillLevel.GrandMaster;
		}

		/// <summary>
		/// Compares the level before and after the clamped increase, so a gain that stops at the
		/// cap still reports a level change. For long swords with Current 15, Max 180 and amount
		/// 10, Current becomes 25, the level moves from Unskilled to Basic and the message reads
		/// "You feel somewhat skilled with long swords."
		/// </summary>
		public void Excersise(int amount)
		{
			var level = GetLevel();
			Current += amount;
			if (Current > Max)
			{
				Current = Max;
			}
			if (GetLevel() != level)
			{
				Util.ShowMessage(string.Format("You feel {0} {1}", GainMessageForSkillLevel(GetLevel()), Info.GainMessage));
                NotifyLevelChangedProperties();
			}
		}
		#endregion
	}

	/// <summary>
	/// Description of Skills.
	/// </summary>
	[DataContract]
	public class Skills
	{
		/// <summary>
		/// The explicit values are array indexes shared by SkillLevels, SkillInfoTable and each
		/// player's MaxSkillLevels; CONST_MAX follows the last value, which makes it the count, 36.
		/// </summary>
		public enum ESkill
		{
			// Spell
			SpellAttack = 0,
			SpellClerical = 1,
			SpellDivination = 2,
			SpellEnchantment = 3,
			SpellEscape = 4,
			SpellHealing = 5,
			SpellMatter = 6,
			// Weapons
			WeaponDagger = 7,
			WeaponKnife = 8,
			WeaponAxe = 9,
			WeaponPickAxe = 10,
			WeaponShortSword = 11,
			WeaponBroadSword = 12,
			WeaponLongSword = 13,
			WeaponTwoHandedSword = 14,
			WeaponScimitar = 15,
			WeaponSaber = 16,
			WeaponClub = 17,
			WeaponMace = 18,
			WeaponMorningStar = 19,
			WeaponFlail = 20,
			WeaponHammer = 21,
			WeaponQuarterStaff = 22,
			WeaponPolearms = 23,
			WeaponSpear = 24,
			WeaponJavelin = 25,
			WeaponTrident = 26,
			WeaponLance = 27,
			WeaponBow = 28,
			WeaponSling = 29,
			WeaponCrossBow = 30,
			WeaponDart = 31,
			WeaponShuriken = 32,
			WeaponBoomerang = 33,
			WeaponWhip = 34,
			WeaponUnicornHorn = 35,
			// makes sizing things easier.
			CONST_MAX,
		}

		private Skill[] SkillLevels;

		[DataMember(Name = "Levels")]
		public Skill[] SerializeSkillLevels { get { return SkillLevels; } set { SkillLevels = value; } } 

		public string SerializeSkills()
		{
			// Writes only each Current, one per line in enum order; caps are not included.
			return string.Join("\n", SkillLevels.Select(a => a.Current));
		}
		
		/// <summary>
		/// Expects at least CONST_MAX lines. A missing line makes ReadLine return null and
		/// int.Parse throw, as it also does for non-numeric text. Because the result is built with
		/// a null player, every skill has Max 0 until PostSerializeFixup sets the caps.
		/// </summary>
		public static Skills DeserializeSkills(string value)
		{
			var string_reader = new StringReader(value);
			var skills = new Skills(null);
			for(int i = 0 ; i < (int)ESkill.CONST_MAX; i++)
			{
				var skill_value = int.Parse(string_reader.ReadLine());
				skills.SkillLevels[i].SerializeCurrent = skill_value;
			}
			
			return skills;
		}
		
		/// <summary>
		/// Re-derives every cap from the player's class table; Current is not clamped to the new
		/// Max.
		/// </summary>
		public void PostSerializeFixup(Player player)
		{
			for (int i = 0; i < (int)ESkill.CONST_MAX; ++i)
			{
				SkillLevels[i].SetMax(player.MaxSkillLevels[i]);
			}
		}
		
		public Skill.ESkillLevel GetLevel(ESkill skill)
		{
			return SkillLevels[(int)skill].GetLevel();
		}
		
		public void Excersise(ESkill skill, int amount)
		{
			SkillLevels[(int)skill].Excersise(amount);
		}

		/// <summary>
		/// Yields the stored Skill objects themselves in enum order, so changes through them affect
		/// this Skills.
		/// </summary>
		public IEnumerable<Skill> AllSkills() { return SkillLevels.AsEnumerable(); }
		
		/// <summary>
		/// A null player, as used by DeserializeSkills, leaves every Max at 0, so Excersise would
		/// clamp counts to 0 until caps are set.
		/// </summary>
		public Skills(Player player)
		{
			SkillLevels = new Skill[(int)ESkill.CONST_MAX];
			for (int i = 0; i < (int)ESkill.CONST_MAX; ++i)
			{
				SkillLevels[i] = new Skill();
				SkillLevels[i].SkillType = (Skills.ESkill)i;
				if (player != null) {
					SkillLevels[i].SetMax(player.MaxSkillLevels[i]);
				}
			}
		}
		
		public void SetMax(ESkill skill, Skill.ESkillLevel level)
		{
			SkillLevels[(int)skill].SetMax(level);
		}
		
		public void SetLevel(ESkill skill, Skill.ESkillLevel level)
		{
			SkillLevels[(int)skill].SetLevel(level);
		}
	}
}
