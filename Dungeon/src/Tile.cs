/*
 * Maps ETile values, which cover terrain, monsters, items, effects and command icons, to lighting
 * variants, image paths and single characters. The lit/dark helpers classify the plain room tile
 * and its nine numbered variants and convert them between lit and dark forms, throwing on any tile
 * outside that set. GetTileInformation picks a base image path for each tile. It then adds a
 * "New/" prefix for tiles in the private HasNewImage set, and in high contrast it redirects
 * Dungeon/ paths to Dungeon/HC/. TileToString covers only walls, floor and three creature tiles
 * for a text map. Every member is static and no state is kept.
 */
using System;

namespace Dungeon
{
	/// <summary>
	/// Holds only static switch tables over ETile, with no fields or instance members, so nothing
	/// needs to be created or initialised before calling any method.
	/// </summary>
	public class Tile
	{		
		/// <summary>
		/// Returns only ETile.RoomLit, never one of the numbered Room1Lit to Room9Lit variants.
		/// GetTileInformation draws that tile from the Dungeon/Room base path.
		/// </summary>
		public static ETile RandomRoomLitTile()
		{
			return ETile.RoomLit;
		}

		/// <summary>
		/// Returns only ETile.RoomDark, which equals DarkRoomFromLit(RandomRoomLitTile()), so the
		/// two helpers always give a matching lit/dark pair.
		/// </summary>
		public static ETile RandomRoomDarkTile()
		{
			return ETile.RoomDark;
		}

