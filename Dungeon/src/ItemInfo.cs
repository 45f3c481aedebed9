/*
 * Static descriptions of item kinds. ItemInfo holds the name, tile, material, weight, base cost,
 * flags and the ItemCon constructor used to build instances, plus an optional ItemExtraInfo
 * subclass with kind-specific data such as bow bonuses or a book's spell type. The two
 * constructors differ only in whether an ArtifactFallback is supplied. Without it, that field
 * stays null. PotionInfo fixes the potion tile, glass material and a weight of 20, and always ORs
 * Fragile into the flags it is given.
 */
using Dungeon.Items;

namespace Dungeon
{

// basis class for item-specific infos that are added to
// the base infoItem 
public class ItemExtraInfo
{
}

//----------------------------------------------------------------------------------
public class BowExtraInfo : ItemExtraInfo
{
	//----------------------------------------------------------------------------------
	public int UsageRanking;
	/// <summary>
	/// Bow bonuses, with the Elven damage and multishot values kept apart from the ordinary damage
	/// bonus.
	/// </summary>
	public HitBonus HitBonus;
	public DmgFunc DamageBonus;
	public DmgFunc ElvenDamageBonus;
	public int ElvenMultishotBonus;
}
	
//----------------------------------------------------------------------------------
public class BookExtraInfo : ItemExtraInfo
{
	//----------------------------------------------------------------------------------
	public Dungeon.Monsters.Spells.SpellType SpellType;
}
	
//----------------------------------------------------------------------------------
public class ItemInfo
{
	//----------------------------------------------------------------------------------
	public ItemCon Constructor;
	public string Name;
	public ETile Tile;
	public Material Material;
	public int Weight { get; set; }
	public int BaseCost { get; set; }
	public ItemFlags Flags;
	/// <summary>
	/// Set only by the second constructor; null when the first one is used.
	/// </summary>
	public ItemInfo ArtifactFallback;
	/// <summary>
	/// Null unless passed in; because the base class is empty, readers must cast to a subclass such
	/// as BowExtraInfo or BookExtraInfo to get any data from it.
	/// </summary>
	public ItemExtraInfo ExtraInfo;

	//----------------------------------------------------------------------------------
	public ItemInfo(
		string Name,
		ETile Tile,
		Material Material,
		int Weight,
		int BaseCost,
		ItemFlags Flags,
		ItemCon Constructor,
		ItemExtraInfo ExtraInfo = null)
	{
		this.Name = Name;
		this.Tile = Tile;
		this.Material = Material;
		this.Constructor = Constructor;
		this.Weight = Weight;
		this.BaseCost= BaseCost;
		this.Flags = Flags;
		this.ExtraInfo = ExtraInfo;
	}

	//----------------------------------------------------------------------------------
	public ItemInfo(
		string Name,
		ETile Tile,
		Material Material,
		int Weight,
		int BaseCost,
		ItemFlags Flags,
		ItemInfo ArtifactFallback,
		ItemCon Constructor,
		ItemExtraInfo ExtraInfo = null)
	{
		this.Name = Name;
		this.Tile = Tile;
		this.Material = Material;
		this.Constructor = Constructor;
		this.Weight = Weight;
		this.BaseCost= BaseCost;
		this.Flags = Flags;
		this.ArtifactFallback = ArtifactFallback;
		this.ExtraInfo = ExtraInfo;
	}
}

//----------------------------------------------------------------------------------
public class PotionInfo : ItemInfo
{
	//----------------------------------------------------------------------------------
	public PotionInfo (string Name, int BaseCost, ItemFlags Flags, ItemCon Contructor)
		: base( Name, ETile.Potion, Dungeon.Material.Glass, 20, BaseCost, ItemFlags.Fragile | Flags, Contructor)
	{}
}

}
