/*
 * Maps each ETile value to the Android drawable resource id used to show it, as an extension
 * method over a single switch. Dungeon-structure tiles such as corridors, rooms, walls, doorways,
 * stairs and columns choose between a normal and a dungeon_hc_ image by reading
 * GlobalSettings.HighContrast at the moment of the call. Monsters, items, effects and command
 * icons each have one image regardless of that setting. Tiles with no art return the blank
 * drawable, while ETile.Empty and any value the switch does not list assert and fall back to a
 * circle-border drawable.
 */
using Android.Graphics;
using Android.Widget;
using Dungeon;

namespace DungeonDroid
{
	/// <summary>
	/// Being static and non-generic is what lets DrawableIdFromTile be declared as an extension, so
	/// callers can write tile.DrawableIdFromTile() once the DungeonDroid namespace is in scope.
	/// </summary>
	public static class TileUtils
	{
		/// <summary>
		/// Holds no state: the result depends only on the tile and, for dungeon tiles, on
		/// GlobalSettings.HighContrast as read during this call. An id obtained earlier is not
		/// updated when that setting flips; a view already given an image keeps it until the id is
		/// asked for again and reapplied.
		/// </summary>
		public static int DrawableIdFromTile(this ETile tile)
		{
			// Case order has no effect on the result and the cases are not grouped by kind, so
			// look a tile up by its enum name. The compiler rejects a duplicate label, which keeps
			// each listed value tied to a single return.
			switch(tile)
			{
			// Each case names the drawable of the image that the core's Tile.GetTileInformation gives
			// the tile; dungeon images take their high contrast form while GlobalSettings.HighContrast is on.
			case ETile.Corridor: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_Corridor : Resource.Drawable.dungeon_Corridor;
			case ETile.RoomLit: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_Room : Resource.Drawable.dungeon_Room;
			// RoomDark returns the same pair of images as RoomLit, so the returned id alone does
			// not distinguish a lit room from a dark one.
			case ETile.RoomDark: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_Room : Resource.Drawable.dungeon_Room;
			case ETile.DownStairs: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_DownStairs : Resource.Drawable.dungeon_DownStairs;
			case ETile.UpStairs: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_UpStairs : Resource.Drawable.dungeon_UpStairs;
			case ETile.Fountain: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_Fountain : Resource.Drawable.dungeon_Fountain;
			case ETile.ShopMarker: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_Shop : Resource.Drawable.dungeon_Shop;
			// Character tiles are matched to art by picture, not by name: Mage gets
			// monster_Wizard, Fighter gets monster_Barbarian and Paladin gets monster_Fighter.
			// Renaming either side to line the names up would change which picture a tile shows,
			// so edit mappings by the tile, not by the resource name.
			case ETile.Mage: return Resource.Drawable.monster_Wizard;
			case ETile.Fighter: return Resource.Drawable.monster_Barbarian;
			case ETile.Paladin: return Resource.Drawable.monster_Fighter;
			// These rat tiles, and GreenRat a little below, each have their own drawable, with
			// SewerRat using the plain monster_Rat and RabidRat using monster_PinkRat; PackRat is
			// among the tiles given the blank image.
			case ETile.RatKing: return Resource.Drawable.monster_RatKing;
			case ETile.BlackRat: return Resource.Drawable.monster_BlackRat;
			case ETile.GiantRat: return Resource.Drawable.monster_GiantRat;
			case ETile.SewerRat: return Resource.Drawable.monster_Rat;
			case ETile.RabidRat: return Resource.Drawable.monster_PinkRat;
			case ETile.DarkMage: return Resource.Drawable.monster_DarkMage;
			case ETile.Imp: return Resource.Drawable.monster_Imp;
			case ETile.Jackal: return Resource.Drawable.monster_Jackal;
			case ETile.Fox: return Resource.Drawable.monster_Fox;
			case ETile.Coyote: return Resource.Drawable.monster_Coyote;
			case ETile.Newt: return Resource.Drawable.monster_Newt;
			case ETile.Tiger: return Resource.Drawable.monster_Tiger;
			case ETile.GreenRat: return Resource.Drawable.monster_GreenRat;
			// From here item tiles use resource names of the form item_, kind, name, such as
			// item_armor_ or item_weapons_. Each Resource.Drawable field is generated from a file
			// in the project's drawable resources, so a missing or renamed image file stops a line
			// like this from compiling rather than failing at run time.
			case ETile.Gold: return Resource.Drawable.item_Gold;
			case ETile.Platemail: return Resource.Drawable.item_armor_Plate;
			case ETile.BronzePlatemail: return Resource.Drawable.item_armor_BronzePlate;
			case ETile.LeatherGloves: return Resource.Drawable.item_armor_LeatherGloves;
			// Cloak tiles are drawn by colour: OrcishCloak shows GrayCloak, DwarvishCloak
			// DarkBrownCloak and LeatherCloak BrownCloak, while MagicCloak, RedCloak and
			// YellowCloak keep matching names.
			case ETile.OrcishCloak: return Resource.Drawable.item_armor_cloaks_GrayCloak;
			case ETile.DwarvishCloak: return Resource.Drawable.item_armor_cloaks_DarkBrownCloak;
			case ETile.LeatherCloak: return Resource.Drawable.item_armor_cloaks_BrownCloak;
			case ETile.MagicCloak: return Resource.Drawable.item_armor_cloaks_MagicCloak;
			case ETile.RedCloak: return Resource.Drawable.item_armor_cloaks_RedCloak;
			case ETile.YellowCloak: return Resource.Drawable.item_armor_cloaks_YellowCloak;
			case ETile.DwarvishIronHelm: return Resource.Drawable.item_armor_Helm;
			case ETile.OrcishHelm: return Resource.Drawable.item_armor_OrcishHelm;
			case ETile.HighBoots: return Resource.Drawable.item_armor_HighBoot;
			case ETile.IronShoes: return Resource.Drawable.item_armor_IronShoes;
			case ETile.Dagger: return Resource.Drawable.item_weapons_Dagger;
			case ETile.ShortSword: return Resource.Drawable.item_weapons_ShortSword;
			case ETile.LongSword: return Resource.Drawable.item_weapons_LongSword;
			// OrcishShortSword is drawn with item_weapons_BlackDagger rather than a short-sword
			// image; the neighbouring daggers and swords keep names that match their tiles.
			case ETile.OrcishShortSword: return Resource.Drawable.item_weapons_BlackDagger;
			case ETile.OrcishDagger: return Resource.Drawable.item_weapons_OrcishDagger;
			case ETile.ElvenDagger: return Resource.Drawable.item_weapons_ElvenDagger;
			case ETile.SilverDagger: return Resource.Drawable.item_weapons_SilverDagger;
			case ETile.Knife: return Resource.Drawable.item_weapons_Knife;
			case ETile.Axe: return Resource.Drawable.item_weapons_Axe;
			case ETile.Excalibur: return Resource.Drawable.item_weapons_Excalibur;
			case ETile.WarHammer: return Resource.Drawable.item_weapons_WarHammer;
			case ETile.Cleaver: return Resource.Drawable.item_weapons_Cleaver;
			case ETile.BattleAxe: return Resource.Drawable.item_weapons_BattleAxe;
			// Each scroll tile, including the plain Scroll and RolledScroll, returns its own
			// image, so no two scroll tiles share a drawable and a new scroll colour needs both a
			// case here and a matching item_scrolls_ file.
			case ETile.Scroll: return Resource.Drawable.item_scrolls_Scroll;
			case ETile.RolledScroll: return Resource.Drawable.item_scrolls_RolledScroll;
			case ETile.BlueVioletScroll: return Resource.Drawable.item_scrolls_BlueVioletScroll;
			case ETile.RosyBrownScroll: return Resource.Drawable.item_scrolls_RosyBrownScroll;
			case ETile.DeepPinkScroll: return Resource.Drawable.item_scrolls_DeepPinkScroll;
			case ETile.LimeGreenScroll: return Resource.Drawable.item_scrolls_LimeGreenScroll;
			case ETile.CrimsonScroll: return Resource.Drawable.item_scrolls_CrimsonScroll;
			case ETile.DeepSkyBlueScroll: return Resource.Drawable.item_scrolls_DeepSkyBlueScroll;
			case ETile.GrayScroll: return Resource.Drawable.item_scrolls_GrayScroll;
			case ETile.MidnightBlueScroll: return Resource.Drawable.item_scrolls_MidnightBlueScroll;
			case ETile.YellowScroll: return Resource.Drawable.item_scrolls_YellowScroll;
			case ETile.OrangeScroll: return Resource.Drawable.item_scrolls_OrangeScroll;
			case ETile.DarkGreenScroll: return Resource.Drawable.item_scrolls_DarkGreenScroll;
			case ETile.CyanScroll: return Resource.Drawable.item_scrolls_CyanScroll;
			case ETile.PurpleScroll: return Resource.Drawable.item_scrolls_PurpleScroll;
			case ETile.RedScroll: return Resource.Drawable.item_scrolls_RedScroll;
			// Potion tiles map one to one onto item_potions_ images named after the tile; the
			// generic Potion tile is not among them and falls to the blank image further down.
			case ETile.BlueVioletPotion: return Resource.Drawable.item_potions_BlueVioletPotion;
			case ETile.RosyBrownPotion: return Resource.Drawable.item_potions_RosyBrownPotion;
			case ETile.DeepPinkPotion: return Resource.Drawable.item_potions_DeepPinkPotion;
			case ETile.LimeGreenPotion: return Resource.Drawable.item_potions_LimeGreenPotion;
			case ETile.CrimsonPotion: return Resource.Drawable.item_potions_CrimsonPotion;
			case ETile.DeepSkyBluePotion: return Resource.Drawable.item_potions_DeepSkyBluePotion;
			case ETile.HornedPotion: return Resource.Drawable.item_potions_HornedPotion;
			case ETile.StarPotion: return Resource.Drawable.item_potions_StarPotion;
			case ETile.RedPotion: return Resource.Drawable.item_potions_RedPotion;
			case ETile.ClearPotion: return Resource.Drawable.item_potions_ClearPotion;
			case ETile.GrayPotion: return Resource.Drawable.item_potions_GrayPotion;
			case ETile.MidnightBluePotion: return Resource.Drawable.item_potions_MidnightBluePotion;
			case ETile.AliceBluePotion: return Resource.Drawable.item_potions_AliceBluePotion;
			case ETile.BrownPotion: return Resource.Drawable.item_potions_BrownPotion;
			case ETile.DarkOrangePotion: return Resource.Drawable.item_potions_DarkOrangePotion;
			// The resource is spelled item_potions_FushiaPotion while the tile is FuchsiaPotion;
			// the identifier has to match the generated field exactly, so renaming the image file
			// means editing this line to the new name.
			case ETile.FuchsiaPotion: return Resource.Drawable.item_potions_FushiaPotion;
			case ETile.LightGreenPotion: return Resource.Drawable.item_potions_LightGreenPotion;
			case ETile.LightPinkPotion: return Resource.Drawable.item_potions_LightPinkPotion;
			case ETile.YellowPotion: return Resource.Drawable.item_potions_YellowPotion;
			case ETile.GreenPotion: return Resource.Drawable.item_potions_GreenPotion;
			case ETile.PucePotion: return Resource.Drawable.item_potions_PucePotion;
			case ETile.LightOrangePotion: return Resource.Drawable.item_potions_LightOrangePotion;
			// Creature tiles resume here between the potion and armour groups, and this run up to
			// FloatingEye uses monster_ images throughout.
			case ETile.Lichen: return Resource.Drawable.monster_Lichen;
			// GiantBat uses monster_Bat, while the plain Bat tile uses monster_SmallBat.
			case ETile.GiantBat: return Resource.Drawable.monster_Bat;
			case ETile.Bat: return Resource.Drawable.monster_SmallBat;
			case ETile.Gecko: return Resource.Drawable.monster_Gecko;
			case ETile.MordorOrc: return Resource.Drawable.monster_MordorOrc;
			case ETile.KoboldZombie: return Resource.Drawable.monster_KoboldZombie;
			case ETile.Iguana: return Resource.Drawable.monster_Iguana;
			case ETile.Wolf: return Resource.Drawable.monster_GrayWolf;
			case ETile.WinterWolfCub: return Resource.Drawable.monster_WinterWolfCub;
			case ETile.WinterWolf: return Resource.Drawable.monster_WinterWolf;
			// Mummy tiles are spread through the switch: GnomeMummy uses monster_Mummy, OrcMummy
			// monster_Mummy2, ElfMummy monster_GreenMummy and GiantMummy monster_GiantMummy.
			case ETile.GnomeMummy: return Resource.Drawable.monster_Mummy;
			case ETile.GasSpore: return Resource.Drawable.monster_Spore;
			case ETile.Priest: return Resource.Drawable.monster_Priest;
			case ETile.Ranger: return Resource.Drawable.monster_Ranger;
			case ETile.Archer: return Resource.Drawable.monster_Archer;
			case ETile.Snake: return Resource.Drawable.monster_Snake;
			case ETile.GarterSnake: return Resource.Drawable.monster_GarterSnake;
			case ETile.CaveSpider: return Resource.Drawable.monster_Spider;
			case ETile.OrcShaman: return Resource.Drawable.monster_OrcShaman;
			case ETile.Rothe: return Resource.Drawable.monster_Rothe;
			case ETile.AcidBlob: return Resource.Drawable.monster_AcidBlob;
			// GrayOoze uses monster_Blob and BrownPudding, further down, uses monster_Blob2, while
			// AcidBlob has its own monster_AcidBlob.
			case ETile.GrayOoze: return Resource.Drawable.monster_Blob;
			case ETile.BlueJelly: return Resource.Drawable.monster_BlueJelly;
			case ETile.FloatingEye: return Resource.Drawable.monster_FloatingEye;
			case ETile.Chainmail: return Resource.Drawable.item_armor_Chainmail;
			case ETile.OrcishChainmail: return Resource.Drawable.item_armor_OrcishChainmail;
			case ETile.StuddedLeather: return Resource.Drawable.item_armor_StuddedLeather;
			case ETile.LeatherArmor: return Resource.Drawable.item_armor_LeatherArmor;
			case ETile.DragonScale: return Resource.Drawable.item_armor_DragonScale;
			case ETile.Scalemail: return Resource.Drawable.item_armor_Scalemail;
			// The shot tiles use effects_ images and are separate from the Arrow, ElvenArrow and
			// SilverArrow item tiles further down, which use item_weapons_ images.
			case ETile.ArrowShot: return Resource.Drawable.effects_Arrow;
			case ETile.ElvenArrowShot: return Resource.Drawable.effects_ElvenArrow;
			case ETile.SilverArrowShot: return Resource.Drawable.effects_SilverArrow;
			// Several effect resources are lower case (effects_fire, effects_forcebolt,
			// effects_gas, effects_smoke) while others are capitalised; the generated identifiers
			// keep the file names' case, so each must be written exactly as here.
			case ETile.Fire: return Resource.Drawable.effects_fire;
			case ETile.ForceBolt: return Resource.Drawable.effects_forcebolt;
			case ETile.Gas: return Resource.Drawable.effects_gas;
			case ETile.Blood: return Resource.Drawable.effects_Blood;
			case ETile.Smoke: return Resource.Drawable.effects_smoke;
			case ETile.Sleep: return Resource.Drawable.effects_Sleep;
			case ETile.Goblin: return Resource.Drawable.monster_Goblin;
			case ETile.GiantAnt: return Resource.Drawable.monster_Ant;
			case ETile.FireAnt: return Resource.Drawable.monster_FireAnt;
			case ETile.SoldierAnt: return Resource.Drawable.monster_BlueAnt;
			case ETile.QueenBee: return Resource.Drawable.monster_QueenBee;
			case ETile.Hobbit: return Resource.Drawable.monster_Hobbit;
			case ETile.HillOrc: return Resource.Drawable.monster_Orc;
			case ETile.KoboldLord: return Resource.Drawable.monster_KoboldLord;
			// Every wand tile listed has its own item_wands_ image named after the tile; the
			// generic Wand tile is not listed here and falls to blank.
			case ETile.BlueWand: return Resource.Drawable.item_wands_BlueWand;
			case ETile.GrayWand: return Resource.Drawable.item_wands_GrayWand;
			case ETile.LimeGreenWand: return Resource.Drawable.item_wands_LimeGreenWand;
			case ETile.PinkWand: return Resource.Drawable.item_wands_PinkWand;
			case ETile.RedWand: return Resource.Drawable.item_wands_RedWand;
			case ETile.EyeWand: return Resource.Drawable.item_wands_EyeWand;
			case ETile.JaggedWand: return Resource.Drawable.item_wands_JaggedWand;
			case ETile.SkyBlueWand: return Resource.Drawable.item_wands_SkyBlueWand;
			case ETile.YellowWand: return Resource.Drawable.item_wands_YellowWand;
			case ETile.SilverWand: return Resource.Drawable.item_wands_SilverWand;
			case ETile.TourmalineWand: return Resource.Drawable.item_wands_TourmalineWand;
			case ETile.WoodenWand: return Resource.Drawable.item_wands_WoodenWand;
			case ETile.ButterflyWand: return Resource.Drawable.item_wands_ButterflyWand;
			case ETile.OrbWand: return Resource.Drawable.item_wands_OrbWand;
			case ETile.BoneWand: return Resource.Drawable.item_wands_BoneWand;
			case ETile.BurstWand: return Resource.Drawable.item_wands_BurstWand;
			case ETile.Cold: return Resource.Drawable.effects_cold;
			case ETile.Lightning: return Resource.Drawable.effects_lightning;
			case ETile.Missile: return Resource.Drawable.effects_missile;
			// GasSporeExposion maps to effects_gassporeexp, which is separate from the
			// monster_Spore image the GasSpore creature uses.
			case ETile.GasSporeExposion: return Resource.Drawable.effects_gassporeexp;
			case ETile.GnomeZombie: return Resource.Drawable.monster_ZombieGnome;
			case ETile.KillerBee: return Resource.Drawable.monster_KillerBee;
			case ETile.GreenDragon: return Resource.Drawable.monster_GreenDragon;
			case ETile.Raven: return Resource.Drawable.monster_Raven;
			case ETile.PlainsCentaur: return Resource.Drawable.monster_Centaur;
			case ETile.WhiteUnicorn: return Resource.Drawable.monster_WhiteUnicorn;
			case ETile.GrayUnicorn: return Resource.Drawable.monster_GrayUnicorn;
			case ETile.BlackUnicorn: return Resource.Drawable.monster_BlackUnicorn;
			case ETile.Horse: return Resource.Drawable.monster_Horse;
			// GiantBeattle and GiantBeetle are two separate enum members: this one gets
			// monster_GiantBeattle, while GiantBeetle is among the tiles given the blank image
			// below.
			case ETile.GiantBeattle: return Resource.Drawable.monster_GiantBeattle;
			case ETile.GridBug: return Resource.Drawable.monster_GridBug;
			case ETile.BrownPudding: return Resource.Drawable.monster_Blob2;
			case ETile.Ogre: return Resource.Drawable.monster_Ogre;
			case ETile.Scorpion: return Resource.Drawable.monster_Scorpion;
			case ETile.RustMonster: return Resource.Drawable.monster_RustMonster;
			case ETile.RockTroll: return Resource.Drawable.monster_RockTroll;
			case ETile.FireGiant: return Resource.Drawable.monster_FireGiant;
			case ETile.Gargoyle: return Resource.Drawable.monster_Gargoyle;
			case ETile.Mace: return Resource.Drawable.item_weapons_Mace;
			case ETile.Cherry: return Resource.Drawable.item_comestibles_Cherry;
			case ETile.Cheese: return Resource.Drawable.item_comestibles_Cheese;
			case ETile.FoodRation: return Resource.Drawable.item_comestibles_FoodRation;
			case ETile.Corpse: return Resource.Drawable.item_comestibles_Corpse;
			case ETile.WoodNymph: return Resource.Drawable.monster_Nymph;
			case ETile.Staff: return Resource.Drawable.item_weapons_Staff;
			// Book1 uses the unnumbered item_books_Book, and Book2 to Book21 use the resource with
			// the same number, so the numbers line up from 2 onward.
			case ETile.Book1: return Resource.Drawable.item_books_Book;
			case ETile.Book2: return Resource.Drawable.item_books_Book2;
			case ETile.Book3: return Resource.Drawable.item_books_Book3;
			case ETile.Book4: return Resource.Drawable.item_books_Book4;
			case ETile.Book5: return Resource.Drawable.item_books_Book5;
			case ETile.Book6: return Resource.Drawable.item_books_Book6;
			case ETile.Book7: return Resource.Drawable.item_books_Book7;
			case ETile.Book8: return Resource.Drawable.item_books_Book8;
			case ETile.Book9: return Resource.Drawable.item_books_Book9;
			case ETile.Book10: return Resource.Drawable.item_books_Book10;
			case ETile.Book11: return Resource.Drawable.item_books_Book11;
			case ETile.Book12: return Resource.Drawable.item_books_Book12;
			case ETile.Book13: return Resource.Drawable.item_books_Book13;
			case ETile.Book14: return Resource.Drawable.item_books_Book14;
			case ETile.Book15: return Resource.Drawable.item_books_Book15;
			case ETile.Book16: return Resource.Drawable.item_books_Book16;
			case ETile.Book17: return Resource.Drawable.item_books_Book17;
			case ETile.Book18: return Resource.Drawable.item_books_Book18;
			case ETile.Book19: return Resource.Drawable.item_books_Book19;
			case ETile.Book20: return Resource.Drawable.item_books_Book20;
			case ETile.Book21: return Resource.Drawable.item_books_Book21;
			// The three magic-glove tiles each get a different picture: MagicGloves2 shows
			// BlackGloves, MagicGloves shows MagicGloves and MagicGloves1, later on, shows
			// RacingGloves.
			case ETile.MagicGloves2: return Resource.Drawable.item_armor_BlackGloves;
			case ETile.MagicGloves: return Resource.Drawable.item_armor_MagicGloves;
			case ETile.BlackHelm: return Resource.Drawable.item_armor_BlackHelm;
			case ETile.GreenDragonScales: return Resource.Drawable.item_armor_GreenDragonScales;
			case ETile.LargeShield: return Resource.Drawable.item_armor_LargeShield;
			case ETile.ElvenMithrilCoat: return Resource.Drawable.item_armor_MithrilArmor;
			case ETile.DwarvishMithrilCoat: return Resource.Drawable.item_armor_DwarvishMithrilArmor;
			case ETile.PlumedHelm: return Resource.Drawable.item_armor_PlumedHelm;
			case ETile.Robe: return Resource.Drawable.item_armor_Robe;
			case ETile.RoundShield: return Resource.Drawable.item_armor_RoundShield;
			case ETile.OrcishShield: return Resource.Drawable.item_armor_OrcishShield;
			case ETile.Scimitar: return Resource.Drawable.item_weapons_CurvedSword;
			case ETile.Bow: return Resource.Drawable.item_weapons_Bow;
			case ETile.ElvenBow: return Resource.Drawable.item_weapons_ElvenBow;
			case ETile.Arrow: return Resource.Drawable.item_weapons_Arrow;
			case ETile.ElvenArrow: return Resource.Drawable.item_weapons_ElvenArrow;
			case ETile.SilverArrow: return Resource.Drawable.item_weapons_SilverArrow;
			// Named weapons reuse art under other names: Sting shows OrnateDagger, Magicbane
			// further down shows OrnateDagger2, and Ogresmasher shows Mjollnir.
			case ETile.Sting: return Resource.Drawable.item_weapons_OrnateDagger;
			case ETile.Ogresmasher: return Resource.Drawable.item_weapons_Mjollnir;
			case ETile.Brahmastra: return Resource.Drawable.item_weapons_Brahmastra;
			case ETile.FeltHat: return Resource.Drawable.item_armor_BlueFeltHat;
			case ETile.ConicalHat: return Resource.Drawable.item_armor_RaggedHat;
			case ETile.Chest: return Resource.Drawable.item_Chest;
			case ETile.UnicornHorn: return Resource.Drawable.item_UnicornHorn;
			case ETile.Club: return Resource.Drawable.item_weapons_Club;
			case ETile.ElfMummy: return Resource.Drawable.monster_GreenMummy;
			// Web sits among monsters and items but, like the other dungeon_ tiles, switches on
			// GlobalSettings.HighContrast.
			case ETile.Web: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_Web : Resource.Drawable.dungeon_Web;
			// The Baby and adult naga tiles here have images, whereas the NagaHatchling tiles,
			// GuardianNaga and GuardianNagaHatchling all return blank.
			case ETile.BabyBlackNaga: return Resource.Drawable.monster_BabyBlackNaga;
			case ETile.BabyGoldenNaga: return Resource.Drawable.monster_BabyGoldenNaga;
			case ETile.BabyGreenNaga: return Resource.Drawable.monster_BabyGreenNaga;
			case ETile.BabyRedNaga: return Resource.Drawable.monster_BabyRedNaga;
			case ETile.BlackNaga: return Resource.Drawable.monster_BlackNaga;
			case ETile.GoldenNaga: return Resource.Drawable.monster_GoldenNaga;
			case ETile.GreenNaga: return Resource.Drawable.monster_GreenNaga;
			case ETile.RedNaga: return Resource.Drawable.monster_RedNaga;
			case ETile.Gnome: return Resource.Drawable.monster_Gnome;
			case ETile.HellHoundPup: return Resource.Drawable.monster_HellHound;
			case ETile.OrcCaptain: return Resource.Drawable.monster_OrcCaptain;
			case ETile.ShopKeeper: return Resource.Drawable.monster_ShopKeeper;
			case ETile.OrcMummy: return Resource.Drawable.monster_Mummy2;
			case ETile.YellowLight: return Resource.Drawable.monster_YellowLight;
			case ETile.GiantSpider: return Resource.Drawable.monster_GiantSpider;
			case ETile.Wumpus: return Resource.Drawable.monster_Wumpus;
			case ETile.LordSolsavex: return Resource.Drawable.monster_Solsavex;
			// Boots1 to Boots5 map by number onto item_armor_Boots1 to item_armor_Boots5, apart
			// from the named boot tiles HighBoots and IronShoes above.
			case ETile.Boots1: return Resource.Drawable.item_armor_Boots1;
			case ETile.Boots2: return Resource.Drawable.item_armor_Boots2;
			case ETile.Boots3: return Resource.Drawable.item_armor_Boots3;
			case ETile.Boots4: return Resource.Drawable.item_armor_Boots4;
			case ETile.Boots5: return Resource.Drawable.item_armor_Boots5;
			case ETile.Magicbane: return Resource.Drawable.item_weapons_OrnateDagger2;
			case ETile.Yeti: return Resource.Drawable.monster_Yeti;
			case ETile.GreekHelm: return Resource.Drawable.item_armor_GreekHelm;
			case ETile.MagicGloves1: return Resource.Drawable.item_armor_RacingGloves;
			case ETile.OrbColumn: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_OrbColumn : Resource.Drawable.dungeon_OrbColumn;
			case ETile.Leprechaun: return Resource.Drawable.monster_Leprechaun;
			case ETile.FrostGiant: return Resource.Drawable.monster_FrostGiant;
			case ETile.GiantMummy: return Resource.Drawable.monster_GiantMummy;
			case ETile.GiantZombie: return Resource.Drawable.monster_GiantZombie;
			case ETile.Kobold: return Resource.Drawable.monster_Kobold;
			case ETile.ElvenLeatherHelm: return Resource.Drawable.item_armor_ElvenLeatherHelm;
			case ETile.Ghoul: return Resource.Drawable.monster_Goul;
			case ETile.LargeKobold: return Resource.Drawable.monster_LargeKobold;
			case ETile.KeystoneKop: return Resource.Drawable.monster_KeystoneKop;
			// Each WallRoom_ tile maps to the dungeon_WallRoom_ and dungeon_hc_WallRoom_ resources
			// with the identical suffix, so a new wall shape needs both images present to compile,
			// and its suffix must be copied character for character into both names.
			case ETile.WallRoom_U: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_U : Resource.Drawable.dungeon_WallRoom_U;
			case ETile.WallRoom_D: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_D : Resource.Drawable.dungeon_WallRoom_D;
			case ETile.WallRoom_L: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_L : Resource.Drawable.dungeon_WallRoom_L;
			case ETile.WallRoom_R: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_R : Resource.Drawable.dungeon_WallRoom_R;
			case ETile.WallRoom_DL: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_DL : Resource.Drawable.dungeon_WallRoom_DL;
			case ETile.WallRoom_UL: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_UL : Resource.Drawable.dungeon_WallRoom_UL;
			case ETile.WallRoom_DR: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_DR : Resource.Drawable.dungeon_WallRoom_DR;
			case ETile.WallRoom_UR: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_UR : Resource.Drawable.dungeon_WallRoom_UR;
			case ETile.WallRoom_U_D: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_U_D : Resource.Drawable.dungeon_WallRoom_U_D;
			case ETile.WallRoom_L_R: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_L_R : Resource.Drawable.dungeon_WallRoom_L_R;
			case ETile.WallRoom_DR_UR: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_DR_UR : Resource.Drawable.dungeon_WallRoom_DR_UR;
			case ETile.WallRoom_DL_DR: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_DL_DR : Resource.Drawable.dungeon_WallRoom_DL_DR;
			case ETile.WallRoom_UL_DL: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_UL_DL : Resource.Drawable.dungeon_WallRoom_UL_DL;
			case ETile.WallRoom_UL_UR: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_UL_UR : Resource.Drawable.dungeon_WallRoom_UL_UR;
			case ETile.WallRoom_D_DR_R: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_D_DR_R : Resource.Drawable.dungeon_WallRoom_D_DR_R;
			case ETile.WallRoom_L_DL_D: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_L_DL_D : Resource.Drawable.dungeon_WallRoom_L_DL_D;
			case ETile.WallRoom_L_UL_U: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_L_UL_U : Resource.Drawable.dungeon_WallRoom_L_UL_U;
			case ETile.WallRoom_U_UR_R: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_U_UR_R : Resource.Drawable.dungeon_WallRoom_U_UR_R;
			case ETile.WallRoom_D_DR_R_UL: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_D_DR_R_UL : Resource.Drawable.dungeon_WallRoom_D_DR_R_UL;
			case ETile.WallRoom_L_DL_D_UR: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_L_DL_D_UR : Resource.Drawable.dungeon_WallRoom_L_DL_D_UR;
			case ETile.WallRoom_L_UL_U_DR: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_L_UL_U_DR : Resource.Drawable.dungeon_WallRoom_L_UL_U_DR;
			case ETile.WallRoom_U_UR_R_DL: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_U_UR_R_DL : Resource.Drawable.dungeon_WallRoom_U_UR_R_DL;
			case ETile.WallRoom_DR_UR_L: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_DR_UR_L : Resource.Drawable.dungeon_WallRoom_DR_UR_L;
			case ETile.WallRoom_DL_DR_U: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_DL_DR_U : Resource.Drawable.dungeon_WallRoom_DL_DR_U;
			case ETile.WallRoom_UL_DL_R: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_UL_DL_R : Resource.Drawable.dungeon_WallRoom_UL_DL_R;
			case ETile.WallRoom_UL_UR_D: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_UL_UR_D : Resource.Drawable.dungeon_WallRoom_UL_UR_D;
			// The longest suffixes follow the same rule; tiles whose suffixes share parts, such as
			// WallRoom_L_UL_U_UR_R and WallRoom_U_UR_R_DR_D, are still separate members with
			// separate images.
			case ETile.WallRoom_D_DL_L_UL_U: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_D_DL_L_UL_U : Resource.Drawable.dungeon_WallRoom_D_DL_L_UL_U;
			case ETile.WallRoom_L_UL_U_UR_R: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_L_UL_U_UR_R : Resource.Drawable.dungeon_WallRoom_L_UL_U_UR_R;
			case ETile.WallRoom_R_DR_D_DL_L: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_R_DR_D_DL_L : Resource.Drawable.dungeon_WallRoom_R_DR_D_DL_L;
			case ETile.WallRoom_U_UR_R_DR_D: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_U_UR_R_DR_D : Resource.Drawable.dungeon_WallRoom_U_UR_R_DR_D;
			// The tiles are spelled Doorway while the resources use DoorWay with a capital W, so a
			// name typed from the tile will not find the image.
			case ETile.Doorway_D: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_DoorWay_D : Resource.Drawable.dungeon_DoorWay_D;
			case ETile.Doorway_U: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_DoorWay_U : Resource.Drawable.dungeon_DoorWay_U;
			case ETile.Doorway_L: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_DoorWay_L : Resource.Drawable.dungeon_DoorWay_L;
			case ETile.Doorway_R: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_DoorWay_R : Resource.Drawable.dungeon_DoorWay_R;
			// Every case that returns a dungeon_ image reads the high contrast setting, and no
			// other case does.
			case ETile.Column: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_Column : Resource.Drawable.dungeon_Column;
			case ETile.WallRoom_Solid: return GlobalSettings.HighContrast ? Resource.Drawable.dungeon_hc_WallRoom_Solid : Resource.Drawable.dungeon_WallRoom_Solid;
			// Command icons come from commands_ images and ignore the high contrast setting.
			case ETile.CmdEat: return Resource.Drawable.commands_Eat;
			case ETile.CmdFountain: return Resource.Drawable.commands_Fountain;
			case ETile.CmdLoot: return Resource.Drawable.commands_Loot;
			case ETile.CmdPay: return Resource.Drawable.commands_Pay;
			case ETile.CmdStairs: return Resource.Drawable.commands_Stairs;
			// The core names no image for these tiles, or one with no drawable here (Dungeon/New/*,
			// the plain walls, Placeholder and a few others), so they get a blank placeholder.
			case ETile.Room1Lit:
			case ETile.Room1Dark:
			case ETile.Room2Lit:
			case ETile.Room2Dark:
			case ETile.Room3Lit:
			case ETile.Room3Dark:
			case ETile.Room4Lit:
			case ETile.Room4Dark:
			case ETile.Room5Lit:
			case ETile.Room5Dark:
			case ETile.Room6Lit:
			case ETile.Room6Dark:
			case ETile.Room7Lit:
			case ETile.Room7Dark:
			case ETile.Room8Lit:
			case ETile.Room8Dark:
			case ETile.Room9Lit:
			case ETile.Room9Dark:
			case ETile.RoomWallD:
			case ETile.RoomWallL:
			case ETile.RoomWallU:
			case ETile.RoomWallR:
			case ETile.RoomWallUR:
			case ETile.RoomWallDR:
			case ETile.RoomWallUL:
			case ETile.RoomWallDL:
			case ETile.WallStandalone:
			case ETile.WallUL:
			case ETile.WallUR:
			case ETile.WallDL:
			case ETile.WallDR:
			case ETile.WallUD:
			case ETile.WallLR:
			case ETile.WallUDR:
			case ETile.WallUDL:
			case ETile.WallDLR:
			case ETile.WallUDLR:
			case ETile.WallULR:
			case ETile.Skeleton:
			case ETile.BlueMage:
			case ETile.GreenLeather:
			case ETile.ElvenLeather:
			case ETile.Cloak:
			case ETile.LowBoots:
			case ETile.Potion:
			case ETile.LevelUp:
			case ETile.BabyCrocodile:
			case ETile.GrayNagaHatchling:
			case ETile.GoldenNagaHatchling:
			case ETile.GreenNagaHatchling:
			case ETile.RedNagaHatchling:
			case ETile.Wand:
			case ETile.RingMail:
			// None and Auto return blank like any other tile without art; among named tiles only
			// Empty, handled next, takes the assert path.
			case ETile.None:
			case ETile.Auto:
			case ETile.Fedora:
			case ETile.Placeholder:
			case ETile.YellowMold:
			case ETile.BrownMold:
			case ETile.GreenMold:
			case ETile.RedMold:
			case ETile.Shrieker:
			case ETile.Manes:
			case ETile.Hobgoblin:
			case ETile.DwarfZombie:
			case ETile.OrcZombie:
			case ETile.Homunculus:
			case ETile.Kitten:
			case ETile.LittleDog:
			case ETile.PackRat:
			case ETile.GuardianNagaHatchling:
			case ETile.GiantBeetle:
			case ETile.Orc:
			case ETile.GuardianNaga:
				return Resource.Drawable.blank;
			// Empty reaches Util.Assert with a false condition; if that call returns, the caller
			// still receives a drawable id.
			case ETile.Empty:
				Util.Assert(false, "someone is trying to set ETile.Empty to a drawable?");
				// Both error paths share the circle-border UI drawable, so the returned id is
				// still a real resource on these paths.
				return Resource.Drawable.UI_16x16_Circle_Border;
			// Reached by any ETile value without a case, such as a member added to the enum or an
			// integer cast to ETile; the assert message shows the value's name, or its number when
			// undefined, to identify it.
			default:
				Util.Assert(false, "Unknown drawable from tile: " + tile);
				return Resource.Drawable.UI_16x16_Circle_Border;
			}
		}
	}

}
