/*
 * Picks random monsters by difficulty with rarity-weighted odds. MonsterDifficultyGenerator
 * filters MonsterChanceTable once for one difficulty and stores the matching entries along with
 * the sum of their weights. CreateMonster then rolls against that sum and has the level's
 * MonsterLookup build the chosen monster. MonsterGenerator is a singleton that caches one ordinary
 * generator per requested difficulty, while named-mob generators are rebuilt on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dungeon.Monsters
{
	class MonsterDifficultyGenerator
	{
		private int m_difficulty;
		private List<MonsterInfo> m_ListInfo;
		private int m_totalChance;
		private bool m_namedMobs;

		int _maxMonsterDifficulty;
		/// <summary>
		/// Named mobs need an exact match; otherwise a monster fits when its difficulty is at most
		/// the target and more than a sixth of it, so a target of 12 accepts 3 to 12.
		/// </summary>
		private bool IsAcceptableDifficulty(int difficulty)
		{
			if (m_namedMobs)
				return difficulty == m_difficulty;
			else
				return difficulty <= m_difficulty && difficulty * 6 > m_difficulty;
		}

		/// <summary>
		/// Maps rarity to a weight from 0 to 7; NotGenerated entries weigh 0 and can never be
		/// rolled.
		/// </summary>
		private int RarityRateFromEnum(GenerationRarity rarity)
		{
			switch (rarity)
			{
				case GenerationRarity.NotGenerated:
					return 0;
				case GenerationRarity.ExtremelyRare:
					return 1;
				case GenerationRarity.VeryRare:
					return 2;
				case GenerationRarity.QuiteRare:
					return 3;
				case GenerationRarity.Rare:
					return 4;
				case GenerationRarity.Uncommon:
					return 5;
				case GenerationRarity.Common:
					return 6;
				case GenerationRarity.VeryCommon:
					return 7;
				default:
					throw new ArgumentOutOfRangeException("rarity");
			}
		}

		/// <summary>
		/// Found on first use by scanning the table and kept in the field, with 0 meaning not yet
		/// computed.
		/// </summary>
		private int MaxMonsterDifficulty
		{
			get
			{
				if (_maxMonsterDifficulty == 0)
				{
					foreach (MonsterInfo info in Constants.Monsters.MonsterChanceTable)
					{
						if (info.Difficulty > _maxMonsterDifficulty)
							_maxMonsterDifficulty = info.Difficulty;
					}
				}
				Util.Assert(_maxMonsterDifficulty != 0);
                return _maxMonsterDifficulty;
			}
		}

		public MonsterDifficultyGenerator(int difficulty, bool namedMob)
		{
			// Targets above the hardest monster are clamped to it, so the hardest monsters stay
			// acceptable for ordinary picks.
			m_difficulty = Math.Min(difficulty, MaxMonsterDifficulty);
			m_ListInfo = new List<MonsterInfo>(10);
			m_totalChance = 0;
			m_namedMobs = namedMob;
			foreach (MonsterInfo info in Constants.Monsters.MonsterChanceTable)
			{
				if (IsAcceptableDifficulty(info.Difficulty))
				{
					// Named-mob generators keep only entries flagged OutOfDepth.
					if (!namedMob || (info.Flags & MonsterFlags.OutOfDepth) == MonsterFlags.OutOfDepth)
					{
						m_ListInfo.Add(info);
						m_totalChance += RarityRateFromEnum(info.Rarity);
					}
				}
			}
		}

		public MonsterId CreateMonster(Level level)
		{
			// The roll is in 0 to total minus 1, and each weight is subtracted in list order; with
			// weights 6, 2 and 1, a roll of 7 becomes 1 and then -1, which picks the second entry.
			int roll = Util.Random.Next(m_totalChance);
			foreach (MonsterInfo info in m_ListInfo)
			{
				roll -= RarityRateFromEnum(info.Rarity);
				if (roll < 0)
				{
					return level.MonsterLookup.CreateMonster(info, level);
				}
			}
			// Reached when no entry carried a positive weight.
			throw new Exception("Math wrong on RandomCreateMonster. or no monster matching difficulty:"+m_difficulty + " - " + m_namedMobs);
		}
	}

	public sealed class MonsterGenerator
	{
		private Dictionary<int, MonsterDifficultyGenerator> m_Generators;

		#region Singleton
		private MonsterGenerator()
		{
			m_Generators = new Dictionary<int, MonsterDifficultyGenerator>(5);
		}
		static MonsterGenerator Instance
		{
			get
			{
				return MonsterGeneratorNested.instance;
			}
		}
		private class MonsterGeneratorNested
		{
			static MonsterGeneratorNested()
			{
			} // Prevents lazy initialization causing more 
			// expensive constructor generation

			internal static readonly MonsterGenerator instance = new MonsterGenerator();
		}
		#endregion

		private MonsterDifficultyGenerator GetGenerator(int difficulty)
		{
			// Difficulty 0 shares the difficulty 1 generator.
			if (difficulty == 0)
				difficulty = 1; // No special generator for difficulity <= 1
			MonsterDifficultyGenerator generator;
			if (m_Generators.TryGetValue(difficulty, out generator))
			{
				return generator;
			}

			// Cached under the requested difficulty, so each difficulty's table is filtered only
			// once.
			generator = new MonsterDifficultyGenerator(difficulty, false);
			m_Generators.Add(difficulty, generator);
			return generator;
		}

		private MonsterDifficultyGenerator GetNamedMobGenerator(int difficulty)
		{
            if (difficulty == 0)
				difficulty = 1; // No special generator for difficulity <= 1
            return new MonsterDifficultyGenerator(difficulty, true);
		}

		public static MonsterId GetRandomMonster(int difficulty, Level level, bool namedMob = false)
		{
			return Instance.GetRandomMonsterInternal(difficulty, level, namedMob);
		}

		private MonsterId GetRandomMonsterInternal(int difficulty, Level level, bool namedMob)
		{
			MonsterDifficultyGenerator generator = namedMob ? GetNamedMobGenerator(difficulty) : GetGenerator(difficulty);
			if (System.Diagnostics.Debugger.IsAttached)
				return generator.CreateMonster(level);
			else
				return generator.CreateMonster(level);
		}
	}
}