		/// <summary>
		/// True for exactly ten values: RoomLit and Room1Lit through Room9Lit. These are the only
		/// inputs DarkRoomFromLit accepts without throwing, so testing here first avoids its
		/// exception.
		/// </summary>
		public static bool IsLitRoomTile(ETile tile)
		{
			switch (tile)
			{
				case ETile.RoomLit:
				case ETile.Room1Lit:
				case ETile.Room2Lit:
				case ETile.Room3Lit:
				case ETile.Room4Lit:
				case ETile.Room5Lit:
				case ETile.Room6Lit:
				case ETile.Room7Lit:
				case ETile.Room8Lit:
				case ETile.Room9Lit:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// True for exactly ten values: RoomDark and Room1Dark through Room9Dark. These are the
		/// only inputs LitRoomFromDark accepts without throwing.
		/// </summary>
		public static bool IsDarkRoomTile(ETile tile)
		{
			switch (tile)
			{
				case ETile.RoomDark:
				case ETile.Room1Dark:
				case ETile.Room2Dark:
				case ETile.Room3Dark:
				case ETile.Room4Dark:
				case ETile.Room5Dark:
				case ETile.Room6Dark:
				case ETile.Room7Dark:
				case ETile.Room8Dark:
				case ETile.Room9Dark:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Call this to convert the given room tile to its representation if the tile was not visible;
		/// for example, ETile.RoomLit would convert to ETile.RoomDark;
		/// ETile.Corridor would throw.
		/// </summary>
		public static ETile DarkRoomFromLit(ETile tile)
		{
			// Keeps the room number when switching lighting, so Room3Lit becomes Room3Dark.
			// GetTileInformation maps both to the same Dungeon/New/Room3 path, so the image path
			// does not change. LitRoomFromDark is the exact inverse, and a round trip through both
			// returns the original tile.
			switch (tile)
			{
				case ETile.RoomLit: return ETile.RoomDark;
				case ETile.Room1Lit: return ETile.Room1Dark;
				case ETile.Room2Lit: return ETile.Room2Dark;
				case ETile.Room3Lit: return ETile.Room3Dark;
				case ETile.Room4Lit: return ETile.Room4Dark;
				case ETile.Room5Lit: return ETile.Room5Dark;
				case ETile.Room6Lit: return ETile.Room6Dark;
				case ETile.Room7Lit: return ETile.Room7Dark;
				case ETile.Room8Lit: return ETile.Room8Dark;
				case ETile.Room9Lit: return ETile.Room9Dark;
				// Any tile outside the ten lit room values lands here, including a room tile that
				// is already dark. DarkRoomFromLit(ETile.RoomDark) throws instead of returning
				// RoomDark unchanged, so callers that may hold either form should check
				// IsLitRoomTile first.
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Call this to convert the given room tile to its representation if the tile was visible;
		/// for example, ETile.RoomDark would convert to ETile.RoomLit;
		/// ETile.Corridor would throw.
		/// </summary>
		public static ETile LitRoomFromDark(ETile tile)
		{
			// Mirror of DarkRoomFromLit. Each dark room tile maps back to the lit tile with the
			// same number, for example Room7Dark to Room7Lit.
			switch (tile)
			{
				case ETile.RoomDark: return ETile.RoomLit;
				case ETile.Room1Dark: return ETile.Room1Lit;
				case ETile.Room2Dark: return ETile.Room2Lit;
				case ETile.Room3Dark: return ETile.Room3Lit;
				case ETile.Room4Dark: return ETile.Room4Lit;
				case ETile.Room5Dark: return ETile.Room5Lit;
				case ETile.Room6Dark: return ETile.Room6Lit;
				case ETile.Room7Dark: return ETile.Room7Lit;
				case ETile.Room8Dark: return ETile.Room8Lit;
				case ETile.Room9Dark: return ETile.Room9Lit;
				// Throws for every non-dark input, including an already-lit room tile such as
				// RoomLit. Guard with IsDarkRoomTile when the lighting state is not known.
				default:
					throw new NotImplementedException();
			}
		}

		#region Tile images and descriptions

		/// <summary>
		/// Decides which base paths from GetTileInformation get a "New/" prefix. The test is by
		/// tile, not by path: a tile left out of this list keeps its path as is, even when the path
		/// already contains New, as with Room1Lit, whose path stays Dungeon/New/Room1. A tile that
		/// gets a path in GetTileInformation but is missing here gets no prefix.
		/// </summary>
		private static bool HasNewImage(ETile tile)
		{
			switch (tile)
			{
				// RoomLit and RoomDark are listed but the numbered room variants are not. As a
				// result, RoomLit ends up as New/Dungeon/Room while Room1Lit stays
				// Dungeon/New/Room1.
				case ETile.RoomLit:
				case ETile.RoomDark:
				case ETile.Corridor:
				case ETile.UpStairs:
				case ETile.DownStairs:
				case ETile.Mage:
				case ETile.Fighter:
				case ETile.SewerRat:
				case ETile.RabidRat:
				case ETile.Imp:
				case ETile.DarkMage:
				case ETile.BlueMage:
				case ETile.Gold:
				case ETile.Platemail:
				case ETile.BronzePlatemail:
				case ETile.ElvenLeatherHelm:
				case ETile.LeatherGloves:
				case ETile.IronShoes:
				case ETile.Newt:
				case ETile.KoboldZombie:
				case ETile.Jackal:
				case ETile.Fox:
				case ETile.Coyote:
				case ETile.Dagger:
				case ETile.OrcishDagger:
				case ETile.OrcishShortSword:
				case ETile.ElvenDagger:
				case ETile.SilverDagger:
				case ETile.Knife:
				case ETile.Axe:
				case ETile.BattleAxe:
				case ETile.GridBug:
				case ETile.Scroll:
				case ETile.DwarvishIronHelm:
				case ETile.Lichen:
				case ETile.Goblin:
				case ETile.Kobold:
				case ETile.GiantBat:
				case ETile.Bat:
				case ETile.Gecko:
				case ETile.GnomeZombie:
				case ETile.AcidBlob:
				case ETile.BlueJelly:
				case ETile.GrayOoze:
				case ETile.GasSpore:
				case ETile.Hobbit:
				case ETile.LargeKobold:
				case ETile.CaveSpider:
				case ETile.Snake:
				case ETile.GarterSnake:
				case ETile.Gnome:
				case ETile.KeystoneKop:
				case ETile.HillOrc:
				case ETile.FloatingEye:
				case ETile.Iguana:
				case ETile.Chainmail:
				case ETile.OrcishChainmail:
				case ETile.StuddedLeather:
				case ETile.DragonScale:
				case ETile.Scalemail:
				case ETile.Fire:
				case ETile.Gas:
				case ETile.Blood:
				case ETile.GiantAnt:
				case ETile.Rothe:
				case ETile.FireAnt:
				case ETile.SoldierAnt:
				// RedNagaHatchling is the only hatchling tile listed here. The other three
				// hatchling tiles share its Monsters/GoldenNagaHatchling path in
				// GetTileInformation, but only this one gets the New/ prefix.
				case ETile.RedNagaHatchling:
				case ETile.Cold:
				case ETile.Lightning:
				case ETile.Missile:
				case ETile.KillerBee:
				case ETile.Raven:
				case ETile.PlainsCentaur:
				case ETile.WhiteUnicorn:
				case ETile.GrayUnicorn:
				case ETile.BlackUnicorn:
				case ETile.BrownPudding:
				case ETile.Mace:
				case ETile.BlueVioletPotion:
				case ETile.RosyBrownPotion:
				case ETile.DeepPinkPotion:
				case ETile.LimeGreenPotion:
				case ETile.CrimsonPotion:
				case ETile.DeepSkyBluePotion:
				case ETile.GrayPotion:
				case ETile.MidnightBluePotion:
				case ETile.AliceBluePotion:
				case ETile.BrownPotion:
				case ETile.DarkOrangePotion:
				case ETile.FuchsiaPotion:
				case ETile.LightGreenPotion:
				case ETile.LightPinkPotion:
				case ETile.YellowPotion:
				case ETile.GreenPotion:
				case ETile.PucePotion:
				case ETile.LightOrangePotion:
				case ETile.BlueVioletScroll:
				case ETile.RosyBrownScroll:
				case ETile.DeepPinkScroll:
				case ETile.LimeGreenScroll:
				case ETile.CrimsonScroll:
				case ETile.DeepSkyBlueScroll:
				case ETile.GrayScroll:
				case ETile.MidnightBlueScroll:
				case ETile.YellowScroll:
				case ETile.OrangeScroll:
				case ETile.DarkGreenScroll:
				case ETile.BlueWand:
				case ETile.GrayWand:
				case ETile.LimeGreenWand:
				case ETile.PinkWand:
				case ETile.RedWand:
				case ETile.SkyBlueWand:
				case ETile.YellowWand:
				case ETile.SilverWand:
				case ETile.TourmalineWand:
				case ETile.WoodenWand:
				case ETile.OrcishCloak:
				case ETile.DwarvishCloak:
				case ETile.LeatherCloak:
				case ETile.MagicCloak:
				case ETile.YellowCloak:
				case ETile.RedCloak:
				case ETile.Tiger:
				case ETile.GiantBeattle:
				case ETile.Horse:
				case ETile.Ogre:
				case ETile.Cherry:
				case ETile.FoodRation:
				case ETile.GnomeMummy:
				case ETile.Wolf:
				case ETile.MordorOrc:
				case ETile.Scorpion:
				case ETile.RustMonster:
				case ETile.Gargoyle:
				case ETile.WinterWolfCub:
				case ETile.WinterWolf:
				case ETile.WoodNymph:
				case ETile.Cleaver:
				case ETile.Staff:
				case ETile.Book1:
				case ETile.Book2:
				case ETile.Book3:
				case ETile.Book4:
				case ETile.Book5:
				case ETile.Book6:
				case ETile.Book7:
				case ETile.Book8:
				case ETile.Book9:
				case ETile.Book10:
				case ETile.Book11:
				case ETile.Book12:
				case ETile.Book13:
				case ETile.Book14:
				case ETile.MagicGloves2:
				case ETile.BlackHelm:
				case ETile.LargeShield:
				case ETile.ElvenMithrilCoat:
				case ETile.DwarvishMithrilCoat:
				case ETile.PlumedHelm:
				case ETile.Robe:
				case ETile.RoundShield:
				case ETile.Scimitar:
				case ETile.Sting:
				case ETile.FeltHat:
				case ETile.ConicalHat:
				case ETile.Chest:
				case ETile.Club:
				case ETile.ElfMummy:
				case ETile.Web:
				case ETile.BlackRat:
				case ETile.GiantRat:
				case ETile.RatKing:
				case ETile.Cheese:
				case ETile.BabyBlackNaga:
				case ETile.BabyGoldenNaga:
				case ETile.BabyGreenNaga:
				case ETile.BabyRedNaga:
				case ETile.BlackNaga:
				case ETile.GoldenNaga:
				case ETile.GreenNaga:
				case ETile.RedNaga:
				case ETile.RockTroll:
				case ETile.FireGiant:
				case ETile.Fountain:
				case ETile.HellHoundPup:
				case ETile.OrcCaptain:
				case ETile.ShopKeeper:
				case ETile.OrcMummy:
				case ETile.ShopMarker:
				case ETile.YellowLight:
				case ETile.Boots1:
				case ETile.Boots2:
				case ETile.Boots3:
				case ETile.Boots4:
				case ETile.Boots5:
				case ETile.Wumpus:
				case ETile.LordSolsavex:
				case ETile.Magicbane:
				case ETile.Yeti:
				case ETile.GreekHelm:
				case ETile.OrbColumn:
				case ETile.Leprechaun:
				case ETile.MagicGloves1:
				case ETile.QueenBee:
				case ETile.Paladin:
				case ETile.ShortSword:
				case ETile.LongSword:
				case ETile.UnicornHorn:
				case ETile.Excalibur:
				case ETile.WarHammer:
				case ETile.OrcShaman:
				case ETile.GiantSpider:
				case ETile.MagicGloves:
				case ETile.EyeWand:
				case ETile.JaggedWand:
				case ETile.LeatherArmor:
				case ETile.OrcishShield:
				case ETile.RolledScroll:
				case ETile.HornedPotion:
				case ETile.StarPotion:
				case ETile.Book15:
				case ETile.RedPotion:
				case ETile.ClearPotion:
				case ETile.Book16:
				case ETile.Book17:
				case ETile.GasSporeExposion:
				// The WallRoom_*, Doorway_*, Column and WallRoom_Solid tiles below are listed, but
				// the Wall* and RoomWall* tiles are not. Only the former get New/ in front of
				// their Dungeon/ path.
				case ETile.WallRoom_U:
				case ETile.WallRoom_D:
				case ETile.WallRoom_L:
				case ETile.WallRoom_R:
				case ETile.WallRoom_DL:
				case ETile.WallRoom_UL:
				case ETile.WallRoom_DR:
				case ETile.WallRoom_UR:
				case ETile.WallRoom_U_D:
				case ETile.WallRoom_L_R:
				case ETile.WallRoom_DR_UR:
				case ETile.WallRoom_DL_DR:
				case ETile.WallRoom_UL_DL:
				case ETile.WallRoom_UL_UR:
				case ETile.WallRoom_D_DR_R:
				case ETile.WallRoom_L_DL_D:
				case ETile.WallRoom_L_UL_U:
				case ETile.WallRoom_U_UR_R:
				case ETile.WallRoom_D_DR_R_UL:
				case ETile.WallRoom_L_DL_D_UR:
				case ETile.WallRoom_L_UL_U_DR:
				case ETile.WallRoom_U_UR_R_DL:
				case ETile.WallRoom_DR_UR_L:
				case ETile.WallRoom_DL_DR_U:
				case ETile.WallRoom_UL_DL_R:
				case ETile.WallRoom_UL_UR_D:
				case ETile.Doorway_U:
				case ETile.Doorway_D:
				case ETile.Doorway_L:
				case ETile.Doorway_R:
				case ETile.Column:
				case ETile.WallRoom_Solid:
				case ETile.WallRoom_D_DL_L_UL_U:
				case ETile.WallRoom_L_UL_U_UR_R:
				case ETile.WallRoom_R_DR_D_DL_L:
				case ETile.WallRoom_U_UR_R_DR_D:
				case ETile.ForceBolt:
				case ETile.CyanScroll:
				case ETile.PurpleScroll:
				case ETile.RedScroll:
				case ETile.KoboldLord:
				case ETile.ButterflyWand:
				case ETile.OrbWand:
				case ETile.BoneWand:
				case ETile.BurstWand:
				case ETile.GreenDragon:
				case ETile.GreenRat:
				case ETile.Book18:
				case ETile.Book19:
				case ETile.Book20:
				case ETile.Book21:
				case ETile.GreenDragonScales:
				case ETile.Ghoul:
				case ETile.Bow:
				case ETile.ElvenBow:
				case ETile.Arrow:
				case ETile.ElvenArrow:
				case ETile.SilverArrow:
				case ETile.Priest:
				case ETile.Ranger:
				case ETile.Archer:
				case ETile.ArrowShot:
				case ETile.ElvenArrowShot:
				case ETile.SilverArrowShot:
				case ETile.Ogresmasher:
				case ETile.Brahmastra:
				case ETile.FrostGiant:
				case ETile.GiantMummy:
				case ETile.GiantZombie:
					// All the cases above fall through to this single return. Everything else
					// returns false, including None, Empty and Auto, which never reach this call
					// because their image stays null.
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Called to determine the image identifier for the given tile.
		/// The link and artist are always returned as null.
		/// </summary>
		public static void GetTileInformation(ETile tile, out string image, out string link, out string artist)
		{
			// All three outputs start as null, and the switch assigns only image. So link and
			// artist stay null on every path, and image stays null for any tile whose case sets
			// nothing.
			image = link = artist = null;

			// Only base paths are chosen here; prefixing and the high-contrast rewrite happen
			// after the switch. Each case ends in break and each tile appears once, so the order
			// of the cases does not change the result.
			switch (tile)
			{
				case ETile.Corridor:
					image = "Dungeon/Corridor";
					break;
				// The lit and dark form of each numbered room share one path, so lighting is not
				// encoded in the image identifier. These paths already contain New but are not in
				// HasNewImage, so nothing more is prefixed.
				case ETile.Room1Lit:
				case ETile.Room1Dark:
					image = "Dungeon/New/Room1";
					break;
				case ETile.Room2Lit:
				case ETile.Room2Dark:
					image = "Dungeon/New/Room2";
					break;
				case ETile.Room3Lit:
				case ETile.Room3Dark:
					image = "Dungeon/New/Room3";
					break;
				case ETile.Room4Lit:
				case ETile.Room4Dark:
					image = "Dungeon/New/Room4";
					break;
				case ETile.Room5Lit:
				case ETile.Room5Dark:
					image = "Dungeon/New/Room5";
					break;
				case ETile.Room6Lit:
				case ETile.Room6Dark:
					image = "Dungeon/New/Room6";
					break;
				case ETile.Room7Lit:
				case ETile.Room7Dark:
					image = "Dungeon/New/Room7";
					break;
				case ETile.Room8Lit:
				case ETile.Room8Dark:
					image = "Dungeon/New/Room8";
					break;
				case ETile.Room9Lit:
				case ETile.Room9Dark:
					image = "Dungeon/New/Room9";
					break;
				// The side letters move ahead of Wall in the path: RoomWallUR gives
				// Dungeon/New/RoomURWall. These tiles are not in HasNewImage, so in high contrast
				// the path becomes Dungeon/HC/New/RoomURWall.
				case ETile.RoomWallD:
					image = "Dungeon/New/RoomDWall";
					break;
				case ETile.RoomWallL:
					image = "Dungeon/New/RoomLWall";
					break;
				case ETile.RoomWallU:
					image = "Dungeon/New/RoomUWall";
					break;
				case ETile.RoomWallR:
					image = "Dungeon/New/RoomRWall";
					break;
				case ETile.RoomWallUR:
					image = "Dungeon/New/RoomURWall";
					break;
				case ETile.RoomWallDR:
					image = "Dungeon/New/RoomDRWall";
					break;
				case ETile.RoomWallUL:
					image = "Dungeon/New/RoomULWall";
					break;
				case ETile.RoomWallDL:
					image = "Dungeon/New/RoomDLWall";
					break;
				// Both tiles are in HasNewImage, so Dungeon/Room ends as New/Dungeon/Room, or
				// New/Dungeon/HC/Room with high contrast on.
				case ETile.RoomLit:
				case ETile.RoomDark:
					image = "Dungeon/Room";
					break;
				// Not in HasNewImage, so the path stays Dungeon/Wall, or becomes Dungeon/HC/Wall
				// in high contrast.
				case ETile.WallStandalone:
					image = "Dungeon/Wall";
					break;
				// The four corner tiles take the image named with the other vertical letter:
				// WallUL uses WallDL, WallUR uses WallDR, WallDL uses WallUL and WallDR uses
				// WallUR. The straight and multi-way walls below use their own names.
				case ETile.WallUL:
					image = "Dungeon/WallDL";
					break;
				case ETile.WallUR:
					image = "Dungeon/WallDR";
					break;
				case ETile.WallDL:
					image = "Dungeon/WallUL";
					break;
				case ETile.WallDR:
					image = "Dungeon/WallUR";
					break;
				case ETile.WallUD:
					image = "Dungeon/WallUD";
					break;
				case ETile.WallLR:
					image = "Dungeon/WallLR";
					break;
				case ETile.WallUDR:
					image = "Dungeon/WallUDR";
					break;
				case ETile.WallUDL:
					image = "Dungeon/WallUDL";
					break;
				case ETile.WallDLR:
					image = "Dungeon/WallDLR";
					break;
				case ETile.WallUDLR:
					image = "Dungeon/WallUDLR";
					break;
				case ETile.WallULR:
					image = "Dungeon/WallULR";
					break;
				case ETile.DownStairs:
					image = "Dungeon/DownStairs";
					break;
				case ETile.UpStairs:
					image = "Dungeon/UpStairs";
					break;
				case ETile.Fountain:
					image = "Dungeon/Fountain";
					break;
				// ShopMarker is in HasNewImage, so its final path is New/Dungeon/Shop, and high
				// contrast turns that into New/Dungeon/HC/Shop.
				case ETile.ShopMarker:
					image = "Dungeon/Shop";
					break;

				// Monsters
				case ETile.Mage:
					// Monster paths do not always follow the tile name: Mage uses Wizard, Fighter
					// uses Barbarian and Paladin uses the Fighter image. Monsters/ paths contain
					// no Dungeon/, so high contrast leaves them alone.
					image = "Monsters/Wizard";
					break;
				case ETile.Fighter:
					image = "Monsters/Barbarian";
					break;
				case ETile.Paladin:
					image = "Monsters/Fighter";
					break;

				case ETile.RatKing:
					image = "Monsters/RatKing";
					break;
				case ETile.BlackRat:
					image = "Monsters/BlackRat";
					break;
				case ETile.GiantRat:
					image = "Monsters/GiantRat";
					break;
				case ETile.SewerRat:
					image = "Monsters/Rat";
					break;
				case ETile.RabidRat:
					image = "Monsters/PinkRat";
					break;
				case ETile.Skeleton:
					image = "Monsters/Skeleton";
					break;
				case ETile.BlueMage:
					image = "Monsters/BlueMage";
					break;
				case ETile.DarkMage:
					image = "Monsters/DarkMage";
					break;
				case ETile.Imp:
					image = "Monsters/Imp";
					break;
				case ETile.Jackal:
					image = "Monsters/Jackal";
					break;
				case ETile.Fox:
					image = "Monsters/Fox";
					break;
				case ETile.Coyote:
					image = "Monsters/Coyote";
					break;
				case ETile.Newt:
					image = "Monsters/Newt";
					break;
				case ETile.Tiger:
					image = "Monsters/Tiger";
					break;
				case ETile.GreenRat:
					image = "Monsters/GreenRat";
					break;

				// gold
				case ETile.Gold:
					image = "Items/Gold";
					break;

				// armor
				case ETile.Platemail:
					image = "Items/Armor/Plate";
					break;
				case ETile.BronzePlatemail:
					image = "Items/Armor/BronzePlate";
					break;

				case ETile.GreenLeather:
					image = "Items/Armor/GreenLeather";
					break;
				case ETile.ElvenLeather:
					image = "Items/Armor/ElvenLeather";
					break;
				case ETile.LeatherGloves:
					image = "Items/Armor/LeatherGloves";
					break;
				case ETile.Cloak:
					image = "Items/Armor/Cloak";
					break;
				case ETile.OrcishCloak:
					image = "Items/Armor/Cloaks/GrayCloak";
					break;
				case ETile.DwarvishCloak:
					image = "Items/Armor/Cloaks/DarkBrownCloak";
					break;
				case ETile.LeatherCloak:
					image = "Items/Armor/Cloaks/BrownCloak";
					break;
				case ETile.MagicCloak:
					image = "Items/Armor/Cloaks/MagicCloak";
					break;
				case ETile.RedCloak:
					image = "Items/Armor/Cloaks/RedCloak";
					break;
				case ETile.YellowCloak:
					image = "Items/Armor/Cloaks/YellowCloak";
					break;
				case ETile.DwarvishIronHelm:
					image = "Items/Armor/Helm";
					break;
				case ETile.OrcishHelm:
					image = "Items/Armor/OrcishHelm";
					break;
				case ETile.LowBoots:
					// Util.Assert(false, ...) flags any use of LowBoots; if that call returns, the
					// path is still set. LowBoots is not in HasNewImage, so the result stays
					// Items/Armor/LowBoot.
					Util.Assert(false, "Someone using LowBoots tile?");
					image = "Items/Armor/LowBoot";
					break;
				case ETile.HighBoots:
					image = "Items/Armor/HighBoot";
					break;
				case ETile.IronShoes:
					image = "Items/Armor/IronShoes";
					break;
				case ETile.Dagger:
					image = "Items/Weapons/Dagger";
					break;
				case ETile.ShortSword:
					image = "Items/Weapons/ShortSword";
					break;
				case ETile.LongSword:
					image = "Items/Weapons/LongSword";
					break;
				case ETile.OrcishShortSword:
					image = "Items/Weapons/BlackDagger";
					break;
				case ETile.OrcishDagger:
					image = "Items/Weapons/OrcishDagger";
					break;
				case ETile.ElvenDagger:
					image = "Items/Weapons/ElvenDagger";
					break;
				case ETile.SilverDagger:
					image = "Items/Weapons/SilverDagger";
					break;
				case ETile.Knife:
					image = "Items/Weapons/Knife";
					break;
				case ETile.Axe:
					image = "Items/Weapons/Axe";
					break;
				case ETile.Excalibur:
					image = "Items/Weapons/Excalibur";
					break;
				case ETile.WarHammer:
					image = "Items/Weapons/WarHammer";
					break;
				case ETile.Cleaver:
					image = "Items/Weapons/Cleaver";
					break;
				case ETile.BattleAxe:
					image = "Items/Weapons/BattleAxe";
					break;
				case ETile.Scroll:
					image = "Items/Scrolls/Scroll";
					break;
				case ETile.RolledScroll:
					image = "Items/Scrolls/RolledScroll";
					break;
				case ETile.BlueVioletScroll:
					image = "Items/Scrolls/BlueVioletScroll";
					break;
				case ETile.RosyBrownScroll:
					image = "Items/Scrolls/RosyBrownScroll";
					break;
				case ETile.DeepPinkScroll:
					image = "Items/Scrolls/DeepPinkScroll";
					break;
				case ETile.LimeGreenScroll:
					image = "Items/Scrolls/LimeGreenScroll";
					break;
				case ETile.CrimsonScroll:
					image = "Items/Scrolls/CrimsonScroll";
					break;
				case ETile.DeepSkyBlueScroll:
					image = "Items/Scrolls/DeepSkyBlueScroll";
					break;
				case ETile.GrayScroll:
					image = "Items/Scrolls/GrayScroll";
					break;
				case ETile.MidnightBlueScroll:
					image = "Items/Scrolls/MidnightBlueScroll";
					break;
				case ETile.YellowScroll:
					image = "Items/Scrolls/YellowScroll";
					break;
				case ETile.OrangeScroll:
					image = "Items/Scrolls/OrangeScroll";
					break;
				case ETile.DarkGreenScroll:
					image = "Items/Scrolls/DarkGreenScroll";
					break;
				case ETile.CyanScroll:
					image = "Items/Scrolls/CyanScroll";
					break;
				case ETile.PurpleScroll:
					image = "Items/Scrolls/PurpleScroll";
					break;
				case ETile.RedScroll:
					image = "Items/Scrolls/RedScroll";
					break;

				// potions
				case ETile.Potion:
					// The generic Potion tile uses Items/Potion and is not in HasNewImage. Every
					// colored potion below sits under Items/Potions/ and is listed there, so each
					// one ends up under New/Items/Potions/.
					image = "Items/Potion";
					break;
				case ETile.BlueVioletPotion:
					image = "Items/Potions/BlueVioletPotion";
					break;
				case ETile.RosyBrownPotion:
					image = "Items/Potions/RosyBrownPotion";
					break;
				case ETile.DeepPinkPotion:
					image = "Items/Potions/DeepPinkPotion";
					break;
				case ETile.LimeGreenPotion:
					image = "Items/Potions/LimeGreenPotion";
					break;
				case ETile.CrimsonPotion:
					image = "Items/Potions/CrimsonPotion";
					break;
				case ETile.DeepSkyBluePotion:
					image = "Items/Potions/DeepSkyBluePotion";
					break;
				case ETile.HornedPotion:
					image = "Items/Potions/HornedPotion";
					break;
				case ETile.StarPotion:
					image = "Items/Potions/StarPotion";
					break;
				case ETile.RedPotion:
					image = "Items/Potions/RedPotion";
					break;
				case ETile.ClearPotion:
					image = "Items/Potions/ClearPotion";
					break;
				case ETile.GrayPotion:
					image = "Items/Potions/GrayPotion";
					break;
				case ETile.MidnightBluePotion:
					image = "Items/Potions/MidnightBluePotion";
					break;
				case ETile.AliceBluePotion:
					image = "Items/Potions/AliceBluePotion";
					break;
				case ETile.BrownPotion:
					image = "Items/Potions/BrownPotion";
					break;
				case ETile.DarkOrangePotion:
					image = "Items/Potions/DarkOrangePotion";
					break;
				case ETile.FuchsiaPotion:
					image = "Items/Potions/FushiaPotion";
					break;
				case ETile.LightGreenPotion:
					image = "Items/Potions/LightGreenPotion";
					break;
				case ETile.LightPinkPotion:
					image = "Items/Potions/LightPinkPotion";
					break;
				case ETile.YellowPotion:
					image = "Items/Potions/YellowPotion";
					break;
				case ETile.GreenPotion:
					image = "Items/Potions/GreenPotion";
					break;
				case ETile.PucePotion:
					image = "Items/Potions/PucePotion";
					break;
				case ETile.LightOrangePotion:
					image = "Items/Potions/LightOrangePotion";
					break;

				// more monsters
				case ETile.Lichen:
					image = "Monsters/Lichen";
					break;
				case ETile.GiantBat:
					image = "Monsters/Bat";
					break;
				case ETile.Bat:
					image = "Monsters/SmallBat";
					break;
				case ETile.Gecko:
					image = "Monsters/Gecko";
					break;
				case ETile.MordorOrc:
					image = "Monsters/MordorOrc";
					break;
				case ETile.KoboldZombie:
					image = "Monsters/KoboldZombie";
					break;
				case ETile.Iguana:
					image = "Monsters/Iguana";
					break;
				case ETile.Wolf:
					image = "Monsters/GrayWolf";
					break;
				case ETile.WinterWolfCub:
					image = "Monsters/WinterWolfCub";
					break;
				case ETile.WinterWolf:
					image = "Monsters/WinterWolf";
					break;
				case ETile.GnomeMummy:
					image = "Monsters/Mummy";
					break;
				case ETile.GasSpore:
					image = "Monsters/Spore";
					break;
				case ETile.Priest:
					image = "Monsters/Priest";
					break;
				case ETile.Ranger:
					image = "Monsters/Ranger";
					break;
				case ETile.Archer:
					image = "Monsters/Archer";
					break;
				case ETile.Snake:
					image = "Monsters/Snake";
					break;
				case ETile.GarterSnake:
					image = "Monsters/GarterSnake";
					break;
				case ETile.CaveSpider:
					image = "Monsters/Spider";
					break;
				case ETile.OrcShaman:
					image = "Monsters/OrcShaman";
					break;

				case ETile.Rothe:
					image = "Monsters/Rothe";
					break;
				case ETile.AcidBlob:
					image = "Monsters/AcidBlob";
					break;
				case ETile.GrayOoze:
					image = "Monsters/Blob";
					break;
				case ETile.BlueJelly:
					image = "Monsters/BlueJelly";
					break;
				case ETile.FloatingEye:
					image = "Monsters/FloatingEye";
					break;

				// more armor
				case ETile.Chainmail:
					image = "Items/Armor/Chainmail";
					break;
				case ETile.OrcishChainmail:
					image = "Items/Armor/OrcishChainmail";
					break;
				case ETile.StuddedLeather:
					image = "Items/Armor/StuddedLeather";
					break;
				case ETile.LeatherArmor:
					image = "Items/Armor/LeatherArmor";
					break;
				case ETile.DragonScale:
					image = "Items/Armor/DragonScale";
					break;
				case ETile.Scalemail:
					image = "Items/Armor/Scalemail";
					break;

				// effects
				case ETile.ArrowShot:
					// Effect paths mix letter case, for example Effects/fire next to
					// Effects/Blood. The string is returned exactly as written, so the case here
					// is what the caller receives.
					image = "Effects/Arrow";
					break;
				case ETile.ElvenArrowShot:
					image = "Effects/ElvenArrow";
					break;
				case ETile.SilverArrowShot:
					image = "Effects/SilverArrow";
					break;
				case ETile.Fire:
					image = "Effects/fire";
					break;
				case ETile.ForceBolt:
					image = "Effects/forcebolt";
					break;
				case ETile.Gas:
					image = "Effects/gas";
					break;
				case ETile.Blood:
					image = "Effects/Blood";
					break;
				// Smoke, Sleep and LevelUp are not in HasNewImage, unlike the other effects above,
				// so their paths stay Effects/Smoke and so on without the prefix.
				case ETile.Smoke:
					image = "Effects/Smoke";
					break;
				case ETile.Sleep:
					image = "Effects/Sleep";
					break;
				case ETile.LevelUp:
					image = "Effects/LevelUp";
					break;

				// more monsters
				case ETile.Goblin:
					image = "Monsters/Goblin";
					break;
				case ETile.BabyCrocodile:
					image = "Monsters/Crocodile";
					break;
				case ETile.GiantAnt:
					image = "Monsters/Ant";
					break;
				case ETile.FireAnt:
					image = "Monsters/FireAnt";
					break;
				case ETile.SoldierAnt:
					image = "Monsters/BlueAnt";
					break;
				case ETile.QueenBee:
					image = "Monsters/QueenBee";
					break;

				// All four hatchling tiles assert and then share one path. Only RedNagaHatchling
				// is in HasNewImage, so it yields New/Monsters/GoldenNagaHatchling while the other
				// three yield Monsters/GoldenNagaHatchling.
				case ETile.GrayNagaHatchling:
				case ETile.GoldenNagaHatchling:
				case ETile.GreenNagaHatchling:
				case ETile.RedNagaHatchling:
					Util.Assert(false, "Using NagaHatchling tile?");
					image = "Monsters/GoldenNagaHatchling";
					break;
				case ETile.Hobbit:
					image = "Monsters/Hobbit";
					break;
				case ETile.HillOrc:
					image = "Monsters/Orc";
					break;
				case ETile.KoboldLord:
					image = "Monsters/KoboldLord";
					break;

				// wands
				case ETile.Wand:
					// The generic Wand tile uses Items/Wand and gets no prefix. The colored and
					// shaped wands below live under Items/Wands/ and all get New/.
					image = "Items/Wand";
					break;
				case ETile.BlueWand:
					image = "Items/Wands/BlueWand";
					break;
				case ETile.GrayWand:
					image = "Items/Wands/GrayWand";
					break;
				case ETile.LimeGreenWand:
					image = "Items/Wands/LimeGreenWand";
					break;
				case ETile.PinkWand:
					image = "Items/Wands/PinkWand";
					break;
				case ETile.RedWand:
					image = "Items/Wands/RedWand";
					break;
				case ETile.EyeWand:
					image = "Items/Wands/EyeWand";
					break;
				case ETile.JaggedWand:
					image = "Items/Wands/JaggedWand";
					break;
				case ETile.SkyBlueWand:
					image = "Items/Wands/SkyBlueWand";
					break;
				case ETile.YellowWand:
					image = "Items/Wands/YellowWand";
					break;
				case ETile.SilverWand:
					image = "Items/Wands/SilverWand";
					break;
				case ETile.TourmalineWand:
					image = "Items/Wands/TourmalineWand";
					break;
				case ETile.WoodenWand:
					image = "Items/Wands/WoodenWand";
					break;
				case ETile.ButterflyWand:
					image = "Items/Wands/ButterflyWand";
					break;
				case ETile.OrbWand:
					image = "Items/Wands/OrbWand";
					break;
				case ETile.BoneWand:
					image = "Items/Wands/BoneWand";
					break;
				case ETile.BurstWand:
					image = "Items/Wands/BurstWand";
					break;
				// Cold, Lightning and Missile are grouped with the wands but use Effects/ paths.
				// All three are in HasNewImage and end under New/Effects/.
				case ETile.Cold:
					image = "Effects/cold";
					break;
				case ETile.Lightning:
					image = "Effects/lightning";
					break;
				case ETile.Missile:
					image = "Effects/missile";
					break;
				case ETile.GasSporeExposion:
					image = "Effects/gassporeexp";
					break;

				// even more monsters
				case ETile.GnomeZombie:
					image = "Monsters/ZombieGnome";
					break;
				case ETile.KillerBee:
					image = "Monsters/KillerBee";
					break;
				case ETile.GreenDragon:
					image = "Monsters/GreenDragon";
					break;
				case ETile.Raven:
					image = "Monsters/Raven";
					break;
				case ETile.PlainsCentaur:
					image = "Monsters/Centaur";
					break;
				case ETile.WhiteUnicorn:
					image = "Monsters/WhiteUnicorn";
					break;
				case ETile.GrayUnicorn:
					image = "Monsters/GrayUnicorn";
					break;
				case ETile.BlackUnicorn:
					image = "Monsters/BlackUnicorn";
					break;
				case ETile.Horse:
					image = "Monsters/Horse";
					break;
				case ETile.GiantBeattle:
					image = "Monsters/GiantBeattle";
					break;
				case ETile.GridBug:
					image = "Monsters/GridBug";
					break;
				case ETile.BrownPudding:
					image = "Monsters/Blob2";
					break;
				case ETile.Ogre:
					image = "Monsters/Ogre";
					break;
				case ETile.Scorpion:
					image = "Monsters/Scorpion";
					break;
				case ETile.RustMonster:
					image = "Monsters/RustMonster";
					break;
				case ETile.RockTroll:
					image = "Monsters/RockTroll";
					break;
				case ETile.FireGiant:
					image = "Monsters/FireGiant";
					break;
				case ETile.Gargoyle:
					image = "Monsters/Gargoyle";
					break;

				// more weapons and stuff
				case ETile.Mace:
					image = "Items/Weapons/Mace";
					break;
				case ETile.Cherry:
					image = "Items/Comestibles/Cherry";
					break;
				case ETile.Cheese:
					image = "Items/Comestibles/Cheese";
					break;
				case ETile.FoodRation:
					image = "Items/Comestibles/FoodRation";
					break;
				// Corpse is not in HasNewImage, so its path stays Items/Comestibles/Corpse.
				// Cherry, Cheese and FoodRation are listed and gain New/.
				case ETile.Corpse:
					image = "Items/Comestibles/Corpse";
					break;

				// even more monsters
				case ETile.WoodNymph:
					image = "Monsters/Nymph";
					break;

				// staves, rods, and books
				case ETile.Staff:
					image = "Items/Weapons/Staff";
					break;
				case ETile.Book1:
					image = "Items/Books/Book";
					break;
				case ETile.Book2:
					image = "Items/Books/Book2";
					break;
				case ETile.Book3:
					image = "Items/Books/Book3";
					break;
				case ETile.Book4:
					image = "Items/Books/Book4";
					break;
				case ETile.Book5:
					image = "Items/Books/Book5";
					break;
				case ETile.Book6:
					image = "Items/Books/Book6";
					break;
				case ETile.Book7:
					image = "Items/Books/Book7";
					break;
				case ETile.Book8:
					image = "Items/Books/Book8";
					break;
				case ETile.Book9:
					image = "Items/Books/Book9";
					break;
				case ETile.Book10:
					image = "Items/Books/Book10";
					break;
				case ETile.Book11:
					image = "Items/Books/Book11";
					break;
				case ETile.Book12:
					image = "Items/Books/Book12";
					break;
				case ETile.Book13:
					image = "Items/Books/Book13";
					break;
				case ETile.Book14:
					image = "Items/Books/Book14";
					break;
				case ETile.Book15:
					image = "Items/Books/Book15";
					break;
				case ETile.Book16:
					image = "Items/Books/Book16";
					break;
				case ETile.Book17:
					image = "Items/Books/Book17";
					break;
				case ETile.Book18:
					image = "Items/Books/Book18";
					break;
				case ETile.Book19:
					image = "Items/Books/Book19";
					break;
				case ETile.Book20:
					image = "Items/Books/Book20";
					break;
				case ETile.Book21:
					image = "Items/Books/Book21";
					break;

				// even more armor
				case ETile.MagicGloves2:
					image = "Items/Armor/BlackGloves";
					break;
				case ETile.MagicGloves:
					image = "Items/Armor/MagicGloves";
					break;
				case ETile.BlackHelm:
					image = "Items/Armor/BlackHelm";
					break;
				case ETile.GreenDragonScales:
					image = "Items/Armor/GreenDragonScales";
					break;
				case ETile.LargeShield:
					image = "Items/Armor/LargeShield";
					break;
				case ETile.ElvenMithrilCoat:
					image = "Items/Armor/MithrilArmor";
					break;
				case ETile.DwarvishMithrilCoat:
					image = "Items/Armor/DwarvishMithrilArmor";
					break;
				case ETile.PlumedHelm:
					image = "Items/Armor/PlumedHelm";
					break;
				// RingMail is the one armor tile in this group missing from HasNewImage, so its
				// path stays Items/Armor/RingMail.
				case ETile.RingMail:
					image = "Items/Armor/RingMail";
					break;
				case ETile.Robe:
					image = "Items/Armor/Robe";
					break;
				case ETile.RoundShield:
					image = "Items/Armor/RoundShield";
					break;
				case ETile.OrcishShield:
					image = "Items/Armor/OrcishShield";
					break;

				// missile weapons
				case ETile.Scimitar:
					image = "Items/Weapons/CurvedSword";
					break;
				case ETile.Bow:
					image = "Items/Weapons/Bow";
					break;
				case ETile.ElvenBow:
					image = "Items/Weapons/ElvenBow";
					break;
				case ETile.Arrow:
					image = "Items/Weapons/Arrow";
					break;
				case ETile.ElvenArrow:
					image = "Items/Weapons/ElvenArrow";
					break;
				case ETile.SilverArrow:
					image = "Items/Weapons/SilverArrow";
					break;

				// even more weapons
				case ETile.Sting:
					image = "Items/Weapons/OrnateDagger";
					break;
				case ETile.Ogresmasher:
					image = "Items/Weapons/Mjollnir";
					break;
				case ETile.Brahmastra:
					image = "Items/Weapons/Brahmastra";
					break;
				case ETile.FeltHat:
					image = "Items/Armor/BlueFeltHat";
					break;
				case ETile.ConicalHat:
					image = "Items/Armor/RaggedHat";
					break;

				case ETile.Chest:
					image = "Items/Chest";
					break;
				case ETile.UnicornHorn:
					image = "Items/UnicornHorn";
					break;
				case ETile.Club:
					image = "Items/Weapons/Club";
					break;
				case ETile.ElfMummy:
					image = "Monsters/GreenMummy";
					break;
				// Web is placed among monsters but uses a Dungeon/ path. It is in HasNewImage, so
				// high contrast turns it into New/Dungeon/HC/Web.
				case ETile.Web:
					image = "Dungeon/Web";
					break;
				case ETile.BabyBlackNaga:
					image = "Monsters/BabyBlackNaga";
					break;
				case ETile.BabyGoldenNaga:
					image = "Monsters/BabyGoldenNaga";
					break;
				case ETile.BabyGreenNaga:
					image = "Monsters/BabyGreenNaga";
					break;
				case ETile.BabyRedNaga:
					image = "Monsters/BabyRedNaga";
					break;
				case ETile.BlackNaga:
					image = "Monsters/BlackNaga";
					break;
				case ETile.GoldenNaga:
					image = "Monsters/GoldenNaga";
					break;
				case ETile.GreenNaga:
					image = "Monsters/GreenNaga";
					break;
				case ETile.RedNaga:
					image = "Monsters/RedNaga";
					break;
				case ETile.Gnome:
					image = "Monsters/Gnome";
					break;
				case ETile.HellHoundPup:
					image = "Monsters/HellHound";
					break;
				case ETile.OrcCaptain:
					image = "Monsters/OrcCaptain";
					break;
				case ETile.ShopKeeper:
					image = "Monsters/ShopKeeper";
					break;
				case ETile.OrcMummy:
					image = "Monsters/Mummy2";
					break;
				case ETile.YellowLight:
					image = "Monsters/YellowLight";
					break;
				case ETile.GiantSpider:
					image = "Monsters/GiantSpider";
					break;
				case ETile.Wumpus:
					image = "Monsters/Wumpus";
					break;
				case ETile.LordSolsavex:
					image = "Monsters/Solsavex";
					break;

				// more boots
				case ETile.Boots1:
					image = "Items/Armor/Boots1";
					break;
				case ETile.Boots2:
					image = "Items/Armor/Boots2";
					break;
				case ETile.Boots3:
					image = "Items/Armor/Boots3";
					break;
				case ETile.Boots4:
					image = "Items/Armor/Boots4";
					break;
				case ETile.Boots5:
					image = "Items/Armor/Boots5";
					break;

				// more weapons
				case ETile.Magicbane:
					image = "Items/Weapons/OrnateDagger2";
					break;

				case ETile.Yeti:
					image = "Monsters/Yeti";
					break;
				case ETile.GreekHelm:
					image = "Items/Armor/GreekHelm";
					break;
				case ETile.MagicGloves1:
					image = "Items/Armor/RacingGloves";
					break;

				// etc
				case ETile.OrbColumn:
					// OrbColumn uses a Dungeon/ path and is in HasNewImage, so it ends as
					// New/Dungeon/OrbColumn, or New/Dungeon/HC/OrbColumn in high contrast.
					image = "Dungeon/OrbColumn";
					break;

				// even more monsters!
				case ETile.Leprechaun:
					image = "Monsters/Leprechaun";
					break;
				case ETile.FrostGiant:
					image = "Monsters/FrostGiant";
					break;
				case ETile.GiantMummy:
					image = "Monsters/GiantMummy";
					break;
				case ETile.GiantZombie:
					image = "Monsters/GiantZombie";
					break;
				case ETile.Kobold:
					image = "Monsters/Kobold";
					break;
				case ETile.ElvenLeatherHelm:
					image = "Items/Armor/ElvenLeatherHelm";
					break;

				// even MOAR monsters!
				case ETile.Ghoul:
					image = "Monsters/Goul";
					break;
				case ETile.LargeKobold:
					image = "Monsters/LargeKobold";
					break;
				case ETile.KeystoneKop:
					image = "Monsters/KeystoneKop";
					break;

				// roguelike skin
				case ETile.WallRoom_U:
					// Each WallRoom_* path repeats the enum name after Dungeon/, and all of these
					// tiles are in HasNewImage. For example, WallRoom_UL_UR gives
					// New/Dungeon/WallRoom_UL_UR, and New/Dungeon/HC/WallRoom_UL_UR with high
					// contrast.
					image = "Dungeon/WallRoom_U";
					break;
				case ETile.WallRoom_D:
					image = "Dungeon/WallRoom_D";
					break;
				case ETile.WallRoom_L:
					image = "Dungeon/WallRoom_L";
					break;
				case ETile.WallRoom_R:
					image = "Dungeon/WallRoom_R";
					break;
				case ETile.WallRoom_DL:
					image = "Dungeon/WallRoom_DL";
					break;
				case ETile.WallRoom_UL:
					image = "Dungeon/WallRoom_UL";
					break;
				case ETile.WallRoom_DR:
					image = "Dungeon/WallRoom_DR";
					break;
				case ETile.WallRoom_UR:
					image = "Dungeon/WallRoom_UR";
					break;
				case ETile.WallRoom_U_D:
					image = "Dungeon/WallRoom_U_D";
					break;
				case ETile.WallRoom_L_R:
					image = "Dungeon/WallRoom_L_R";
					break;
				case ETile.WallRoom_DR_UR:
					image = "Dungeon/WallRoom_DR_UR";
					break;
				case ETile.WallRoom_DL_DR:
					image = "Dungeon/WallRoom_DL_DR";
					break;
				case ETile.WallRoom_UL_DL:
					image = "Dungeon/WallRoom_UL_DL";
					break;
				case ETile.WallRoom_UL_UR:
					image = "Dungeon/WallRoom_UL_UR";
					break;
				case ETile.WallRoom_D_DR_R:
					image = "Dungeon/WallRoom_D_DR_R";
					break;
				case ETile.WallRoom_L_DL_D:
					image = "Dungeon/WallRoom_L_DL_D";
					break;
				case ETile.WallRoom_L_UL_U:
					image = "Dungeon/WallRoom_L_UL_U";
					break;
				case ETile.WallRoom_U_UR_R:
					image = "Dungeon/WallRoom_U_UR_R";
					break;
				case ETile.WallRoom_D_DR_R_UL:
					image = "Dungeon/WallRoom_D_DR_R_UL";
					break;
				case ETile.WallRoom_L_DL_D_UR:
					image = "Dungeon/WallRoom_L_DL_D_UR";
					break;
				case ETile.WallRoom_L_UL_U_DR:
					image = "Dungeon/WallRoom_L_UL_U_DR";
					break;
				case ETile.WallRoom_U_UR_R_DL:
					image = "Dungeon/WallRoom_U_UR_R_DL";
					break;
				case ETile.WallRoom_DR_UR_L:
					image = "Dungeon/WallRoom_DR_UR_L";
					break;
				case ETile.WallRoom_DL_DR_U:
					image = "Dungeon/WallRoom_DL_DR_U";
					break;
				case ETile.WallRoom_UL_DL_R:
					image = "Dungeon/WallRoom_UL_DL_R";
					break;
				case ETile.WallRoom_UL_UR_D:
					image = "Dungeon/WallRoom_UL_UR_D";
					break;
				case ETile.WallRoom_D_DL_L_UL_U:
					image = "Dungeon/WallRoom_D_DL_L_UL_U";
					break;
				case ETile.WallRoom_L_UL_U_UR_R:
					image = "Dungeon/WallRoom_L_UL_U_UR_R";
					break;
				case ETile.WallRoom_R_DR_D_DL_L:
					image = "Dungeon/WallRoom_R_DR_D_DL_L";
					break;
				case ETile.WallRoom_U_UR_R_DR_D:
					image = "Dungeon/WallRoom_U_UR_R_DR_D";
					break;
				case ETile.Doorway_D:
					image = "Dungeon/DoorWay_D";
					break;
				case ETile.Doorway_U:
					image = "Dungeon/DoorWay_U";
					break;
				case ETile.Doorway_L:
					image = "Dungeon/DoorWay_L";
					break;
				case ETile.Doorway_R:
					image = "Dungeon/DoorWay_R";
					break;
				case ETile.Column:
					image = "Dungeon/Column";
					break;
				case ETile.WallRoom_Solid:
					image = "Dungeon/WallRoom_Solid";
					break;

				// The Cmd* tiles are not in HasNewImage and their paths lack Dungeon/. So
				// Commands/Eat and the others below come back exactly as written.
				case ETile.CmdEat:
					image = "Commands/Eat";
					break;

				case ETile.CmdFountain:
					image = "Commands/Fountain";
					break;

				case ETile.CmdLoot:
					image = "Commands/Loot";
					break;

				case ETile.CmdPay:
					image = "Commands/Pay";
					break;

				case ETile.CmdStairs:
					image = "Commands/Stairs";
					break;

				// meta
				case ETile.None:
					// None, Empty and Auto set nothing. The null check after the switch then
					// returns at once, with all three outputs null.
					break;
				case ETile.Empty:
					break;
				case ETile.Auto:
					break;

				// These tiles share the bare Placeholder path. It gets no New/ prefix, because
				// none of them is in HasNewImage, and no high-contrast rewrite, because it
				// contains no Dungeon/.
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
					image = "Placeholder";
					break;

				default:
					// A tile missing from every case triggers Util.Assert(false). If that call
					// returns, image stays null and the method returns with no path.
					Util.Assert(false);
					break;
			}

			// This must come before the string steps below, since concatenating is harmless but
			// image.Replace on a null string would throw a NullReferenceException.
			if (image == null)
				return;

			// The prefix goes in front of the whole base path. For Corridor, Dungeon/Corridor
			// becomes New/Dungeon/Corridor.
			if (Tile.HasNewImage(tile))
				image = "New/" + image;

			// The Platform.Platform.Instance check runs first, so GlobalSettings.HighContrast is
			// only read once a platform instance exists. Replace rewrites each Dungeon/ substring
			// wherever it sits: New/Dungeon/Corridor becomes New/Dungeon/HC/Corridor and
			// Dungeon/New/Room1 becomes Dungeon/HC/New/Room1. Monsters/, Items/, Effects/ and
			// Commands/ paths pass through unchanged.
			if (Platform.Platform.Instance != null && GlobalSettings.HighContrast)
				image = image.Replace("Dungeon/", "Dungeon/HC/");
		}

		/// <summary>
		/// converts a tile to a single character representation
		/// </summary>
		public static string TileToString(ETile tile)
		{
			// Only the corridor, empty space, the plain lit and dark rooms, the Wall* tiles and
			// three creature tiles have characters. Numbered rooms, WallRoom_* walls, other
			// monsters and all items fall to the default.
			switch (tile)
			{
				case ETile.Corridor: return "░";
				case ETile.Empty: return " ";
				// RoomDark renders as a blank, the same as Empty, so dark floor and empty space
				// look identical in this output. RoomLit gets a small dot.
				case ETile.RoomDark: return " ";
				case ETile.RoomLit: return "∙";
				case ETile.WallStandalone: return "`";
				// Each wall name lists the sides it connects toward, and the character is the
				// box-drawing glyph whose strokes run those ways. WallUL connects up and left,
				// giving ┘, and WallDLR connects down, left and right, giving ┬.
				case ETile.WallUL: return "┘";
				case ETile.WallUR: return "└";
				case ETile.WallDL: return "┐";
				case ETile.WallDR: return "┌";
				case ETile.WallUD: return "│";
				case ETile.WallLR: return "─";
				case ETile.WallUDR: return "├";
				case ETile.WallUDL: return "┤";
				case ETile.WallDLR: return "┬";
				case ETile.WallULR: return "┴";
				case ETile.WallUDLR: return "┼";

				// Mage and Fighter both render as @, so the two cannot be told apart in text
				// output. SewerRat is the only monster with its own letter.
				case ETile.Mage: return "@";
				case ETile.Fighter: return "@";
				case ETile.SewerRat: return "r";

				// fallback
				default:
					// Any tile without a case triggers Util.Assert(false) and, if that call
					// returns, renders as ~. No tile maps to ~ on purpose, so a ~ in the output
					// marks a tile missing from this switch.
					Util.Assert(false);
					return "~";
			}
		}

		#endregion
	}
}
