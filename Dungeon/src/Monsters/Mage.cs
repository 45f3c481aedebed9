/*
 * Sets up the mage player class: skill caps, spell-casting constants including a power
 * regeneration multiplier, achievements, starting stats and skills, and per-level health and power
 * gains. GenerateInventory equips a cloak, wields a blessed staff, and adds three non-Water
 * potions, three random scrolls and a random wand. It also adds the ForceBolt book, learns that
 * spell and sets it as FireSpell, and adds a second spell book of another kind whose spell is
 * force-learned. It then identifies everything in the inventory.
 */
using System;
using System.Linq;
using Dungeon.Items;
using Dungeon.Items.Armor;
using Dungeon.Items.Books;
using Dungeon.Items.Potions;
using Dungeon.Items.Scrolls;
using Dungeon.Items.Wands;
using Dungeon.Monsters.Spells;
using static Dungeon.Skills;
using System.Runtime.Serialization;

namespace Dungeon.Monsters
{
	[DataContract]
	public class Mage : Player
	{
		/// <summary>
		/// Thirty-six caps, shared by every Mage and returned as the same array by MaxSkillLevels.
		/// </summary>
		readonly static Skill.ESkillLevel[] _MaxSkillLevels = {
			Skill.ESkillLevel.Expert, Skill.ESkillLevel.Skilled, Skill.ESkillLevel.Expert, Skill.ESkillLevel.Skilled, 
			Skill.ESkillLevel.Expert, Skill.ESkillLevel.Skilled, Skill.ESkillLevel.Expert, Skill.ESkillLevel.Expert, 
			Skill.ESkillLevel.Skilled, Skill.ESkillLevel.Skilled, Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Basic,
			Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Unskilled, 
			Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Skilled, Skill.ESkillLevel.Basic, Skill.ESkillLevel.Unskilled, 
			Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Expert, Skill.ESkillLevel.Skilled, 
			Skill.ESkillLevel.Basic, Skill.ESkillLevel.Basic, Skill.ESkillLevel.Basic, Skill.ESkillLevel.Unskilled, 
			Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Skilled, Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Expert, 
			Skill.ESkillLevel.Basic, Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Unskilled, Skill.ESkillLevel.Unskilled,
		};
		public override Skill.ESkillLevel[] MaxSkillLevels
		{
			get
			{
				return _MaxSkillLevels;
			}
		}
		private static PlayerExtraInfo _extraInfo;
		public static PlayerExtraInfo ExtraInfo
		{
			get
			{
				if (_extraInfo == null)
				{
					// Built on first read and then reused by all Mages.
					_extraInfo = new PlayerExtraInfo(EHelpTopic.Mage);
				}
				return _extraInfo;
			}
		}
		public override int SpellFailureRateBase
		{
			get
			{
				return 1;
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
				return 10;
			}
		}
		public override int SpellFailureShieldModifier
		{
			get
			{
				return 3;
			}
		}
		public override SpellType SpellTypeSpecial
		{
			get
			{
				return SpellType.MagicMissile;
			}
		}

		public override bool SpellCastingUsesWisdom
		{
			get 
			{
				return false;
			}
		}
		public override int TurnsTillPowerRegenMultiplier
		{
			get
			{
				return 3;
			}
		}

		public override Achievement EscapeAchievment()
		{
			return Achievements.DungeonEscapeMage;
		}

		public override Achievement KillSolsavexAchievement()
		{
			return Achievements.SolsavexMage;
		}

		public override ItemInfo RatCellerArtifact()
		{
			return Constants.Items.Weapons.Magicbane;
		}

		public Mage(MonsterInfo info, MonsterId id, Level level)
			: base(info, id, level)
		{
		}

		public override void Init()
		{
			// Health and Power are set up while the experience level is 0, then the level is set
			// to 1 before attributes and skills are made.
			base.Init();
			SetExperinceLevel(0);

			Health.Init(12);
			Power.Init((5 + Util.DX(3)));
			SetExperinceLevel(1);

			// Two six-entry arrays; in each slot the second value is at least the first.
			Attributes = new Attributes
			(
				this, 
				
				new int[] { 07, 10, 7, 7, 7, 7 },
				new int[] { 10, 30, 10, 20, 20, 10 }
			);

			Skills = new Skills(this);

			Skills.SetLevel(ESkill.SpellAttack, Skill.ESkillLevel.Basic);
			Skills.SetLevel(ESkill.WeaponQuarterStaff, Skill.ESkillLevel.Basic);
		}

