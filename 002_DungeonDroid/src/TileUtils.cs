using Android.Graphics;
using Android.Widget;
using Dungeon;

namespace DungeonDroid
{
	public class TileUtils
	{
		/// <summary>
		/// Maps a tile kind to its drawable resource id. Several tiles share one picture, and some
		/// resource names differ from the tile names; the mapping is the switch itself, not a
		/// naming rule. Adding an ETile value without a case here falls through to the default
		/// branch.
		/// </summary>
		public static int DrawableIdFromTile(ETile tile)
		{
			switch(tile)
			{
			case ETile.MiscSatyr: return Resource.Drawable.UI_16x16_Boss_Satyr;
			case ETile.Monster_Crimson_Wretch:return Resource.Drawable.Monster_Crimson_Wretch;
			case ETile.Consumable_Loot_Slowing_Agent: return Resource.Drawable.Consumable_Loot_Slowing_Agent;
			case ETile.Consumable_Loot_Speed_Agent: return Resource.Drawable.UI_16x16_Speed_Agent;
			case ETile.Consumable_Loot_Elixir: return Resource.Drawable.Consumable_Loot_Elixir;
			case ETile.Consumable_Loot_Sanguine_Elixir:return Resource.Drawable.UI_16x16_Sanguine_Elixir;
			case ETile.MiscSkelRight:return Resource.Drawable.Misc_SkelBone_Right;
			case ETile.MiscSkelLeft:return Resource.Drawable.Misc_SkelBone_Left;
			case ETile.MiscBatBone:return Resource.Drawable.BatBone;
			case ETile.MiscCybex:return Resource.Drawable.Misc_Cybex;
			case ETile.TileUrGlyph:return Resource.Drawable.TileUrGlyph;
			case ETile.Monster_Chimera: return Resource.Drawable.Monster_Chimera;
			case ETile.Dungeon_Heart: return Resource.Drawable.Dungeon_Heart;
			case ETile.Dungeon_Altar: return Resource.Drawable.Dungeon_Altar;
			case ETile.Dungeon_Forge:return Resource.Drawable.Dungeon_Forge;
			case ETile.Dungeon_Statue:return Resource.Drawable.Dungeon_Statue;
			case ETile.Dungeon_Fountain:return Resource.Drawable.Dungeon_Fountain;
			case ETile.TileTreasureChestOpen:return Resource.Drawable.TileTreasureChestOpen;
			case ETile.TilePyramidWand:return Resource.Drawable.TilePyramidWand;
			case ETile.TilePyramidShield: return Resource.Drawable.TilePyramidShield;
			case ETile.TilePyramidArmor: return Resource.Drawable.TilePyramidArmor;
			case ETile.TilePyramidHelmet:return Resource.Drawable.TilePyramidHelmet;
			case ETile.TileRuby:return Resource.Drawable.TileRuby;
			case ETile.TilePyramidSword:return Resource.Drawable.TilePyramidSword;
			case ETile.TilePyramidBoots: return Resource.Drawable.TilePyramidBoots;
			case ETile.TilePyramidGauntlets:return Resource.Drawable.TilePyramidGauntlets;
			case ETile.TilePyramid:return Resource.Drawable.TilePyramid;
			case ETile.Monster_Jinn: return Resource.Drawable.UI_16x16_Boss_Jinn;
			case ETile.TileContainerGlass:return Resource.Drawable.TileContainerGlass;
			case ETile.TileContainerFountain:return Resource.Drawable.TileContainerFountain;
			case ETile.Weapon_Sword_of_Serendipity:return Resource.Drawable.Weapon_Sword_of_Serendipity;
			case ETile.Weapon_Claw:return Resource.Drawable.Weapon_Claw;
			case ETile.Boss_Vampire_Full:return Resource.Drawable.Boss_Vampire_Full;
			case ETile.Monster_Specter: return Resource.Drawable.Monster_Specter_Full;
			case ETile.Weapon_Vampiric_Blade:return Resource.Drawable.Weapon_Vampiric_Blade;
			case ETile.Consumable_Hardened_Skin_Potion:return Resource.Drawable.Consumable_Hardened_Skin_Potion;
			case ETile.Consumable_Glass_Potion:return Resource.Drawable.Consumable_Misc_GlassElixir;
			case ETile.Consumable_Harden_Armor_Potion:return Resource.Drawable.Consumable_Harden_Armor_Potion;
			case ETile.Consumable_Harden_Boots_Potion:return Resource.Drawable.Consumable_Harden_Boots_Potion;
			case ETile.Consumable_Harden_Gauntlets_Potion:return Resource.Drawable.Consumable_Harden_Gauntlets_Potion;
			case ETile.Consumable_Harden_Helmet_Potion: return Resource.Drawable.Consumable_Harden_Helmet_Potion;
			case ETile.Consumable_Harden_Sword_Potion: return Resource.Drawable.Consumable_Harden_Sword_Potion;
			case ETile.Consumable_Glass_Armor_Potion:return Resource.Drawable.Consumable_Harden_Glass_Armor_Potion;
			case ETile.Consumable_Glass_Boots_Potion:return Resource.Drawable.Consumable_Harden_Glass_Boots_Potion;
			case ETile.Consumable_Glass_Gauntlets_Potion: return Resource.Drawable.Consumable_Harden_Glass_Gauntlets_Potion;
			case ETile.Consumable_Glass_Helmet_Potion:return Resource.Drawable.Consumable_Harden_Glass_Helmet_Potion;
			case ETile.Consumable_Glass_Skin_Potion:return Resource.Drawable.Consumable_Harden_Glass_Skin_Potion;
			case ETile.Consumable_Glass_Sword_Potion:return Resource.Drawable.Consumable_Harden_Glass_Sword_Potion;
			case ETile.TTheBusyBeaver:return Resource.Drawable.TTheBusyBeaver;
			case ETile.TMimic:return Resource.Drawable.TMimic;
			case ETile.TileDung_Dark_Left:return Resource.Drawable.DungeonSidesDarkLeft;
			case ETile.TileDung_Dark_Right:return Resource.Drawable.DungeonSidesDarkRight;
			case ETile.TTrapSpikes: return Resource.Drawable.Trap_Spikes;
			case ETile.TTrapTriggered: return Resource.Drawable.Trap_Trigger;
			case ETile.TTrapPit: return Resource.Drawable.Trap_Pit;
			case ETile.TTrapSlowingField:return Resource.Drawable.Trap_Slow_Field;
			case ETile.TTrapCasting:return Resource.Drawable.TTrapSecretYellow;
			case ETile.Consumable_Strength_Aug:return Resource.Drawable.UI_16x16_Str_Aug_Agent;
			case ETile.TTrapCurses:return Resource.Drawable.TTrapCurses;
			case ETile.TTrapSlapper:return Resource.Drawable.TTrapSlapper;
			case ETile.TFoolsHood: return Resource.Drawable.Artifact_Fools_Hood;
			case ETile.Monster_Troll:return Resource.Drawable.UI_16x16_Boss_Troll;
			case ETile.TileDung_Top_Left:return Resource.Drawable.DungeonTopLeft;
			case ETile.TileDung_Top_Right:return Resource.Drawable.DungeonTopRight;
			case ETile.TileDung_Bottom_Left:return Resource.Drawable.DungeonBottomLeft;
			case ETile.TileDung_Bottom_Right:return Resource.Drawable.DungeonBottomRight;
			case ETile.TileDung_Side:return Resource.Drawable.DungeonSideRight;
			case ETile.TileCurseTrig: return Resource.Drawable.Trap_Curse_Trigger;
			case ETile.TileContainerWooden: return Resource.Drawable.TileContainerWooden;
			case ETile.TileContainerSteel:return Resource.Drawable.TileContainerSteel;
			case ETile.Monster_Bone_Fiend:return Resource.Drawable.Monster_Boss_Bonefiend;
			case ETile.TileFog:return Resource.Drawable.DarkFog;
			// Armor_Hide_Vest and Armor_Liquescent_Plate both resolve to Armor_LiquescentPlate, so
			// the two look the same on the map.
			case ETile.Armor_Hide_Vest:return Resource.Drawable.Armor_LiquescentPlate;
			case ETile.Armor_Ancient_Robe:return Resource.Drawable.Armor_AncientVenom_Robe;
			case ETile.Armor_Discarded_Fatigues:return Resource.Drawable.Armor_Discarded_Fatigues;
			case ETile.Armor_Gives_A_Damn:return Resource.Drawable.Armor_Gives_a_Damn;
			case ETile.Armor_Insect_Carapace:return Resource.Drawable.Armor_Insect_Carapace;
			case ETile.Armor_Liquescent_Plate:return Resource.Drawable.Armor_LiquescentPlate;
			case ETile.Armor_Ooze_Vest:return Resource.Drawable.Armor_Ooze_Vest;
			case ETile.Armor_Postmans_Pouch:return Resource.Drawable.Armor_Waist_Pack;
			case ETile.Armor_Skin_Tunic:return Resource.Drawable.Armor_Skins_Tunic;
			case ETile.Consumable_Mana_Potion:return Resource.Drawable.Consumable_Mana_Potion;
			case ETile.Consumable_Melee_Damaging_Potion:return Resource.Drawable.Consumable_Melee_Damage_Potion;
			case ETile.Consumable_Melee_Enchanting_Potion:return Resource.Drawable.Consumable_Melee_Enchant_Potion;
			case ETile.Consumable_Rare_Healing_Potion:return Resource.Drawable.Consumable_HealingPotion;
			case ETile.Artifact_Arcane_Gauntlets:return Resource.Drawable.Artifact_Arcane_Gauntlets;
			case ETile.Artifact_Arcane_Muffs:return Resource.Drawable.Artifact_Arcane_Muffs;
			case ETile.Artifact_Lifegem:return Resource.Drawable.Artifact_Lifegem;
			case ETile.Dungeon_IceCube: return Resource.Drawable.Dungeon_Ice;
			case ETile.Artifact_SkulledShield:return Resource.Drawable.SkulledShield;
			case ETile.Artifact_Iron_Horns:return Resource.Drawable.Artifact_Iron_Horns;
			case ETile.Meta_Shadow_Left:return Resource.Drawable.Misc_MetaShadowLeft;
			case ETile.Meta_Shadow_Right:return Resource.Drawable.Misc_MetaShadowRight;
			case ETile.Weapon_Bones_Dagger:return Resource.Drawable.Weapon_Bones_Dagger;
			case ETile.Weapon_Rusty_Sword:return Resource.Drawable.Weapon_Rusty_Sword;
			case ETile.Weapon_Warhammer:return Resource.Drawable.Weapon_Warhammer;
			case ETile.Trap_Poison: return Resource.Drawable.Trap_Poison_Allover;
			case ETile.Trap_Exploding: return Resource.Drawable.Trap_Exploding;
			case ETile.Trap_Pit_Trigger: return Resource.Drawable.Trap_Pit_Trigger;
			// ExplosionAll and ExplosionPop share TileXplode; the two explosion kinds cannot be
			// told apart by picture.
			case ETile.ExplosionAll:return Resource.Drawable.TileXplode;
			case ETile.Monster_Angel_Of_Death_Not_Done:return Resource.Drawable.UI_16x16_Big_Boss_Angel_Of_Death;
			case ETile.Monster_Big_Boss_Upper: return Resource.Drawable.UI_16x16_Big_Boss_Angel_Of_Death_Up;
			case ETile.TDexterGauntlets: return Resource.Drawable.TDexterGauntlets;
			case ETile.TAnkhOfAntiquity:return Resource.Drawable.TAnkhOfAntiquity;
			case ETile.THellBent:return Resource.Drawable.THellBent_Boot;
			case ETile.TVigilantHelm:return Resource.Drawable.TVigilantHelm;
			case ETile.MiscSilverKeyHole: return Resource.Drawable.Artifact_Silver_Keyhole_Release;
			case ETile.TTrapTier3Corpse:return Resource.Drawable.TTrapTier3Corpse;
			case ETile.TileLilyPad:return Resource.Drawable.TileLilyPad;
			case ETile.TFlameShield:return Resource.Drawable.TFlameShield;
			case ETile.ExplosionPop:return Resource.Drawable.TileXplode;
			case ETile.TFrozenGem: return Resource.Drawable.Small_Icon_Forzen_Gem;
			case ETile.TTrapHiddenExplosive:return Resource.Drawable.TTrapSecretExplosive;
			case ETile.TTrapSecretFire:return Resource.Drawable.TTrapSecretFire;
			case ETile.TTrapSecretShields:return Resource.Drawable.TTrapSecretShields;
			case ETile.TTrapSecretKeys:return Resource.Drawable.TSecretTrapKeys;
			case ETile.TDripTrap:return Resource.Drawable.TDripTrap;
			case ETile.TTrapSplitting:return Resource.Drawable.TTrapSplitting;
			case ETile.TTrapSecretGold:return Resource.Drawable.Trap_Secret_Gold;
			case ETile.Teleporter:return Resource.Drawable.Dungeon_Warp_Circle;
			// All three mysterious cube tiles use one drawable, so they look identical on the map.
			case ETile.TMysteriousCube:return Resource.Drawable.TMysteriousCube;
			case ETile.TMysteriousCube2:return Resource.Drawable.TMysteriousCube;
			case ETile.TMysteriousCube3:return Resource.Drawable.TMysteriousCube;
			case ETile.TileDoorLeft:return Resource.Drawable.DungeonDoorLeft;
			case ETile.TileColaPuka:return Resource.Drawable.TileColaPuka;
			case ETile.TVampiricChalice: return Resource.Drawable.TVampiricChalice;
			// Empty is not meant to be drawn. The assert flags the call, and a placeholder circle
			// is still returned so the caller always gets a valid resource id.
			case ETile.Empty:
				Util.Assert(false, "someone is trying to set ETile.Empty to a drawable?");
				return Resource.Drawable.UI_16x16_Circle_Border;
			case ETile.TSilverKey:return Resource.Drawable.TSilverKey;
			case ETile.TKeyRing:return Resource.Drawable.TKeyRing;
			case ETile.TileMine: return Resource.Drawable.TTrapNormal;
			case ETile.TileFatigue: return Resource.Drawable.TileFatigue;
			case ETile.Consumable_Loot_Stoneskin_Rod: return Resource.Drawable.Consumable_Loot_Stoneskin_Rod;
			case ETile.Consumable_Loot_Water_Dispeller: return Resource.Drawable.Consumable_Loot_Water_Dispeller;
			case ETile.Consumable_Loot_Orb_of_Elasticity:return Resource.Drawable.Consumable_Loot_Orb_of_Elasticity;
			case ETile.Consumable_Loot_Reinforced_Earth: return Resource.Drawable.Consumable_Loot_Reinforced_Earth;
			case ETile.Monster_Man_Eater: return Resource.Drawable.Monster_Man_Eater;
			case ETile.Monster_Hollow_Mage: return Resource.Drawable.Monster_Hollow_Mage;
			case ETile.Monster_Mimic:return Resource.Drawable.Monster_Mimic;
			case ETile.Monster_Mimic_Awake:return Resource.Drawable.Monster_Mimic_Awake;
			// The awake and sleeping quest mimics share one drawable, unlike the plain mimic,
			// which has separate awake and asleep pictures.
			case ETile.Monster_Mimic_Awake_Quest:return Resource.Drawable.Monster_Mimic_Quest;
			case ETile.Monster_Mimic_Quest:return Resource.Drawable.Monster_Mimic_Quest;
			case ETile.TTrapSlowingFieldFull:return Resource.Drawable.TTrapSlowingFieldFull;
			case ETile.TBadgeHonesty:return Resource.Drawable.Artifact_Badge_Of_Honesty;
			case ETile.Boss_Key: return Resource.Drawable.UI_16x16_Key_Boss;
			case ETile.MiscSilverKeyTop:return Resource.Drawable.Small_Silver_Key_Target_Release;
			case ETile.MiscSilverKeyBottom:return Resource.Drawable.Small_Silver_Key_Center_Release;
			case ETile.TileJingle:return Resource.Drawable.TileJingle;
			// TileBoneFiendHead reuses the Fools Hood artifact picture, the same one TFoolsHood
			// returns.
			case ETile.TileBoneFiendHead:return Resource.Drawable.Artifact_Fools_Hood;
			case ETile.TileDung_Bottom: return Resource.Drawable.DungeonBottom;
			// Unmapped tiles assert with the tile name and fall back to the same placeholder
			// circle as Empty, so drawing never fails on a missing case.
			default:
				Util.Assert(false, "Unknown drawable from tile: " + tile);
				return Resource.Drawable.UI_16x16_Circle_Border;
			}
		}
	}

}
