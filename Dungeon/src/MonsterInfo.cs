/*
 * Static description of a monster kind: generation difficulty and rarity, display data, combat
 * stats, nutrition, resistances, active and passive attacks, the MonCon constructor used to spawn
 * it and optional extra info. Three convenience constructors chain into the first one. A single
 * attack list gets a null passive list. A single Attack, or an Attack plus a passive Attack, is
 * wrapped in a one-element array, and a null Attack stays null. The main constructor copies the
 * values, reduces nutrition for harder kinds and builds new Attacks collections.
 */
using System.Collections.Generic;
using Dungeon.Attacks;
using Dungeon.Monsters;

namespace Dungeon
{

public class MonsterInfo
{
	//----------------------------------------------------------------------------------
	public int Difficulty;
	public MonCon Constructor;
	public Dungeon.GenerationRarity Rarity;
	/// <summary>
	/// Name, Tile, Size, ExtraInfo and both attack collections can only be set inside this class,
	/// while the public fields such as Difficulty or Speed can be changed by any code after
	/// construction.
	/// </summary>
	public string Name { get; private set; }
	public ETile Tile { get; private set; }
	public int ExpLevel;
	public Dungeon.MonsterSize Size { get; private set; }
	public int ExpFromKill;
	public int ArmorClass;
	public int Speed;
	public Dungeon.Groups Group;
	public string Description;
	public Dungeon.MonsterFlags Flags;
	public int Weight;
	public NutritionInfo NutritionInfo;
	public Util.Resistance Resistances;
	public int MagicResistance;
	public ExtraMonsterInfo ExtraInfo { get; private set; }
	public Dungeon.Attacks.Attacks Attacks { get; private set; }
	public Dungeon.Attacks.Attacks PassiveAttacks { get; private set; }

	//----------------------------------------------------------------------------------
	public MonsterInfo(
		int difficulty,
		Dungeon.GenerationRarity rarity,
		string name,
		ETile tile,
		int expLevel,
		int expFromKill, 
		Dungeon.MonsterSize size,
		int armorClass, 
		int speed,
		int weight,
		NutritionInfo nutritionInfo,
		MonsterFlags flags,
		Util.Resistance resistances,
		Dungeon.Groups group,
		IEnumerable<Attack> attacks,
		IEnumerable<Attack> passiveAttacks,
		MonCon constructor,
		int magicResistance,
		string description = "",
		ExtraMonsterInfo extraInfo = null)
	{
		Difficulty = difficulty;
		Rarity = rarity;
		Constructor = constructor;
		Name = name;
		Tile = tile;
		ExpLevel = expLevel;
		Size = size;
		ExpFromKill = expFromKill;
		ArmorClass = armorClass;
		Speed = speed;
		Group = group;
		Description = description;
		Weight = weight;
		// Kinds with difficulty above 5 keep three quarters of the given nutrition, truncated: 100
		// becomes 75 and 55 becomes 41, while difficulty 5 keeps the full amount. The reduced
		// value is written into the passed nutritionInfo before it is stored.
		if (difficulty > 5)
			nutritionInfo.Nutrition = (int)(nutritionInfo.Nutrition * 0.75);
		NutritionInfo = nutritionInfo;
		Flags = flags;
		Resistances = resistances;
		MagicResistance = magicResistance;
		ExtraInfo = extraInfo;
		// Created even when attacks is null, so Attacks is never null and callers can iterate it
		// without checking; given attacks are added one by one in enumeration order.
		Attacks = new Dungeon.Attacks.Attacks();
		if (attacks != null)
		{
			foreach (Attack attack in attacks)
			{
				Attacks.Add(attack);
			}
		}
		// Same rule as for Attacks: an empty collection when no passive attacks are given.
		PassiveAttacks = new Dungeon.Attacks.Attacks();
		if (passiveAttacks != null)
		{
			foreach (Attack passiveAttack in passiveAttacks)
			{
				PassiveAttacks.Add(passiveAttack);
			}
		}
	}

	//----------------------------------------------------------------------------------
	public MonsterInfo(
		int difficulty,
		Dungeon.GenerationRarity rarity,
		string name,
		ETile tile,
		int expLevel,
		int expFromKill, 
		Dungeon.MonsterSize size,
		int armorClass, 
		int speed,
		int weight,
		NutritionInfo nutritionInfo,
		Dungeon.MonsterFlags flags,
		Util.Resistance resistances,
		Dungeon.Groups group,
		IEnumerable<Attack> attacks,
		MonCon constructor,
		int magicResistance,
		string description = "",
		ExtraMonsterInfo extraInfo = null)
		: this(difficulty, rarity, name, tile, expLevel, expFromKill, size, armorClass, speed, weight, nutritionInfo, flags, resistances, group, attacks, (IEnumerable<Attack>)null, constructor, magicResistance, description, extraInfo)
	{
		
	}

	//----------------------------------------------------------------------------------
	public MonsterInfo(
		int difficulty,
		Dungeon.GenerationRarity rarity,
		string name,
		ETile tile,
		int expLevel,
		int expFromKill, 
		Dungeon.MonsterSize size,
		int armorClass, 
		int speed,
		int weight,
		NutritionInfo nutritionInfo,
		Dungeon.MonsterFlags flags,
		Util.Resistance resistances,
		Dungeon.Groups group,
		Attack attack,
		MonCon constructor,
		int magicResistance,
		string description = "",
		ExtraMonsterInfo extraInfo = null)
		:this(difficulty, rarity, name, tile, expLevel, expFromKill, size, armorClass, speed, weight, nutritionInfo, flags, resistances, group, attack == null ? null : new Attack[] { attack }, constructor, magicResistance, description, extraInfo) 
		{}
	
		//----------------------------------------------------------------------------------
	public MonsterInfo(
		int difficulty,
		Dungeon.GenerationRarity rarity,
		string name,
		ETile tile,
		int expLevel,
		int expFromKill, 
		Dungeon.MonsterSize size,
		int armorClass, 
		int speed,
		int weight,
		NutritionInfo nutritionInfo,
		Dungeon.MonsterFlags flags,
		Util.Resistance resistances,
		Dungeon.Groups group,
		Attack attack,
		Attack passiveAttack,
		MonCon constructor,
		int magicResistance,
		string description = "",
		ExtraMonsterInfo extraInfo = null)
		: this(difficulty, rarity, name, tile, expLevel, expFromKill, size, armorClass, speed, weight, nutritionInfo, flags, resistances, group, attack == null ? null : new Attack[] { attack }, passiveAttack == null ? null : new Attack[] { passiveAttack }, constructor, magicResistance, description, extraInfo) 
		{}
}

}