		protected override void GenerateInventory()
		{
			base.GenerateInventory();

			{
				Equipment cloak = (Equipment)Item.CreateItem(Constants.Items.Armor.Cloak.MagicResistance, Level, Item.ItemGenerationType.UncursedOrOneBlessed);
				cloak.Identify();
				Items.AddItem(cloak);
				cloak.Identify();
				Equip(cloak);
			}

			{
				// Created with zero enchantment, then given one enchantment and made blessed
				// before it is identified and wielded.
				Item weapon = Item.CreateItem(Constants.Items.Weapons.QuarterStaff, Level, Item.ItemGenerationType.UncursedZeroEnchant);
				weapon.AddEnchantment(1);
				weapon.BUC = BUC.Blessed;
				weapon.Identify();
				Items.AddItem(weapon);
				Wield(weapon, false);
			}

			{
				Potion prev = null;
                Potion p = null;
				// Counts only non-Water potions: a Water draw undoes the increment, so the loop
				// ends once exactly three potions have been added.
				for (var i = 0; i < 3; ++i)
				{
                    // A Water potion rejected on the previous pass gets Count 0 here, so every
                    // rejected Water potion is zeroed before the next draw and is never added.
                    if (prev != null)
                        prev.Count = 0;
                    prev = null;
                    p = ItemGenerator.Instance.CreateRandomPotion(Level, Item.ItemGenerationType.UncursedZeroEnchant);
					if (p.Info == Constants.Items.Potions.Water)
					{
						--i;
                        prev = p;
						continue;
					}
					Items.AddItem(p);
                    p = null;
				}

				Items.AddItem(ItemGenerator.Instance.CreateRandomScroll(Level, Item.ItemGenerationType.UncursedZeroEnchant));
				Items.AddItem(ItemGenerator.Instance.CreateRandomScroll(Level, Item.ItemGenerationType.UncursedZeroEnchant));
				Items.AddItem(ItemGenerator.Instance.CreateRandomScroll(Level, Item.ItemGenerationType.UncursedZeroEnchant));

				// The ForceBolt spell is learned directly rather than read from the book, and it
				// becomes the FireSpell.
				Items.AddItem(Item.CreateItem(Constants.Items.Books.ForceBolt, Level, Item.ItemGenerationType.UncursedZeroEnchant));
				Spells.LearnSpell(SpellType.ForceBolt);
				FireSpell = SpellType.ForceBolt;

				Book book = null;
				// Redraws until the book is not ForceBolt and sets Count 0 on each rejected book,
				// so the second spell differs from the one learned above.
				do
				{
					if (book != null)
						book.Count = 0;
					book = ItemGenerator.Instance.CreateRandomSpellBook(Level, Item.ItemGenerationType.UncursedZeroEnchant);
				}
				while (book.Info == Constants.Items.Books.ForceBolt);
				// The spell is learned before the book joins the inventory.
				book.ForceLearnSpell(this);
				Items.AddItem(book);

				Items.AddItem(ItemGenerator.Instance.CreateRandomWand(Level, Item.ItemGenerationType.UncursedZeroEnchant));
			}
			{
				// Walks an array copy of FlatList, so the loop does not enumerate the live
				// collection while items are identified; this covers every item in Items at this
				// point, including any that base.GenerateInventory added.
				foreach (Item item in Items.FlatList.ToArray())
				{
					item.Identify();
				}
			}
		}

		/// <summary>
		/// Below level 10 the gain is RandomBetween(1, 8) plus RandomBetween(1, 2); from level 10
		/// on it is a flat 2.
		/// </summary>
		public override int HealthGainForLevel(int level)
		{
			if (level < 10)
				return Util.RandomBetween(1, 8) + Util.RandomBetween(1, 2);
			else
				return 2;
		}

		/// <summary>
		/// The pick range grows by one from experience level 12. With Wisdom 10 at level 5, Next(7)
		/// gives 0 to 6, adding 2 gives 2 to 8, and doubling gives 4 to 16; at level 12, Next(8)
		/// raises the top to 18.
		/// </summary>
		public override int PowerGainForLevel()
		{
			int gain = Util.Random.Next(Attributes.Wisdom.Current / 2 + (ExperienceLevel < 12 ? 2 : 3));
			gain += 2;
			gain *= 2;
			return gain;
		}
	}
}
