#pragma warning disable 1591

[assembly: Android.Runtime.ResourceDesigner("DungeonDroid.Resource", IsApplication = true)]

namespace DungeonDroid
{
	/// <summary>
	/// The attribute marks this class as output of Xamarin.Android.Build.Tasks, so hand edits are
	/// lost when that tool writes the file again. Every number below is made by aapt in the form
	/// 0x7fTTEEEE. 0x7f is the package byte, TT is the resource type and EEEE is the entry index.
	/// For example, 2130837504 is 0x7f020000: package 0x7f, type 0x02 (drawable), entry 0.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource
	{
		/// <summary>
		/// The type initializer runs before the first use of a static field or method of Resource.
		/// It does not run when only a const is read, because the compiler copies const values
		/// straight into the calling code.
		/// </summary>
		static Resource()
		{
			// The runtime is asked to refresh resource ids once, before any non-const member of
			// Resource is used.
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		/// <summary>
		/// The body is empty, so calling this method changes nothing in this class.
		/// </summary>
		public static void UpdateIdValues()
		{
		}

		/// <summary>
		/// This constructor is public and does nothing, so creating a Resource instance only runs
		/// the type initializer.
		/// </summary>
		public Resource()
		{
		}
		
		/// <summary>
		/// Drawable ids use type byte 0x02, and entries count up from 0 in name order. For example,
		/// Accent is entry 0 and xp_bar_states is entry 0x0299, which is 2130838169. Adding or
		/// removing a picture shifts every later entry. Any assembly that compiled against the old
		/// consts keeps the old numbers until it is rebuilt.
		/// </summary>
		public class Drawable
		{
			// aapt resource value: 0x7f020000
			public const int Accent = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int Alt = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int AppBarBg_sm = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int AppIcon = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int background = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int bottom_left = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int bottom_right = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int commands_Arrow = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int commands_Defend = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int commands_Deselect = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int commands_Discoveries = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int commands_DownStairs = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int commands_Drop = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int commands_Eat = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int commands_Fountain = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int commands_Help = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int commands_Inventory = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int commands_log = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int commands_Loot = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int commands_Loot_white = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int commands_Map = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int commands_Move = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int commands_Pay = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int commands_Quit = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int commands_Rest = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int commands_Rest_white = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int commands_SelectAll = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int commands_Spell = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int commands_Spell_white = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int commands_Spells = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int commands_Stairs = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int commands_WhatIs = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int contextual_active_state = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int contextual_normal_state = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int ctx_bottom = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int ctx_bottomleft = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int ctx_bottomright = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int ctx_btn = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int ctx_left = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int ctx_middle = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int ctx_right = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int ctx_top = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int ctx_topleft = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int ctx_topright = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int dungeon_Column = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int dungeon_Corridor = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int Dungeon_Divider = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int dungeon_DoorWay_D = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int dungeon_DoorWay_L = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int dungeon_DoorWay_R = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int dungeon_DoorWay_U = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int dungeon_DownStairs = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int dungeon_Fountain = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int dungeon_hc_Column = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int dungeon_hc_Corridor = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int dungeon_hc_DoorWay_D = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int dungeon_hc_DoorWay_L = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int dungeon_hc_DoorWay_R = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int dungeon_hc_DoorWay_U = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int dungeon_hc_DownStairs = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int dungeon_hc_Fountain = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int dungeon_hc_OrbColumn = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int dungeon_hc_OrbColumn_Full = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int dungeon_hc_Room = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int dungeon_hc_Shop = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int dungeon_hc_UpStairs = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int dungeon_hc_WallRoom_D = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int dungeon_hc_WallRoom_D_DL_L_UL_U = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int dungeon_hc_WallRoom_D_DR_R = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int dungeon_hc_WallRoom_D_DR_R_UL = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int dungeon_hc_WallRoom_DL = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int dungeon_hc_WallRoom_DL_DR = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int dungeon_hc_WallRoom_DL_DR_U = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int dungeon_hc_WallRoom_DR = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int dungeon_hc_WallRoom_DR_UR = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int dungeon_hc_WallRoom_DR_UR_L = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int dungeon_hc_WallRoom_L = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public const int dungeon_hc_WallRoom_L_DL_D = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int dungeon_hc_WallRoom_L_DL_D_UR = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int dungeon_hc_WallRoom_L_R = 2130837583;
			
			// aapt resource value: 0x7f020050
			public const int dungeon_hc_WallRoom_L_UL_U = 2130837584;
			
			// aapt resource value: 0x7f020051
			public const int dungeon_hc_WallRoom_L_UL_U_DR = 2130837585;
			
			// aapt resource value: 0x7f020052
			public const int dungeon_hc_WallRoom_L_UL_U_UR_R = 2130837586;
			
			// aapt resource value: 0x7f020053
			public const int dungeon_hc_WallRoom_R = 2130837587;
			
			// aapt resource value: 0x7f020054
			public const int dungeon_hc_WallRoom_R_DR_D_DL_L = 2130837588;
			
			// aapt resource value: 0x7f020055
			public const int dungeon_hc_WallRoom_Solid = 2130837589;
			
			// aapt resource value: 0x7f020056
			public const int dungeon_hc_WallRoom_U = 2130837590;
			
			// aapt resource value: 0x7f020057
			public const int dungeon_hc_WallRoom_U_D = 2130837591;
			
			// aapt resource value: 0x7f020058
			public const int dungeon_hc_WallRoom_U_UR_R = 2130837592;
			
			// aapt resource value: 0x7f020059
			public const int dungeon_hc_WallRoom_U_UR_R_DL = 2130837593;
			
			// aapt resource value: 0x7f02005a
			public const int dungeon_hc_WallRoom_U_UR_R_DR_D = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public const int dungeon_hc_WallRoom_UL = 2130837595;
			
			// aapt resource value: 0x7f02005c
			public const int dungeon_hc_WallRoom_UL_DL = 2130837596;
			
			// aapt resource value: 0x7f02005d
			public const int dungeon_hc_WallRoom_UL_DL_R = 2130837597;
			
			// aapt resource value: 0x7f02005e
			public const int dungeon_hc_WallRoom_UL_UR = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public const int dungeon_hc_WallRoom_UL_UR_D = 2130837599;
			
			// aapt resource value: 0x7f020060
			public const int dungeon_hc_WallRoom_UR = 2130837600;
			
			// aapt resource value: 0x7f020061
			public const int dungeon_hc_Web = 2130837601;
			
			// aapt resource value: 0x7f020062
			public const int dungeon_hc_Web_Full = 2130837602;
			
			// aapt resource value: 0x7f020063
			public const int dungeon_OrbColumn = 2130837603;
			
			// aapt resource value: 0x7f020064
			public const int dungeon_OrbColumn_Full = 2130837604;
			
			// aapt resource value: 0x7f020065
			public const int dungeon_Room = 2130837605;
			
			// aapt resource value: 0x7f020066
			public const int dungeon_Shop = 2130837606;
			
			// aapt resource value: 0x7f020067
			public const int dungeon_UpStairs = 2130837607;
			
			// aapt resource value: 0x7f020068
			public const int dungeon_WallRoom_D = 2130837608;
			
			// aapt resource value: 0x7f020069
			public const int dungeon_WallRoom_D_DL_L_UL_U = 2130837609;
			
			// aapt resource value: 0x7f02006a
			public const int dungeon_WallRoom_D_DR_R = 2130837610;
			
			// aapt resource value: 0x7f02006b
			public const int dungeon_WallRoom_D_DR_R_UL = 2130837611;
			
			// aapt resource value: 0x7f02006c
			public const int dungeon_WallRoom_DL = 2130837612;
			
			// aapt resource value: 0x7f02006d
			public const int dungeon_WallRoom_DL_DR = 2130837613;
			
			// aapt resource value: 0x7f02006e
			public const int dungeon_WallRoom_DL_DR_U = 2130837614;
			
			// aapt resource value: 0x7f02006f
			public const int dungeon_WallRoom_DR = 2130837615;
			
			// aapt resource value: 0x7f020070
			public const int dungeon_WallRoom_DR_UR = 2130837616;
			
			// aapt resource value: 0x7f020071
			public const int dungeon_WallRoom_DR_UR_L = 2130837617;
			
			// aapt resource value: 0x7f020072
			public const int dungeon_WallRoom_L = 2130837618;
			
			// aapt resource value: 0x7f020073
			public const int dungeon_WallRoom_L_DL_D = 2130837619;
			
			// aapt resource value: 0x7f020074
			public const int dungeon_WallRoom_L_DL_D_UR = 2130837620;
			
			// aapt resource value: 0x7f020075
			public const int dungeon_WallRoom_L_R = 2130837621;
			
			// aapt resource value: 0x7f020076
			public const int dungeon_WallRoom_L_UL_U = 2130837622;
			
			// aapt resource value: 0x7f020077
			public const int dungeon_WallRoom_L_UL_U_DR = 2130837623;
			
			// aapt resource value: 0x7f020078
			public const int dungeon_WallRoom_L_UL_U_UR_R = 2130837624;
			
			// aapt resource value: 0x7f020079
			public const int dungeon_WallRoom_R = 2130837625;
			
			// aapt resource value: 0x7f02007a
			public const int dungeon_WallRoom_R_DR_D_DL_L = 2130837626;
			
			// aapt resource value: 0x7f02007b
			public const int dungeon_WallRoom_Solid = 2130837627;
			
			// aapt resource value: 0x7f02007c
			public const int dungeon_WallRoom_U = 2130837628;
			
			// aapt resource value: 0x7f02007d
			public const int dungeon_WallRoom_U_D = 2130837629;
			
			// aapt resource value: 0x7f02007e
			public const int dungeon_WallRoom_U_UR_R = 2130837630;
			
			// aapt resource value: 0x7f02007f
			public const int dungeon_WallRoom_U_UR_R_DL = 2130837631;
			
			// aapt resource value: 0x7f020080
			public const int dungeon_WallRoom_U_UR_R_DR_D = 2130837632;
			
			// aapt resource value: 0x7f020081
			public const int dungeon_WallRoom_UL = 2130837633;
			
			// aapt resource value: 0x7f020082
			public const int dungeon_WallRoom_UL_DL = 2130837634;
			
			// aapt resource value: 0x7f020083
			public const int dungeon_WallRoom_UL_DL_R = 2130837635;
			
			// aapt resource value: 0x7f020084
			public const int dungeon_WallRoom_UL_UR = 2130837636;
			
			// aapt resource value: 0x7f020085
			public const int dungeon_WallRoom_UL_UR_D = 2130837637;
			
			// aapt resource value: 0x7f020086
			public const int dungeon_WallRoom_UR = 2130837638;
			
			// aapt resource value: 0x7f020087
			public const int dungeon_Web = 2130837639;
			
			// aapt resource value: 0x7f020088
			public const int dungeon_Web_Full = 2130837640;
			
			// aapt resource value: 0x7f020089
			public const int effects_Arrow = 2130837641;
			
			// aapt resource value: 0x7f02008a
			public const int effects_Blood = 2130837642;
			
			// aapt resource value: 0x7f02008b
			public const int effects_cold = 2130837643;
			
			// aapt resource value: 0x7f02008c
			public const int effects_ElvenArrow = 2130837644;
			
			// aapt resource value: 0x7f02008d
			public const int effects_fire = 2130837645;
			
			// aapt resource value: 0x7f02008e
			public const int effects_forcebolt = 2130837646;
			
			// aapt resource value: 0x7f02008f
			public const int effects_gas = 2130837647;
			
			// aapt resource value: 0x7f020090
			public const int effects_gassporeexp = 2130837648;
			
			// aapt resource value: 0x7f020091
			public const int effects_lightning = 2130837649;
			
			// aapt resource value: 0x7f020092
			public const int effects_missile = 2130837650;
			
			// aapt resource value: 0x7f020093
			public const int effects_SilverArrow = 2130837651;
			
			// aapt resource value: 0x7f020094
			public const int effects_Sleep = 2130837652;
			
			// aapt resource value: 0x7f020095
			public const int effects_smoke = 2130837653;
			
			// aapt resource value: 0x7f020096
			public const int GraySquare_bg = 2130837654;
			
			// aapt resource value: 0x7f020097
			public const int icons_bgr_active = 2130837655;
			
			// aapt resource value: 0x7f020098
			public const int icons_bgr_normal = 2130837656;
			
			// aapt resource value: 0x7f020099
			public const int inventory_bottom = 2130837657;
			
			// aapt resource value: 0x7f02009a
			public const int inventory_middle = 2130837658;
			
			// aapt resource value: 0x7f02009b
			public const int inventory_top = 2130837659;
			
			// aapt resource value: 0x7f02009c
			public const int item_armor_BlackGloves = 2130837660;
			
			// aapt resource value: 0x7f02009d
			public const int item_armor_BlackGloves_Full = 2130837661;
			
			// aapt resource value: 0x7f02009e
			public const int item_armor_BlackHelm = 2130837662;
			
			// aapt resource value: 0x7f02009f
			public const int item_armor_BlackHelm_Full = 2130837663;
			
			// aapt resource value: 0x7f0200a0
			public const int item_armor_BlueFeltHat = 2130837664;
			
			// aapt resource value: 0x7f0200a1
			public const int item_armor_BlueFeltHat_Full = 2130837665;
			
			// aapt resource value: 0x7f0200a2
			public const int item_armor_Boots1 = 2130837666;
			
			// aapt resource value: 0x7f0200a3
			public const int item_armor_Boots1_Full = 2130837667;
			
			// aapt resource value: 0x7f0200a4
			public const int item_armor_Boots2 = 2130837668;
			
			// aapt resource value: 0x7f0200a5
			public const int item_armor_Boots2_Full = 2130837669;
			
			// aapt resource value: 0x7f0200a6
			public const int item_armor_Boots3 = 2130837670;
			
			// aapt resource value: 0x7f0200a7
			public const int item_armor_Boots3_Full = 2130837671;
			
			// aapt resource value: 0x7f0200a8
			public const int item_armor_Boots4 = 2130837672;
			
			// aapt resource value: 0x7f0200a9
			public const int item_armor_Boots4_Full = 2130837673;
			
			// aapt resource value: 0x7f0200aa
			public const int item_armor_Boots5 = 2130837674;
			
			// aapt resource value: 0x7f0200ab
			public const int item_armor_Boots5_Full = 2130837675;
			
			// aapt resource value: 0x7f0200ac
			public const int item_armor_BronzePlate = 2130837676;
			
			// aapt resource value: 0x7f0200ad
			public const int item_armor_BronzePlate_Full = 2130837677;
			
			// aapt resource value: 0x7f0200ae
			public const int item_armor_Chainmail = 2130837678;
			
			// aapt resource value: 0x7f0200af
			public const int item_armor_Chainmail_Full = 2130837679;
			
			// aapt resource value: 0x7f0200b0
			public const int item_armor_cloaks_BrownCloak = 2130837680;
			
			// aapt resource value: 0x7f0200b1
			public const int item_armor_cloaks_BrownCloak_Full = 2130837681;
			
			// aapt resource value: 0x7f0200b2
			public const int item_armor_cloaks_DarkBrownCloak = 2130837682;
			
			// aapt resource value: 0x7f0200b3
			public const int item_armor_cloaks_DarkBrownCloak_Full = 2130837683;
			
			// aapt resource value: 0x7f0200b4
			public const int item_armor_cloaks_GrayCloak = 2130837684;
			
			// aapt resource value: 0x7f0200b5
			public const int item_armor_cloaks_GrayCloak_Full = 2130837685;
			
			// aapt resource value: 0x7f0200b6
			public const int item_armor_cloaks_MagicCloak = 2130837686;
			
			// aapt resource value: 0x7f0200b7
			public const int item_armor_cloaks_MagicCloak_Full = 2130837687;
			
			// aapt resource value: 0x7f0200b8
			public const int item_armor_cloaks_RedCloak = 2130837688;
			
			// aapt resource value: 0x7f0200b9
			public const int item_armor_cloaks_RedCloak_Full = 2130837689;
			
			// aapt resource value: 0x7f0200ba
			public const int item_armor_cloaks_YellowCloak = 2130837690;
			
			// aapt resource value: 0x7f0200bb
			public const int item_armor_cloaks_YellowCloak_Full = 2130837691;
			
			// aapt resource value: 0x7f0200bc
			public const int item_armor_DragonScale = 2130837692;
			
			// aapt resource value: 0x7f0200bd
			public const int item_armor_DragonScale_Full = 2130837693;
			
			// aapt resource value: 0x7f0200be
			public const int item_armor_DwarvishMithrilArmor = 2130837694;
			
			// aapt resource value: 0x7f0200bf
			public const int item_armor_DwarvishMithrilArmor_Full = 2130837695;
			
			// aapt resource value: 0x7f0200c0
			public const int item_armor_ElvenLeatherHelm = 2130837696;
			
			// aapt resource value: 0x7f0200c1
			public const int item_armor_ElvenLeatherHelm_Full = 2130837697;
			
			// aapt resource value: 0x7f0200c2
			public const int item_armor_GrayGloves = 2130837698;
			
			// aapt resource value: 0x7f0200c3
			public const int item_armor_GrayGloves_Full = 2130837699;
			
			// aapt resource value: 0x7f0200c4
			public const int item_armor_GreekHelm = 2130837700;
			
			// aapt resource value: 0x7f0200c5
			public const int item_armor_GreekHelm_Full = 2130837701;
			
			// aapt resource value: 0x7f0200c6
			public const int item_armor_GreenDragonScales = 2130837702;
			
			// aapt resource value: 0x7f0200c7
			public const int item_armor_GreenDragonScales_Full = 2130837703;
			
			// aapt resource value: 0x7f0200c8
			public const int item_armor_Helm = 2130837704;
			
			// aapt resource value: 0x7f0200c9
			public const int item_armor_Helm_Full = 2130837705;
			
			// aapt resource value: 0x7f0200ca
			public const int item_armor_HighBoot = 2130837706;
			
			// aapt resource value: 0x7f0200cb
			public const int item_armor_HighBoot_Full = 2130837707;
			
			// aapt resource value: 0x7f0200cc
			public const int item_armor_IronShoes = 2130837708;
			
			// aapt resource value: 0x7f0200cd
			public const int item_armor_IronShoes_Full = 2130837709;
			
			// aapt resource value: 0x7f0200ce
			public const int item_armor_LargeShield = 2130837710;
			
			// aapt resource value: 0x7f0200cf
			public const int item_armor_LargeShield_Full = 2130837711;
			
			// aapt resource value: 0x7f0200d0
			public const int item_armor_LeatherArmor = 2130837712;
			
			// aapt resource value: 0x7f0200d1
			public const int item_armor_LeatherArmor_Full = 2130837713;
			
			// aapt resource value: 0x7f0200d2
			public const int item_armor_LeatherGloves = 2130837714;
			
			// aapt resource value: 0x7f0200d3
			public const int item_armor_LeatherGloves_Full = 2130837715;
			
			// aapt resource value: 0x7f0200d4
			public const int item_armor_MagicGloves = 2130837716;
			
			// aapt resource value: 0x7f0200d5
			public const int item_armor_MagicGloves_Full = 2130837717;
			
			// aapt resource value: 0x7f0200d6
			public const int item_armor_MithrilArmor = 2130837718;
			
			// aapt resource value: 0x7f0200d7
			public const int item_armor_MithrilArmor_Full = 2130837719;
			
			// aapt resource value: 0x7f0200d8
			public const int item_armor_OrcishChainmail = 2130837720;
			
			// aapt resource value: 0x7f0200d9
			public const int item_armor_OrcishChainmail_Full = 2130837721;
			
			// aapt resource value: 0x7f0200da
			public const int item_armor_OrcishHelm = 2130837722;
			
			// aapt resource value: 0x7f0200db
			public const int item_armor_OrcishHelm_Full = 2130837723;
			
			// aapt resource value: 0x7f0200dc
			public const int item_armor_OrcishShield = 2130837724;
			
			// aapt resource value: 0x7f0200dd
			public const int item_armor_OrcishShield_Full = 2130837725;
			
			// aapt resource value: 0x7f0200de
			public const int item_armor_Plate = 2130837726;
			
			// aapt resource value: 0x7f0200df
			public const int item_armor_Plate_Full = 2130837727;
			
			// aapt resource value: 0x7f0200e0
			public const int item_armor_PlumedHelm = 2130837728;
			
			// aapt resource value: 0x7f0200e1
			public const int item_armor_PlumedHelm_Full = 2130837729;
			
			// aapt resource value: 0x7f0200e2
			public const int item_armor_RacingGloves = 2130837730;
			
			// aapt resource value: 0x7f0200e3
			public const int item_armor_RacingGloves_Full = 2130837731;
			
			// aapt resource value: 0x7f0200e4
			public const int item_armor_RaggedHat = 2130837732;
			
			// aapt resource value: 0x7f0200e5
			public const int item_armor_RaggedHat_Full = 2130837733;
			
			// aapt resource value: 0x7f0200e6
			public const int item_armor_Robe = 2130837734;
			
			// aapt resource value: 0x7f0200e7
			public const int item_armor_Robe_Full = 2130837735;
			
			// aapt resource value: 0x7f0200e8
			public const int item_armor_RoundShield = 2130837736;
			
			// aapt resource value: 0x7f0200e9
			public const int item_armor_RoundShield_Full = 2130837737;
			
			// aapt resource value: 0x7f0200ea
			public const int item_armor_Scalemail = 2130837738;
			
			// aapt resource value: 0x7f0200eb
			public const int item_armor_Scalemail_Full = 2130837739;
			
			// aapt resource value: 0x7f0200ec
			public const int item_armor_StuddedLeather = 2130837740;
			
			// aapt resource value: 0x7f0200ed
			public const int item_armor_StuddedLeather_Full = 2130837741;
			
			// aapt resource value: 0x7f0200ee
			public const int item_background_inventory = 2130837742;
			
			// aapt resource value: 0x7f0200ef
			public const int item_books_Book = 2130837743;
			
			// aapt resource value: 0x7f0200f0
			public const int item_books_Book10 = 2130837744;
			
			// aapt resource value: 0x7f0200f1
			public const int item_books_Book10_Full = 2130837745;
			
			// aapt resource value: 0x7f0200f2
			public const int item_books_Book11 = 2130837746;
			
			// aapt resource value: 0x7f0200f3
			public const int item_books_Book11_Full = 2130837747;
			
			// aapt resource value: 0x7f0200f4
			public const int item_books_Book12 = 2130837748;
			
			// aapt resource value: 0x7f0200f5
			public const int item_books_Book12_Full = 2130837749;
			
			// aapt resource value: 0x7f0200f6
			public const int item_books_Book13 = 2130837750;
			
			// aapt resource value: 0x7f0200f7
			public const int item_books_Book13_Full = 2130837751;
			
			// aapt resource value: 0x7f0200f8
			public const int item_books_Book14 = 2130837752;
			
			// aapt resource value: 0x7f0200f9
			public const int item_books_Book14_Full = 2130837753;
			
			// aapt resource value: 0x7f0200fa
			public const int item_books_Book15 = 2130837754;
			
			// aapt resource value: 0x7f0200fb
			public const int item_books_Book15_Full = 2130837755;
			
			// aapt resource value: 0x7f0200fc
			public const int item_books_Book16 = 2130837756;
			
			// aapt resource value: 0x7f0200fd
			public const int item_books_Book16_Full = 2130837757;
			
			// aapt resource value: 0x7f0200fe
			public const int item_books_Book17 = 2130837758;
			
			// aapt resource value: 0x7f0200ff
			public const int item_books_Book17_Full = 2130837759;
			
			// aapt resource value: 0x7f020100
			public const int item_books_Book18 = 2130837760;
			
			// aapt resource value: 0x7f020101
			public const int item_books_Book18_Full = 2130837761;
			
			// aapt resource value: 0x7f020102
			public const int item_books_Book19 = 2130837762;
			
			// aapt resource value: 0x7f020103
			public const int item_books_Book19_Full = 2130837763;
			
			// aapt resource value: 0x7f020104
			public const int item_books_Book2 = 2130837764;
			
			// aapt resource value: 0x7f020105
			public const int item_books_Book20 = 2130837765;
			
			// aapt resource value: 0x7f020106
			public const int item_books_Book20_Full = 2130837766;
			
			// aapt resource value: 0x7f020107
			public const int item_books_Book21 = 2130837767;
			
			// aapt resource value: 0x7f020108
			public const int item_books_Book21_Full = 2130837768;
			
			// aapt resource value: 0x7f020109
			public const int item_books_Book2_Full = 2130837769;
			
			// aapt resource value: 0x7f02010a
			public const int item_books_Book3 = 2130837770;
			
			// aapt resource value: 0x7f02010b
			public const int item_books_Book3_Full = 2130837771;
			
			// aapt resource value: 0x7f02010c
			public const int item_books_Book4 = 2130837772;
			
			// aapt resource value: 0x7f02010d
			public const int item_books_Book4_Full = 2130837773;
			
			// aapt resource value: 0x7f02010e
			public const int item_books_Book5 = 2130837774;
			
			// aapt resource value: 0x7f02010f
			public const int item_books_Book5_Full = 2130837775;
			
			// aapt resource value: 0x7f020110
			public const int item_books_Book6 = 2130837776;
			
			// aapt resource value: 0x7f020111
			public const int item_books_Book6_Full = 2130837777;
			
			// aapt resource value: 0x7f020112
			public const int item_books_Book7 = 2130837778;
			
			// aapt resource value: 0x7f020113
			public const int item_books_Book7_Full = 2130837779;
			
			// aapt resource value: 0x7f020114
			public const int item_books_Book8 = 2130837780;
			
			// aapt resource value: 0x7f020115
			public const int item_books_Book8_Full = 2130837781;
			
			// aapt resource value: 0x7f020116
			public const int item_books_Book9 = 2130837782;
			
			// aapt resource value: 0x7f020117
			public const int item_books_Book9_Full = 2130837783;
			
			// aapt resource value: 0x7f020118
			public const int item_books_Book_Full = 2130837784;
			
			// aapt resource value: 0x7f020119
			public const int item_Chest = 2130837785;
			
			// aapt resource value: 0x7f02011a
			public const int item_Chest_Full = 2130837786;
			
			// aapt resource value: 0x7f02011b
			public const int item_comestibles_Cheese = 2130837787;
			
			// aapt resource value: 0x7f02011c
			public const int item_comestibles_Cheese_Full = 2130837788;
			
			// aapt resource value: 0x7f02011d
			public const int item_comestibles_Cherry = 2130837789;
			
			// aapt resource value: 0x7f02011e
			public const int item_comestibles_Cherry_Full = 2130837790;
			
			// aapt resource value: 0x7f02011f
			public const int item_comestibles_Corpse = 2130837791;
			
			// aapt resource value: 0x7f020120
			public const int item_comestibles_Corpse_Full = 2130837792;
			
			// aapt resource value: 0x7f020121
			public const int item_comestibles_FoodRation = 2130837793;
			
			// aapt resource value: 0x7f020122
			public const int item_comestibles_FoodRation_Full = 2130837794;
			
			// aapt resource value: 0x7f020123
			public const int item_Gold = 2130837795;
			
			// aapt resource value: 0x7f020124
			public const int item_Gold_Full = 2130837796;
			
			// aapt resource value: 0x7f020125
			public const int item_potions_AliceBluePotion = 2130837797;
			
			// aapt resource value: 0x7f020126
			public const int item_potions_AliceBluePotion_Full = 2130837798;
			
			// aapt resource value: 0x7f020127
			public const int item_potions_BlueVioletPotion = 2130837799;
			
			// aapt resource value: 0x7f020128
			public const int item_potions_BlueVioletPotion_Full = 2130837800;
			
			// aapt resource value: 0x7f020129
			public const int item_potions_BrownPotion = 2130837801;
			
			// aapt resource value: 0x7f02012a
			public const int item_potions_BrownPotion_Full = 2130837802;
			
			// aapt resource value: 0x7f02012b
			public const int item_potions_ClearPotion = 2130837803;
			
			// aapt resource value: 0x7f02012c
			public const int item_potions_ClearPotion_Full = 2130837804;
			
			// aapt resource value: 0x7f02012d
			public const int item_potions_CrimsonPotion = 2130837805;
			
			// aapt resource value: 0x7f02012e
			public const int item_potions_CrimsonPotion_Full = 2130837806;
			
			// aapt resource value: 0x7f02012f
			public const int item_potions_DarkOrangePotion = 2130837807;
			
			// aapt resource value: 0x7f020130
			public const int item_potions_DarkOrangePotion_Full = 2130837808;
			
			// aapt resource value: 0x7f020131
			public const int item_potions_DeepPinkPotion = 2130837809;
			
			// aapt resource value: 0x7f020132
			public const int item_potions_DeepPinkPotion_Full = 2130837810;
			
			// aapt resource value: 0x7f020133
			public const int item_potions_DeepSkyBluePotion = 2130837811;
			
			// aapt resource value: 0x7f020134
			public const int item_potions_DeepSkyBluePotion_Full = 2130837812;
			
			// aapt resource value: 0x7f020135
			public const int item_potions_FushiaPotion = 2130837813;
			
			// aapt resource value: 0x7f020136
			public const int item_potions_FushiaPotion_Full = 2130837814;
			
			// aapt resource value: 0x7f020137
			public const int item_potions_GrayPotion = 2130837815;
			
			// aapt resource value: 0x7f020138
			public const int item_potions_GrayPotion_Full = 2130837816;
			
			// aapt resource value: 0x7f020139
			public const int item_potions_GreenPotion = 2130837817;
			
			// aapt resource value: 0x7f02013a
			public const int item_potions_GreenPotion_Full = 2130837818;
			
			// aapt resource value: 0x7f02013b
			public const int item_potions_HornedPotion = 2130837819;
			
			// aapt resource value: 0x7f02013c
			public const int item_potions_HornedPotion_Full = 2130837820;
			
			// aapt resource value: 0x7f02013d
			public const int item_potions_LightGreenPotion = 2130837821;
			
			// aapt resource value: 0x7f02013e
			public const int item_potions_LightGreenPotion_Full = 2130837822;
			
			// aapt resource value: 0x7f02013f
			public const int item_potions_LightOrangePotion = 2130837823;
			
			// aapt resource value: 0x7f020140
			public const int item_potions_LightOrangePotion_Full = 2130837824;
			
			// aapt resource value: 0x7f020141
			public const int item_potions_LightPinkPotion = 2130837825;
			
			// aapt resource value: 0x7f020142
			public const int item_potions_LightPinkPotion_Full = 2130837826;
			
			// aapt resource value: 0x7f020143
			public const int item_potions_LimeGreenPotion = 2130837827;
			
			// aapt resource value: 0x7f020144
			public const int item_potions_LimeGreenPotion_Full = 2130837828;
			
			// aapt resource value: 0x7f020145
			public const int item_potions_MidnightBluePotion = 2130837829;
			
			// aapt resource value: 0x7f020146
			public const int item_potions_MidnightBluePotion_Full = 2130837830;
			
			// aapt resource value: 0x7f020147
			public const int item_potions_PucePotion = 2130837831;
			
			// aapt resource value: 0x7f020148
			public const int item_potions_PucePotion_Full = 2130837832;
			
			// aapt resource value: 0x7f020149
			public const int item_potions_RedPotion = 2130837833;
			
			// aapt resource value: 0x7f02014a
			public const int item_potions_RedPotion_Full = 2130837834;
			
			// aapt resource value: 0x7f02014b
			public const int item_potions_RosyBrownPotion = 2130837835;
			
			// aapt resource value: 0x7f02014c
			public const int item_potions_RosyBrownPotion_Full = 2130837836;
			
			// aapt resource value: 0x7f02014d
			public const int item_potions_StarPotion = 2130837837;
			
			// aapt resource value: 0x7f02014e
			public const int item_potions_StarPotion_Full = 2130837838;
			
			// aapt resource value: 0x7f02014f
			public const int item_potions_YellowPotion = 2130837839;
			
			// aapt resource value: 0x7f020150
			public const int item_potions_YellowPotion_Full = 2130837840;
			
			// aapt resource value: 0x7f020151
			public const int item_scrolls_BlueVioletScroll = 2130837841;
			
			// aapt resource value: 0x7f020152
			public const int item_scrolls_BlueVioletScroll_Full = 2130837842;
			
			// aapt resource value: 0x7f020153
			public const int item_scrolls_CrimsonScroll = 2130837843;
			
			// aapt resource value: 0x7f020154
			public const int item_scrolls_CrimsonScroll_Full = 2130837844;
			
			// aapt resource value: 0x7f020155
			public const int item_scrolls_CyanScroll = 2130837845;
			
			// aapt resource value: 0x7f020156
			public const int item_scrolls_CyanScroll_Full = 2130837846;
			
			// aapt resource value: 0x7f020157
			public const int item_scrolls_DarkGreenScroll = 2130837847;
			
			// aapt resource value: 0x7f020158
			public const int item_scrolls_DarkGreenScroll_Full = 2130837848;
			
			// aapt resource value: 0x7f020159
			public const int item_scrolls_DeepPinkScroll = 2130837849;
			
			// aapt resource value: 0x7f02015a
			public const int item_scrolls_DeepPinkScroll_Full = 2130837850;
			
			// aapt resource value: 0x7f02015b
			public const int item_scrolls_DeepSkyBlueScroll = 2130837851;
			
			// aapt resource value: 0x7f02015c
			public const int item_scrolls_DeepSkyBlueScroll_Full = 2130837852;
			
			// aapt resource value: 0x7f02015d
			public const int item_scrolls_GrayScroll = 2130837853;
			
			// aapt resource value: 0x7f02015e
			public const int item_scrolls_GrayScroll_Full = 2130837854;
			
			// aapt resource value: 0x7f02015f
			public const int item_scrolls_LimeGreenScroll = 2130837855;
			
			// aapt resource value: 0x7f020160
			public const int item_scrolls_LimeGreenScroll_Full = 2130837856;
			
			// aapt resource value: 0x7f020161
			public const int item_scrolls_MidnightBlueScroll = 2130837857;
			
			// aapt resource value: 0x7f020162
			public const int item_scrolls_MidnightBlueScroll_Full = 2130837858;
			
			// aapt resource value: 0x7f020163
			public const int item_scrolls_OrangeScroll = 2130837859;
			
			// aapt resource value: 0x7f020164
			public const int item_scrolls_OrangeScroll_Full = 2130837860;
			
			// aapt resource value: 0x7f020165
			public const int item_scrolls_PurpleScroll = 2130837861;
			
			// aapt resource value: 0x7f020166
			public const int item_scrolls_PurpleScroll_Full = 2130837862;
			
			// aapt resource value: 0x7f020167
			public const int item_scrolls_RedScroll = 2130837863;
			
			// aapt resource value: 0x7f020168
			public const int item_scrolls_RedScroll_Full = 2130837864;
			
			// aapt resource value: 0x7f020169
			public const int item_scrolls_RolledScroll = 2130837865;
			
			// aapt resource value: 0x7f02016a
			public const int item_scrolls_RolledScroll_Full = 2130837866;
			
			// aapt resource value: 0x7f02016b
			public const int item_scrolls_RosyBrownScroll = 2130837867;
			
			// aapt resource value: 0x7f02016c
			public const int item_scrolls_RosyBrownScroll_Full = 2130837868;
			
			// aapt resource value: 0x7f02016d
			public const int item_scrolls_Scroll = 2130837869;
			
			// aapt resource value: 0x7f02016e
			public const int item_scrolls_Scroll_Full = 2130837870;
			
			// aapt resource value: 0x7f02016f
			public const int item_scrolls_YellowScroll = 2130837871;
			
			// aapt resource value: 0x7f020170
			public const int item_scrolls_YellowScroll_Full = 2130837872;
			
			// aapt resource value: 0x7f020171
			public const int item_UnicornHorn = 2130837873;
			
			// aapt resource value: 0x7f020172
			public const int item_UnicornHorn_Full = 2130837874;
			
			// aapt resource value: 0x7f020173
			public const int item_wands_BlueWand = 2130837875;
			
			// aapt resource value: 0x7f020174
			public const int item_wands_BlueWand_Full = 2130837876;
			
			// aapt resource value: 0x7f020175
			public const int item_wands_BoneWand = 2130837877;
			
			// aapt resource value: 0x7f020176
			public const int item_wands_BoneWand_Full = 2130837878;
			
			// aapt resource value: 0x7f020177
			public const int item_wands_BurstWand = 2130837879;
			
			// aapt resource value: 0x7f020178
			public const int item_wands_BurstWand_Full = 2130837880;
			
			// aapt resource value: 0x7f020179
			public const int item_wands_ButterflyWand = 2130837881;
			
			// aapt resource value: 0x7f02017a
			public const int item_wands_ButterflyWand_Full = 2130837882;
			
			// aapt resource value: 0x7f02017b
			public const int item_wands_EyeWand = 2130837883;
			
			// aapt resource value: 0x7f02017c
			public const int item_wands_EyeWand_Full = 2130837884;
			
			// aapt resource value: 0x7f02017d
			public const int item_wands_GrayWand = 2130837885;
			
			// aapt resource value: 0x7f02017e
			public const int item_wands_GrayWand_Full = 2130837886;
			
			// aapt resource value: 0x7f02017f
			public const int item_wands_JaggedWand = 2130837887;
			
			// aapt resource value: 0x7f020180
			public const int item_wands_JaggedWand_Full = 2130837888;
			
			// aapt resource value: 0x7f020181
			public const int item_wands_LimeGreenWand = 2130837889;
			
			// aapt resource value: 0x7f020182
			public const int item_wands_LimeGreenWand_Full = 2130837890;
			
			// aapt resource value: 0x7f020183
			public const int item_wands_OrbWand = 2130837891;
			
			// aapt resource value: 0x7f020184
			public const int item_wands_OrbWand_Full = 2130837892;
			
			// aapt resource value: 0x7f020185
			public const int item_wands_PinkWand = 2130837893;
			
			// aapt resource value: 0x7f020186
			public const int item_wands_PinkWand_Full = 2130837894;
			
			// aapt resource value: 0x7f020187
			public const int item_wands_RedWand = 2130837895;
			
			// aapt resource value: 0x7f020188
			public const int item_wands_RedWand_Full = 2130837896;
			
			// aapt resource value: 0x7f020189
			public const int item_wands_SilverWand = 2130837897;
			
			// aapt resource value: 0x7f02018a
			public const int item_wands_SilverWand_Full = 2130837898;
			
			// aapt resource value: 0x7f02018b
			public const int item_wands_SkyBlueWand = 2130837899;
			
			// aapt resource value: 0x7f02018c
			public const int item_wands_SkyBlueWand_Full = 2130837900;
			
			// aapt resource value: 0x7f02018d
			public const int item_wands_TourmalineWand = 2130837901;
			
			// aapt resource value: 0x7f02018e
			public const int item_wands_TourmalineWand_Full = 2130837902;
			
			// aapt resource value: 0x7f02018f
			public const int item_wands_WoodenWand = 2130837903;
			
			// aapt resource value: 0x7f020190
			public const int item_wands_WoodenWand_Full = 2130837904;
			
			// aapt resource value: 0x7f020191
			public const int item_wands_YellowWand = 2130837905;
			
			// aapt resource value: 0x7f020192
			public const int item_wands_YellowWand_Full = 2130837906;
			
			// aapt resource value: 0x7f020193
			public const int item_weapons_Arrow = 2130837907;
			
			// aapt resource value: 0x7f020194
			public const int item_weapons_Arrow_Full = 2130837908;
			
			// aapt resource value: 0x7f020195
			public const int item_weapons_Axe = 2130837909;
			
			// aapt resource value: 0x7f020196
			public const int item_weapons_Axe_Full = 2130837910;
			
			// aapt resource value: 0x7f020197
			public const int item_weapons_BattleAxe = 2130837911;
			
			// aapt resource value: 0x7f020198
			public const int item_weapons_BattleAxe_Full = 2130837912;
			
			// aapt resource value: 0x7f020199
			public const int item_weapons_BlackDagger = 2130837913;
			
			// aapt resource value: 0x7f02019a
			public const int item_weapons_BlackDagger_Full = 2130837914;
			
			// aapt resource value: 0x7f02019b
			public const int item_weapons_Bow = 2130837915;
			
			// aapt resource value: 0x7f02019c
			public const int item_weapons_Bow_Full = 2130837916;
			
			// aapt resource value: 0x7f02019d
			public const int item_weapons_Brahmastra = 2130837917;
			
			// aapt resource value: 0x7f02019e
			public const int item_weapons_Brahmastra_Full = 2130837918;
			
			// aapt resource value: 0x7f02019f
			public const int item_weapons_Cleaver = 2130837919;
			
			// aapt resource value: 0x7f0201a0
			public const int item_weapons_Cleaver_Full = 2130837920;
			
			// aapt resource value: 0x7f0201a1
			public const int item_weapons_Club = 2130837921;
			
			// aapt resource value: 0x7f0201a2
			public const int item_weapons_Club_Full = 2130837922;
			
			// aapt resource value: 0x7f0201a3
			public const int item_weapons_CurvedSword = 2130837923;
			
			// aapt resource value: 0x7f0201a4
			public const int item_weapons_CurvedSword_Full = 2130837924;
			
			// aapt resource value: 0x7f0201a5
			public const int item_weapons_Dagger = 2130837925;
			
			// aapt resource value: 0x7f0201a6
			public const int item_weapons_Dagger_Full = 2130837926;
			
			// aapt resource value: 0x7f0201a7
			public const int item_weapons_ElvenArrow = 2130837927;
			
			// aapt resource value: 0x7f0201a8
			public const int item_weapons_ElvenArrow_Full = 2130837928;
			
			// aapt resource value: 0x7f0201a9
			public const int item_weapons_ElvenBow = 2130837929;
			
			// aapt resource value: 0x7f0201aa
			public const int item_weapons_ElvenBow_Full = 2130837930;
			
			// aapt resource value: 0x7f0201ab
			public const int item_weapons_ElvenDagger = 2130837931;
			
			// aapt resource value: 0x7f0201ac
			public const int item_weapons_ElvenDagger_Full = 2130837932;
			
			// aapt resource value: 0x7f0201ad
			public const int item_weapons_Excalibur = 2130837933;
			
			// aapt resource value: 0x7f0201ae
			public const int item_weapons_Excalibur_Full = 2130837934;
			
			// aapt resource value: 0x7f0201af
			public const int item_weapons_Halberd = 2130837935;
			
			// aapt resource value: 0x7f0201b0
			public const int item_weapons_Halberd_Full = 2130837936;
			
			// aapt resource value: 0x7f0201b1
			public const int item_weapons_Knife = 2130837937;
			
			// aapt resource value: 0x7f0201b2
			public const int item_weapons_Knife_Full = 2130837938;
			
			// aapt resource value: 0x7f0201b3
			public const int item_weapons_LongSword = 2130837939;
			
			// aapt resource value: 0x7f0201b4
			public const int item_weapons_LongSword_Full = 2130837940;
			
			// aapt resource value: 0x7f0201b5
			public const int item_weapons_Mace = 2130837941;
			
			// aapt resource value: 0x7f0201b6
			public const int item_weapons_Mace_Full = 2130837942;
			
			// aapt resource value: 0x7f0201b7
			public const int item_weapons_Mjollnir = 2130837943;
			
			// aapt resource value: 0x7f0201b8
			public const int item_weapons_Mjollnir_Full = 2130837944;
			
			// aapt resource value: 0x7f0201b9
			public const int item_weapons_OrcishDagger = 2130837945;
			
			// aapt resource value: 0x7f0201ba
			public const int item_weapons_OrcishDagger_Full = 2130837946;
			
			// aapt resource value: 0x7f0201bb
			public const int item_weapons_OrnateDagger = 2130837947;
			
			// aapt resource value: 0x7f0201bc
			public const int item_weapons_OrnateDagger2 = 2130837948;
			
			// aapt resource value: 0x7f0201bd
			public const int item_weapons_OrnateDagger2_Full = 2130837949;
			
			// aapt resource value: 0x7f0201be
			public const int item_weapons_OrnateDagger_Full = 2130837950;
			
			// aapt resource value: 0x7f0201bf
			public const int item_weapons_ShortSword = 2130837951;
			
			// aapt resource value: 0x7f0201c0
			public const int item_weapons_ShortSword_Full = 2130837952;
			
			// aapt resource value: 0x7f0201c1
			public const int item_weapons_SilverArrow = 2130837953;
			
			// aapt resource value: 0x7f0201c2
			public const int item_weapons_SilverArrow_Full = 2130837954;
			
			// aapt resource value: 0x7f0201c3
			public const int item_weapons_SilverDagger = 2130837955;
			
			// aapt resource value: 0x7f0201c4
			public const int item_weapons_SilverDagger_Full = 2130837956;
			
			// aapt resource value: 0x7f0201c5
			public const int item_weapons_Staff = 2130837957;
			
			// aapt resource value: 0x7f0201c6
			public const int item_weapons_Staff_Full = 2130837958;
			
			// aapt resource value: 0x7f0201c7
			public const int item_weapons_WarHammer = 2130837959;
			
			// aapt resource value: 0x7f0201c8
			public const int item_weapons_WarHammer_Full = 2130837960;
			
			// aapt resource value: 0x7f0201c9
			public const int List_bg = 2130837961;
			
			// aapt resource value: 0x7f0201ca
			public const int Logo2 = 2130837962;
			
			// aapt resource value: 0x7f0201cb
			public const int main_left = 2130837963;
			
			// aapt resource value: 0x7f0201cc
			public const int main_right = 2130837964;
			
			// aapt resource value: 0x7f0201cd
			public const int monster_AcidBlob = 2130837965;
			
			// aapt resource value: 0x7f0201ce
			public const int monster_AcidBlob_Full = 2130837966;
			
			// aapt resource value: 0x7f0201cf
			public const int monster_Ant = 2130837967;
			
			// aapt resource value: 0x7f0201d0
			public const int monster_Ant_Full = 2130837968;
			
			// aapt resource value: 0x7f0201d1
			public const int monster_Archer = 2130837969;
			
			// aapt resource value: 0x7f0201d2
			public const int monster_Archer_Full = 2130837970;
			
			// aapt resource value: 0x7f0201d3
			public const int monster_BabyBlackNaga = 2130837971;
			
			// aapt resource value: 0x7f0201d4
			public const int monster_BabyBlackNaga_Full = 2130837972;
			
			// aapt resource value: 0x7f0201d5
			public const int monster_BabyGoldenNaga = 2130837973;
			
			// aapt resource value: 0x7f0201d6
			public const int monster_BabyGoldenNaga_Full = 2130837974;
			
			// aapt resource value: 0x7f0201d7
			public const int monster_BabyGreenNaga = 2130837975;
			
			// aapt resource value: 0x7f0201d8
			public const int monster_BabyGreenNaga_Full = 2130837976;
			
			// aapt resource value: 0x7f0201d9
			public const int monster_BabyRedNaga = 2130837977;
			
			// aapt resource value: 0x7f0201da
			public const int monster_BabyRedNaga_Full = 2130837978;
			
			// aapt resource value: 0x7f0201db
			public const int monster_Barbarian = 2130837979;
			
			// aapt resource value: 0x7f0201dc
			public const int monster_Barbarian_Full = 2130837980;
			
			// aapt resource value: 0x7f0201dd
			public const int monster_Bat = 2130837981;
			
			// aapt resource value: 0x7f0201de
			public const int monster_Bat_Full = 2130837982;
			
			// aapt resource value: 0x7f0201df
			public const int monster_BlackNaga = 2130837983;
			
			// aapt resource value: 0x7f0201e0
			public const int monster_BlackNaga_Full = 2130837984;
			
			// aapt resource value: 0x7f0201e1
			public const int monster_BlackRat = 2130837985;
			
			// aapt resource value: 0x7f0201e2
			public const int monster_BlackRat_Full = 2130837986;
			
			// aapt resource value: 0x7f0201e3
			public const int monster_BlackUnicorn = 2130837987;
			
			// aapt resource value: 0x7f0201e4
			public const int monster_BlackUnicorn_Full = 2130837988;
			
			// aapt resource value: 0x7f0201e5
			public const int monster_Blob = 2130837989;
			
			// aapt resource value: 0x7f0201e6
			public const int monster_Blob2 = 2130837990;
			
			// aapt resource value: 0x7f0201e7
			public const int monster_Blob2_Full = 2130837991;
			
			// aapt resource value: 0x7f0201e8
			public const int monster_Blob_Full = 2130837992;
			
			// aapt resource value: 0x7f0201e9
			public const int monster_BlueAnt = 2130837993;
			
			// aapt resource value: 0x7f0201ea
			public const int monster_BlueAnt_Full = 2130837994;
			
			// aapt resource value: 0x7f0201eb
			public const int monster_BlueJelly = 2130837995;
			
			// aapt resource value: 0x7f0201ec
			public const int monster_BlueJelly_Full = 2130837996;
			
			// aapt resource value: 0x7f0201ed
			public const int monster_Centaur = 2130837997;
			
			// aapt resource value: 0x7f0201ee
			public const int monster_Centaur_Full = 2130837998;
			
			// aapt resource value: 0x7f0201ef
			public const int monster_Coyote = 2130837999;
			
			// aapt resource value: 0x7f0201f0
			public const int monster_Coyote_Full = 2130838000;
			
			// aapt resource value: 0x7f0201f1
			public const int monster_DarkMage = 2130838001;
			
			// aapt resource value: 0x7f0201f2
			public const int monster_DarkMage_Full = 2130838002;
			
			// aapt resource value: 0x7f0201f3
			public const int monster_Fighter = 2130838003;
			
			// aapt resource value: 0x7f0201f4
			public const int monster_Fighter_Full = 2130838004;
			
			// aapt resource value: 0x7f0201f5
			public const int monster_FireAnt = 2130838005;
			
			// aapt resource value: 0x7f0201f6
			public const int monster_FireAnt_Full = 2130838006;
			
			// aapt resource value: 0x7f0201f7
			public const int monster_FireGiant = 2130838007;
			
			// aapt resource value: 0x7f0201f8
			public const int monster_FireGiant_Full = 2130838008;
			
			// aapt resource value: 0x7f0201f9
			public const int monster_FloatingEye = 2130838009;
			
			// aapt resource value: 0x7f0201fa
			public const int monster_FloatingEye_Full = 2130838010;
			
			// aapt resource value: 0x7f0201fb
			public const int monster_Fox = 2130838011;
			
			// aapt resource value: 0x7f0201fc
			public const int monster_Fox_Full = 2130838012;
			
			// aapt resource value: 0x7f0201fd
			public const int monster_FrostGiant = 2130838013;
			
			// aapt resource value: 0x7f0201fe
			public const int monster_FrostGiant_Full = 2130838014;
			
			// aapt resource value: 0x7f0201ff
			public const int monster_Gargoyle = 2130838015;
			
			// aapt resource value: 0x7f020200
			public const int monster_Gargoyle_Full = 2130838016;
			
			// aapt resource value: 0x7f020201
			public const int monster_GarterSnake = 2130838017;
			
			// aapt resource value: 0x7f020202
			public const int monster_GarterSnake_Full = 2130838018;
			
			// aapt resource value: 0x7f020203
			public const int monster_Gecko = 2130838019;
			
			// aapt resource value: 0x7f020204
			public const int monster_Gecko_Full = 2130838020;
			
			// aapt resource value: 0x7f020205
			public const int monster_GiantBeattle = 2130838021;
			
			// aapt resource value: 0x7f020206
			public const int monster_GiantBeattle_Full = 2130838022;
			
			// aapt resource value: 0x7f020207
			public const int monster_GiantMummy = 2130838023;
			
			// aapt resource value: 0x7f020208
			public const int monster_GiantMummy_Full = 2130838024;
			
			// aapt resource value: 0x7f020209
			public const int monster_GiantRat = 2130838025;
			
			// aapt resource value: 0x7f02020a
			public const int monster_GiantRat_Full = 2130838026;
			
			// aapt resource value: 0x7f02020b
			public const int monster_GiantSpider = 2130838027;
			
			// aapt resource value: 0x7f02020c
			public const int monster_GiantSpider_Full = 2130838028;
			
			// aapt resource value: 0x7f02020d
			public const int monster_GiantZombie = 2130838029;
			
			// aapt resource value: 0x7f02020e
			public const int monster_GiantZombie_Full = 2130838030;
			
			// aapt resource value: 0x7f02020f
			public const int monster_Gnome = 2130838031;
			
			// aapt resource value: 0x7f020210
			public const int monster_Gnome_Full = 2130838032;
			
			// aapt resource value: 0x7f020211
			public const int monster_Goblin = 2130838033;
			
			// aapt resource value: 0x7f020212
			public const int monster_Goblin_Full = 2130838034;
			
			// aapt resource value: 0x7f020213
			public const int monster_GoldenNaga = 2130838035;
			
			// aapt resource value: 0x7f020214
			public const int monster_GoldenNaga_Full = 2130838036;
			
			// aapt resource value: 0x7f020215
			public const int monster_Goul = 2130838037;
			
			// aapt resource value: 0x7f020216
			public const int monster_Goul_Full = 2130838038;
			
			// aapt resource value: 0x7f020217
			public const int monster_GrayUnicorn = 2130838039;
			
			// aapt resource value: 0x7f020218
			public const int monster_GrayUnicorn_Full = 2130838040;
			
			// aapt resource value: 0x7f020219
			public const int monster_GrayWolf = 2130838041;
			
			// aapt resource value: 0x7f02021a
			public const int monster_GrayWolf_Full = 2130838042;
			
			// aapt resource value: 0x7f02021b
			public const int monster_GreenDragon = 2130838043;
			
			// aapt resource value: 0x7f02021c
			public const int monster_GreenDragon_Full = 2130838044;
			
			// aapt resource value: 0x7f02021d
			public const int monster_GreenMummy = 2130838045;
			
			// aapt resource value: 0x7f02021e
			public const int monster_GreenMummy_Full = 2130838046;
			
			// aapt resource value: 0x7f02021f
			public const int monster_GreenNaga = 2130838047;
			
			// aapt resource value: 0x7f020220
			public const int monster_GreenNaga_Full = 2130838048;
			
			// aapt resource value: 0x7f020221
			public const int monster_GreenRat = 2130838049;
			
			// aapt resource value: 0x7f020222
			public const int monster_GreenRat_Full = 2130838050;
			
			// aapt resource value: 0x7f020223
			public const int monster_GridBug = 2130838051;
			
			// aapt resource value: 0x7f020224
			public const int monster_GridBug_Full = 2130838052;
			
			// aapt resource value: 0x7f020225
			public const int monster_HellHound = 2130838053;
			
			// aapt resource value: 0x7f020226
			public const int monster_HellHound_Full = 2130838054;
			
			// aapt resource value: 0x7f020227
			public const int monster_Hobbit = 2130838055;
			
			// aapt resource value: 0x7f020228
			public const int monster_Hobbit_Full = 2130838056;
			
			// aapt resource value: 0x7f020229
			public const int monster_Horse = 2130838057;
			
			// aapt resource value: 0x7f02022a
			public const int monster_Horse_Full = 2130838058;
			
			// aapt resource value: 0x7f02022b
			public const int monster_Iguana = 2130838059;
			
			// aapt resource value: 0x7f02022c
			public const int monster_Iguana_Full = 2130838060;
			
			// aapt resource value: 0x7f02022d
			public const int monster_Imp = 2130838061;
			
			// aapt resource value: 0x7f02022e
			public const int monster_Imp_Full = 2130838062;
			
			// aapt resource value: 0x7f02022f
			public const int monster_Jackal = 2130838063;
			
			// aapt resource value: 0x7f020230
			public const int monster_Jackal_Full = 2130838064;
			
			// aapt resource value: 0x7f020231
			public const int monster_KeystoneKop = 2130838065;
			
			// aapt resource value: 0x7f020232
			public const int monster_KeystoneKop_Full = 2130838066;
			
			// aapt resource value: 0x7f020233
			public const int monster_KillerBee = 2130838067;
			
			// aapt resource value: 0x7f020234
			public const int monster_KillerBee_Full = 2130838068;
			
			// aapt resource value: 0x7f020235
			public const int monster_Kobold = 2130838069;
			
			// aapt resource value: 0x7f020236
			public const int monster_Kobold_Full = 2130838070;
			
			// aapt resource value: 0x7f020237
			public const int monster_KoboldLord = 2130838071;
			
			// aapt resource value: 0x7f020238
			public const int monster_KoboldLord_Full = 2130838072;
			
			// aapt resource value: 0x7f020239
			public const int monster_KoboldZombie = 2130838073;
			
			// aapt resource value: 0x7f02023a
			public const int monster_KoboldZombie_Full = 2130838074;
			
			// aapt resource value: 0x7f02023b
			public const int monster_LargeKobold = 2130838075;
			
			// aapt resource value: 0x7f02023c
			public const int monster_LargeKobold_Full = 2130838076;
			
			// aapt resource value: 0x7f02023d
			public const int monster_Leprechaun = 2130838077;
			
			// aapt resource value: 0x7f02023e
			public const int monster_Leprechaun_Full = 2130838078;
			
			// aapt resource value: 0x7f02023f
			public const int monster_Lichen = 2130838079;
			
			// aapt resource value: 0x7f020240
			public const int monster_Lichen_Full = 2130838080;
			
			// aapt resource value: 0x7f020241
			public const int monster_MordorOrc = 2130838081;
			
			// aapt resource value: 0x7f020242
			public const int monster_MordorOrc_Full = 2130838082;
			
			// aapt resource value: 0x7f020243
			public const int monster_Mummy = 2130838083;
			
			// aapt resource value: 0x7f020244
			public const int monster_Mummy2 = 2130838084;
			
			// aapt resource value: 0x7f020245
			public const int monster_Mummy2_Full = 2130838085;
			
			// aapt resource value: 0x7f020246
			public const int monster_Mummy_Full = 2130838086;
			
			// aapt resource value: 0x7f020247
			public const int monster_Newt = 2130838087;
			
			// aapt resource value: 0x7f020248
			public const int monster_Newt_Full = 2130838088;
			
			// aapt resource value: 0x7f020249
			public const int monster_Nymph = 2130838089;
			
			// aapt resource value: 0x7f02024a
			public const int monster_Nymph_Full = 2130838090;
			
			// aapt resource value: 0x7f02024b
			public const int monster_Ogre = 2130838091;
			
			// aapt resource value: 0x7f02024c
			public const int monster_Ogre_Full = 2130838092;
			
			// aapt resource value: 0x7f02024d
			public const int monster_Orc = 2130838093;
			
			// aapt resource value: 0x7f02024e
			public const int monster_Orc_Full = 2130838094;
			
			// aapt resource value: 0x7f02024f
			public const int monster_OrcCaptain = 2130838095;
			
			// aapt resource value: 0x7f020250
			public const int monster_OrcCaptain_Full = 2130838096;
			
			// aapt resource value: 0x7f020251
			public const int monster_OrcShaman = 2130838097;
			
			// aapt resource value: 0x7f020252
			public const int monster_OrcShaman_Full = 2130838098;
			
			// aapt resource value: 0x7f020253
			public const int monster_PinkRat = 2130838099;
			
			// aapt resource value: 0x7f020254
			public const int monster_PinkRat_Full = 2130838100;
			
			// aapt resource value: 0x7f020255
			public const int monster_Priest = 2130838101;
			
			// aapt resource value: 0x7f020256
			public const int monster_Priest_Full = 2130838102;
			
			// aapt resource value: 0x7f020257
			public const int monster_QueenBee = 2130838103;
			
			// aapt resource value: 0x7f020258
			public const int monster_QueenBee_Full = 2130838104;
			
			// aapt resource value: 0x7f020259
			public const int monster_Ranger = 2130838105;
			
			// aapt resource value: 0x7f02025a
			public const int monster_Ranger_Full = 2130838106;
			
			// aapt resource value: 0x7f02025b
			public const int monster_Rat = 2130838107;
			
			// aapt resource value: 0x7f02025c
			public const int monster_Rat_Full = 2130838108;
			
			// aapt resource value: 0x7f02025d
			public const int monster_RatKing = 2130838109;
			
			// aapt resource value: 0x7f02025e
			public const int monster_RatKing_Full = 2130838110;
			
			// aapt resource value: 0x7f02025f
			public const int monster_Raven = 2130838111;
			
			// aapt resource value: 0x7f020260
			public const int monster_Raven_Full = 2130838112;
			
			// aapt resource value: 0x7f020261
			public const int monster_RedNaga = 2130838113;
			
			// aapt resource value: 0x7f020262
			public const int monster_RedNaga_Full = 2130838114;
			
			// aapt resource value: 0x7f020263
			public const int monster_RockTroll = 2130838115;
			
			// aapt resource value: 0x7f020264
			public const int monster_RockTroll_Full = 2130838116;
			
			// aapt resource value: 0x7f020265
			public const int monster_Rothe = 2130838117;
			
			// aapt resource value: 0x7f020266
			public const int monster_Rothe_Full = 2130838118;
			
			// aapt resource value: 0x7f020267
			public const int monster_RustMonster = 2130838119;
			
			// aapt resource value: 0x7f020268
			public const int monster_RustMonster_Full = 2130838120;
			
			// aapt resource value: 0x7f020269
			public const int monster_Scorpion = 2130838121;
			
			// aapt resource value: 0x7f02026a
			public const int monster_Scorpion_Full = 2130838122;
			
			// aapt resource value: 0x7f02026b
			public const int monster_ShopKeeper = 2130838123;
			
			// aapt resource value: 0x7f02026c
			public const int monster_ShopKeeper_Full = 2130838124;
			
			// aapt resource value: 0x7f02026d
			public const int monster_Solsavex = 2130838125;
			
			// aapt resource value: 0x7f02026e
			public const int monster_Solsavex_Full = 2130838126;
			
			// aapt resource value: 0x7f02026f
			public const int monster_SmallBat = 2130838127;
			
			// aapt resource value: 0x7f020270
			public const int monster_SmallBat_Full = 2130838128;
			
			// aapt resource value: 0x7f020271
			public const int monster_Snake = 2130838129;
			
			// aapt resource value: 0x7f020272
			public const int monster_Snake_Full = 2130838130;
			
			// aapt resource value: 0x7f020273
			public const int monster_Spider = 2130838131;
			
			// aapt resource value: 0x7f020274
			public const int monster_Spider_Full = 2130838132;
			
			// aapt resource value: 0x7f020275
			public const int monster_Spore = 2130838133;
			
			// aapt resource value: 0x7f020276
			public const int monster_Spore_Full = 2130838134;
			
			// aapt resource value: 0x7f020277
			public const int monster_Tiger = 2130838135;
			
			// aapt resource value: 0x7f020278
			public const int monster_Tiger_Full = 2130838136;
			
			// aapt resource value: 0x7f020279
			public const int monster_WhiteUnicorn = 2130838137;
			
			// aapt resource value: 0x7f02027a
			public const int monster_WhiteUnicorn_Full = 2130838138;
			
			// aapt resource value: 0x7f02027b
			public const int monster_WinterWolf = 2130838139;
			
			// aapt resource value: 0x7f02027c
			public const int monster_WinterWolf_Full = 2130838140;
			
			// aapt resource value: 0x7f02027d
			public const int monster_WinterWolfCub = 2130838141;
			
			// aapt resource value: 0x7f02027e
			public const int monster_WinterWolfCub_Full = 2130838142;
			
			// aapt resource value: 0x7f02027f
			public const int monster_Wizard = 2130838143;
			
			// aapt resource value: 0x7f020280
			public const int monster_Wizard_Full = 2130838144;
			
			// aapt resource value: 0x7f020281
			public const int monster_Wumpus = 2130838145;
			
			// aapt resource value: 0x7f020282
			public const int monster_Wumpus_Full = 2130838146;
			
			// aapt resource value: 0x7f020283
			public const int monster_YellowLight = 2130838147;
			
			// aapt resource value: 0x7f020284
			public const int monster_YellowLight_Full = 2130838148;
			
			// aapt resource value: 0x7f020285
			public const int monster_Yeti = 2130838149;
			
			// aapt resource value: 0x7f020286
			public const int monster_Yeti_Full = 2130838150;
			
			// aapt resource value: 0x7f020287
			public const int monster_ZombieGnome = 2130838151;
			
			// aapt resource value: 0x7f020288
			public const int monster_ZombieGnome_Full = 2130838152;
			
			// aapt resource value: 0x7f020289
			public const int rounded_pressed = 2130838153;
			
			// aapt resource value: 0x7f02028a
			public const int Rounded_Selected = 2130838154;
			
			// aapt resource value: 0x7f02028b
			public const int sb_btn = 2130838155;
			
			// aapt resource value: 0x7f02028c
			public const int shadow = 2130838156;
			
			// aapt resource value: 0x7f02028d
			public const int shadow9patch = 2130838157;
			
			// aapt resource value: 0x7f02028e
			public const int StatusBg_sm = 2130838158;
			
			// aapt resource value: 0x7f02028f
			public const int tap_feedback = 2130838159;
			
			// aapt resource value: 0x7f020290
			public const int title_background_inventory = 2130838160;
			
			// aapt resource value: 0x7f020291
			public const int top_left = 2130838161;
			
			// aapt resource value: 0x7f020292
			public const int top_left1 = 2130838162;
			
			// aapt resource value: 0x7f020293
			public const int top_left2 = 2130838163;
			
			// aapt resource value: 0x7f020294
			public const int top_middle1 = 2130838164;
			
			// aapt resource value: 0x7f020295
			public const int top_right = 2130838165;
			
			// aapt resource value: 0x7f020296
			public const int top_right1 = 2130838166;
			
			// aapt resource value: 0x7f020297
			public const int top_right2 = 2130838167;
			
			// aapt resource value: 0x7f020298
			public const int xp_bar_sm = 2130838168;
			
			// aapt resource value: 0x7f020299
			public const int xp_bar_states = 2130838169;
			
			// aapt resource value: 0x7f02029a
			public const int UI_16x16_Circle_Border = 2130838170;
			
			// aapt resource value: 0x7f02029b
			public const int ab_background = 2130838171;
			
			// aapt resource value: 0x7f02029c
			public const int actbackground = 2130838172;
			
			// aapt resource value: 0x7f02029d
			public const int arrowshoot2 = 2130838173;
			
			// aapt resource value: 0x7f02029e
			public const int blank = 2130838174;
			
			// aapt resource value: 0x7f02029f
			public const int commandbutton = 2130838175;
			
			// aapt resource value: 0x7f0202a0
			public const int diary = 2130838176;
			
			// aapt resource value: 0x7f0202a1
			public const int helpdiary = 2130838177;
			
			// aapt resource value: 0x7f0202a2
			public const int ic_action_bar = 2130838178;
			
			// aapt resource value: 0x7f0202a3
			public const int inventory = 2130838179;
			
			// aapt resource value: 0x7f0202a4
			public const int letter_h = 2130838180;
			
			// aapt resource value: 0x7f0202a5
			public const int letter_s = 2130838181;
			
			// aapt resource value: 0x7f0202a6
			public const int map = 2130838182;
			
			// aapt resource value: 0x7f0202a7
			public const int rest = 2130838183;
			
			// aapt resource value: 0x7f0202a8
			public const int spell = 2130838184;
			
			// aapt resource value: 0x7f0202a9
			public const int status_drip2 = 2130838185;
			
			/// <summary>
			/// Reading a Drawable const does not trigger this initializer, because the value is
			/// already inlined at the call site.
			/// </summary>
			static Drawable()
			{
				// This is the same refresh call that the outer Resource initializer makes. Each
				// nested class does it for itself, because nested types have their own
				// initializers.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// The constructor is private, so Drawable cannot be instantiated. It only serves as a
			/// holder for ids.
			/// </summary>
			private Drawable()
			{
			}
		}
		
		/// <summary>
		/// Attribute ids use type byte 0x01. stateful_background (0x7f010000) and text (0x7f010001)
		/// are the same values stored in the Styleable arrays below.
		/// </summary>
		public class Attribute
		{
			
			// aapt resource value: 0x7f010000
			public const int stateful_background = 2130771968;
			
			// aapt resource value: 0x7f010001
			public const int text = 2130771969;
			
			/// <summary>
			/// This initializer runs only when a non-const member is touched, and the const ids
			/// here do not trigger it.
			/// </summary>
			static Attribute()
			{
				// This is the same refresh call as in the other nested classes.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// The constructor is private, so no Attribute objects can be made.
			/// </summary>
			private Attribute()
			{
			}
		}
		
		/// <summary>
		/// View ids use type byte 0x0a. They are listed by name, not by value. For example,
		/// ac_current is 0x7f0a0088, while activeCmd is 0x7f0a0001. Do not assume that neighbouring
		/// names have neighbouring numbers.
		/// </summary>
		public class Id
		{
			
			// aapt resource value: 0x7f0a0088
			public const int ac_current = 2131230856;
			
			// aapt resource value: 0x7f0a008d
			public const int action_animations = 2131230861;
			
			// aapt resource value: 0x7f0a0095
			public const int action_autolootarrows = 2131230869;
			
			// aapt resource value: 0x7f0a0093
			public const int action_autolootbooks = 2131230867;
			
			// aapt resource value: 0x7f0a0090
			public const int action_autolootgold = 2131230864;
			
			// aapt resource value: 0x7f0a0092
			public const int action_autolootpotions = 2131230866;
			
			// aapt resource value: 0x7f0a0091
			public const int action_autolootscroll = 2131230865;
			
			// aapt resource value: 0x7f0a0094
			public const int action_autolootwands = 2131230868;
			
			// aapt resource value: 0x7f0a0098
			public const int action_fastestscores = 2131230872;
			
			// aapt resource value: 0x7f0a009a
			public const int action_fighterscores = 2131230874;
			
			// aapt resource value: 0x7f0a0099
			public const int action_globalscores = 2131230873;
			
			// aapt resource value: 0x7f0a008e
			public const int action_highcontrast = 2131230862;
			
			// aapt resource value: 0x7f0a0096
			public const int action_localscores = 2131230870;
			
			// aapt resource value: 0x7f0a009b
			public const int action_magescores = 2131230875;
			
			// aapt resource value: 0x7f0a009c
			public const int action_paladinscores = 2131230876;
			
			// aapt resource value: 0x7f0a009d
			public const int action_priestscores = 2131230877;
			
			// aapt resource value: 0x7f0a009e
			public const int action_rangerscores = 2131230878;
			
			// aapt resource value: 0x7f0a0097
			public const int action_recentscores = 2131230871;
			
			// aapt resource value: 0x7f0a008f
			public const int action_singletapmove = 2131230863;
			
			// aapt resource value: 0x7f0a008c
			public const int action_sounds = 2131230860;
			
			// aapt resource value: 0x7f0a008b
			public const int action_options = 2131230859;
			
			// aapt resource value: 0x7f0a0001
			public const int activeCmd = 2131230721;
			
			// aapt resource value: 0x7f0a000c
			public const int bottom = 2131230732;
			
			// aapt resource value: 0x7f0a0007
			public const int bottomleft = 2131230727;
			
			// aapt resource value: 0x7f0a000b
			public const int bottomright = 2131230731;
			
			// aapt resource value: 0x7f0a0074
			public const int btnNewGame = 2131230836;
			
			// aapt resource value: 0x7f0a008a
			public const int btnoverflow = 2131230858;
			
			// aapt resource value: 0x7f0a007f
			public const int buffgroup = 2131230847;
			
			// aapt resource value: 0x7f0a0089
			public const int buttongroup = 2131230857;
			
			// aapt resource value: 0x7f0a0024
			public const int chkboxName = 2131230756;
			
			// aapt resource value: 0x7f0a0076
			public const int classgroup = 2131230838;
			
			// aapt resource value: 0x7f0a0025
			public const int cmdLayout = 2131230757;
			
			// aapt resource value: 0x7f0a0018
			public const int ctxcmds = 2131230744;
			
			// aapt resource value: 0x7f0a0047
			public const int editCode = 2131230791;
			
			// aapt resource value: 0x7f0a006e
			public const int frameLayout1 = 2131230830;
			
			// aapt resource value: 0x7f0a006b
			public const int frameLayoutPaidOnly = 2131230827;
			
			// aapt resource value: 0x7f0a0070
			public const int frameSelectionVisuals = 2131230832;
			
			// aapt resource value: 0x7f0a003a
			public const int groupKills = 2131230778;
			
			// aapt resource value: 0x7f0a0084
			public const int hp_current = 2131230852;
			
			// aapt resource value: 0x7f0a0085
			public const int hp_max = 2131230853;
			
			// aapt resource value: 0x7f0a0071
			public const int imageView1 = 2131230833;
			
			// aapt resource value: 0x7f0a003d
			public const int imageView2 = 2131230781;
			
			// aapt resource value: 0x7f0a0021
			public const int img = 2131230753;
			
			// aapt resource value: 0x7f0a006a
			public const int imgTile = 2131230826;
			
			// aapt resource value: 0x7f0a0066
			public const int label = 2131230822;
			
			// aapt resource value: 0x7f0a0006
			public const int left = 2131230726;
			
			// aapt resource value: 0x7f0a000e
			public const int linearLayout1 = 2131230734;
			
			// aapt resource value: 0x7f0a000d
			public const int linearLayout2 = 2131230733;
			
			// aapt resource value: 0x7f0a001a
			public const int loading = 2131230746;
			
			// aapt resource value: 0x7f0a0013
			public const int lvl_grid = 2131230739;
			
			// aapt resource value: 0x7f0a001f
			public const int m_inv = 2131230751;
			
			// aapt resource value: 0x7f0a0000
			public const int m_listView = 2131230720;
			
			// aapt resource value: 0x7f0a007b
			public const int m_spellsview = 2131230843;
			
			// aapt resource value: 0x7f0a0086
			public const int mp_current = 2131230854;
			
			// aapt resource value: 0x7f0a0087
			public const int mp_max = 2131230855;
			
			// aapt resource value: 0x7f0a0015
			public const int msglog = 2131230741;
			
			// aapt resource value: 0x7f0a0017
			public const int msglog_btn = 2131230743;
			
			// aapt resource value: 0x7f0a0016
			public const int msglog_text = 2131230742;
			
			// aapt resource value: 0x7f0a001c
			public const int progress = 2131230748;
			
			// aapt resource value: 0x7f0a0069
			public const int progressBar = 2131230825;
			
			// aapt resource value: 0x7f0a0044
			public const int purchase = 2131230788;
			
			// aapt resource value: 0x7f0a0020
			public const int relativeLayout1 = 2131230752;
			
			// aapt resource value: 0x7f0a0008
			public const int right = 2131230728;
			
			// aapt resource value: 0x7f0a003c
			public const int scrollView1 = 2131230780;
			
			// aapt resource value: 0x7f0a0043
			public const int shtxtAchievements = 2131230787;
			
			// aapt resource value: 0x7f0a0042
			public const int shtxtChangelog = 2131230786;
			
			// aapt resource value: 0x7f0a007c
			public const int shtxtCost = 2131230844;
			
			// aapt resource value: 0x7f0a0040
			public const int shtxtHelp = 2131230784;
			
			// aapt resource value: 0x7f0a0009
			public const int shtxtName = 2131230729;
			
			// aapt resource value: 0x7f0a003f
			public const int shtxtNewGame = 2131230783;
			
			// aapt resource value: 0x7f0a0045
			public const int shtxtRSolsavex = 2131230789;
			
			// aapt resource value: 0x7f0a003e
			public const int shtxtResumeGame = 2131230782;
			
			// aapt resource value: 0x7f0a0041
			public const int shtxtScores = 2131230785;
			
			// aapt resource value: 0x7f0a0012
			public const int statusbar = 2131230738;
			
			// aapt resource value: 0x7f0a0080
			public const int statusgroup = 2131230848;
			
			// aapt resource value: 0x7f0a000f
			public const int textView1 = 2131230735;
			
			// aapt resource value: 0x7f0a0075
			public const int textView2 = 2131230837;
			
			// aapt resource value: 0x7f0a0073
			public const int textView3 = 2131230835;
			
			// aapt resource value: 0x7f0a0004
			public const int top = 2131230724;
			
			// aapt resource value: 0x7f0a0002
			public const int topleft = 2131230722;
			
			// aapt resource value: 0x7f0a0003
			public const int topright = 2131230723;
			
			// aapt resource value: 0x7f0a0033
			public const int txtAC = 2131230771;
			
			// aapt resource value: 0x7f0a0032
			public const int txtACLabel = 2131230770;
			
			// aapt resource value: 0x7f0a0019
			public const int txtActiveCmd = 2131230745;
			
			// aapt resource value: 0x7f0a0056
			public const int txtAttributesLabel = 2131230806;
			
			// aapt resource value: 0x7f0a0079
			public const int txtBg = 2131230841;
			
			// aapt resource value: 0x7f0a0062
			public const int txtCha = 2131230818;
			
			// aapt resource value: 0x7f0a0061
			public const int txtChaLabel = 2131230817;
			
			// aapt resource value: 0x7f0a0078
			public const int txtClassDescription = 2131230840;
			
			// aapt resource value: 0x7f0a0077
			public const int txtClassName = 2131230839;
			
			// aapt resource value: 0x7f0a005c
			public const int txtCon = 2131230812;
			
			// aapt resource value: 0x7f0a005b
			public const int txtConLabel = 2131230811;
			
			// aapt resource value: 0x7f0a0082
			public const int txtDLvl = 2131230850;
			
			// aapt resource value: 0x7f0a0038
			public const int txtDeath = 2131230776;
			
			// aapt resource value: 0x7f0a000a
			public const int txtDesc = 2131230730;
			
			// aapt resource value: 0x7f0a006f
			public const int txtDescription = 2131230831;
			
			// aapt resource value: 0x7f0a005a
			public const int txtDex = 2131230810;
			
			// aapt resource value: 0x7f0a0059
			public const int txtDexLabel = 2131230809;
			
			// aapt resource value: 0x7f0a0031
			public const int txtDmgLarge = 2131230769;
			
			// aapt resource value: 0x7f0a0030
			public const int txtDmgLargeLabel = 2131230768;
			
			// aapt resource value: 0x7f0a002f
			public const int txtDmgSmall = 2131230767;
			
			// aapt resource value: 0x7f0a002e
			public const int txtDmgSmallLabel = 2131230766;
			
			// aapt resource value: 0x7f0a0083
			public const int txtExp = 2131230851;
			
			// aapt resource value: 0x7f0a0035
			public const int txtExtraDesc = 2131230773;
			
			// aapt resource value: 0x7f0a007a
			public const int txtFg = 2131230842;
			
			// aapt resource value: 0x7f0a0014
			public const int txtGameOver = 2131230740;
			
			// aapt resource value: 0x7f0a001e
			public const int txtHelp = 2131230750;
			
			// aapt resource value: 0x7f0a002d
			public const int txtHitBonus = 2131230765;
			
			// aapt resource value: 0x7f0a002c
			public const int txtHitBonusLabel = 2131230764;
			
			// aapt resource value: 0x7f0a005e
			public const int txtInt = 2131230814;
			
			// aapt resource value: 0x7f0a005d
			public const int txtIntLabel = 2131230813;
			
			// aapt resource value: 0x7f0a0034
			public const int txtItemFlags = 2131230772;
			
			// aapt resource value: 0x7f0a0051
			public const int txtKillXP = 2131230801;
			
			// aapt resource value: 0x7f0a0050
			public const int txtKillXPLabel = 2131230800;
			
			// aapt resource value: 0x7f0a0039
			public const int txtKilled = 2131230777;
			
			// aapt resource value: 0x7f0a001b
			public const int txtLoading = 2131230747;
			
			// aapt resource value: 0x7f0a0055
			public const int txtMR = 2131230805;
			
			// aapt resource value: 0x7f0a0054
			public const int txtMRLabel = 2131230804;
			
			// aapt resource value: 0x7f0a0027
			public const int txtMaterial = 2131230759;
			
			// aapt resource value: 0x7f0a0026
			public const int txtMaterialLabel = 2131230758;
			
			// aapt resource value: 0x7f0a004a
			public const int txtMaxHP = 2131230794;
			
			// aapt resource value: 0x7f0a0049
			public const int txtMaxHPLabel = 2131230793;
			
			// aapt resource value: 0x7f0a004c
			public const int txtMoveSpeed = 2131230796;
			
			// aapt resource value: 0x7f0a004b
			public const int txtMoveSpeedLabel = 2131230795;
			
			// aapt resource value: 0x7f0a0022
			public const int txtName = 2131230754;
			
			// aapt resource value: 0x7f0a003b
			public const int txtNumber = 2131230779;
			
			// aapt resource value: 0x7f0a0036
			public const int txtNutrition = 2131230774;
			
			// aapt resource value: 0x7f0a004f
			public const int txtNutritionLabel = 2131230799;
			
			// aapt resource value: 0x7f0a006c
			public const int txtPaidBg = 2131230828;
			
			// aapt resource value: 0x7f0a006d
			public const int txtPaidFg = 2131230829;
			
			// aapt resource value: 0x7f0a0072
			public const int txtPoints = 2131230834;
			
			// aapt resource value: 0x7f0a002b
			public const int txtPrice = 2131230763;
			
			// aapt resource value: 0x7f0a002a
			public const int txtPriceLabel = 2131230762;
			
			// aapt resource value: 0x7f0a0065
			public const int txtResistances = 2131230821;
			
			// aapt resource value: 0x7f0a0037
			public const int txtScore = 2131230775;
			
			// aapt resource value: 0x7f0a0053
			public const int txtSize = 2131230803;
			
			// aapt resource value: 0x7f0a0052
			public const int txtSizeLabel = 2131230802;
			
			// aapt resource value: 0x7f0a0063
			public const int txtSkillsLabel = 2131230819;
			
			// aapt resource value: 0x7f0a0048
			public const int txtStatsLabel = 2131230792;
			
			// aapt resource value: 0x7f0a0023
			public const int txtStatus = 2131230755;
			
			// aapt resource value: 0x7f0a0058
			public const int txtStr = 2131230808;
			
			// aapt resource value: 0x7f0a0057
			public const int txtStrLabel = 2131230807;
			
			// aapt resource value: 0x7f0a007e
			public const int txtSuccess = 2131230846;
			
			// aapt resource value: 0x7f0a0081
			public const int txtTurn = 2131230849;
			
			// aapt resource value: 0x7f0a007d
			public const int txtType = 2131230845;
			
			// aapt resource value: 0x7f0a0046
			public const int txtVer = 2131230790;
			
			// aapt resource value: 0x7f0a0010
			public const int txtVersionHeader = 2131230736;
			
			// aapt resource value: 0x7f0a0011
			public const int txtchanges = 2131230737;
			
			// aapt resource value: 0x7f0a0029
			public const int txtWeight = 2131230761;
			
			// aapt resource value: 0x7f0a0028
			public const int txtWeightLabel = 2131230760;
			
			// aapt resource value: 0x7f0a0060
			public const int txtWis = 2131230816;
			
			// aapt resource value: 0x7f0a005f
			public const int txtWisLabel = 2131230815;
			
			// aapt resource value: 0x7f0a004e
			public const int txtXP = 2131230798;
			
			// aapt resource value: 0x7f0a004d
			public const int txtXPLabel = 2131230797;
			
			// aapt resource value: 0x7f0a0067
			public const int txtmin = 2131230823;
			
			// aapt resource value: 0x7f0a0068
			public const int txtmax = 2131230824;
			
			// aapt resource value: 0x7f0a0064
			public const int vgSkills = 2131230820;
			
			// aapt resource value: 0x7f0a0005
			public const int viewCenter = 2131230725;
			
			// aapt resource value: 0x7f0a001d
			public const int viewgroup = 2131230749;
			
			// aapt resource value: 0x7f08009f
			public const int achievementDescription = 2131230879;
			
			// aapt resource value: 0x7f0800a0
			public const int achievementName = 2131230880;
			
			// aapt resource value: 0x7f0800a1
			public const int ArmorClass = 2131230881;
			
			// aapt resource value: 0x7f0800a2
			public const int AttributesTitle = 2131230882;
			
			// aapt resource value: 0x7f0800a3
			public const int changesText = 2131230883;
			
			// aapt resource value: 0x7f0800a4
			public const int CharismaTitle = 2131230884;
			
			// aapt resource value: 0x7f0800a5
			public const int CharismaValue = 2131230885;
			
			// aapt resource value: 0x7f0800a6
			public const int CheckBox = 2131230886;
			
			// aapt resource value: 0x7f0800a7
			public const int commandLayout = 2131230887;
			
			// aapt resource value: 0x7f0800a8
			public const int ConstitutionTitle = 2131230888;
			
			// aapt resource value: 0x7f0800a9
			public const int ConstitutionValue = 2131230889;
			
			// aapt resource value: 0x7f0800aa
			public const int Cost = 2131230890;
			
			// aapt resource value: 0x7f0800ab
			public const int Desc = 2131230891;
			
			// aapt resource value: 0x7f0800ac
			public const int DexterityTitle = 2131230892;
			
			// aapt resource value: 0x7f0800ad
			public const int DexterityValue = 2131230893;
			
			// aapt resource value: 0x7f0800ae
			public const int Encumbrance = 2131230894;
			
			// aapt resource value: 0x7f0800af
			public const int EncumbranceTitle = 2131230895;
			
			// aapt resource value: 0x7f0800b0
			public const int executingCommandLayout = 2131230896;
			
			// aapt resource value: 0x7f0800b1
			public const int executingCommandText = 2131230897;
			
			// aapt resource value: 0x7f0800b2
			public const int Experience = 2131230898;
			
			// aapt resource value: 0x7f0800b3
			public const int ExperienceTitle = 2131230899;
			
			// aapt resource value: 0x7f0800b4
			public const int gameOverView = 2131230900;
			
			// aapt resource value: 0x7f0800b5
			public const int GenericImage = 2131230901;
			
			// aapt resource value: 0x7f0800b6
			public const int imgNpc = 2131230902;
			
			// aapt resource value: 0x7f0800b7
			public const int IntelligenceTitle = 2131230903;
			
			// aapt resource value: 0x7f0800b8
			public const int IntelligenceValue = 2131230904;
			
			// aapt resource value: 0x7f0800b9
			public const int interestList = 2131230905;
			
			// aapt resource value: 0x7f0800ba
			public const int inventory = 2131230906;
			
			// aapt resource value: 0x7f0800bb
			public const int ItemName = 2131230907;
			
			// aapt resource value: 0x7f0800bc
			public const int ItemStatus = 2131230908;
			
			// aapt resource value: 0x7f0800bd
			public const int ItemTile = 2131230909;
			
			// aapt resource value: 0x7f0800be
			public const int KillXp = 2131230910;
			
			// aapt resource value: 0x7f0800bf
			public const int KillXpTitle = 2131230911;
			
			// aapt resource value: 0x7f0800c0
			public const int layControls = 2131230912;
			
			// aapt resource value: 0x7f0800c1
			public const int layMonsters = 2131230913;
			
			// aapt resource value: 0x7f0800c2
			public const int lblAC = 2131230914;
			
			// aapt resource value: 0x7f0800c3
			public const int lblAchievements = 2131230915;
			
			// aapt resource value: 0x7f0800c4
			public const int lblChangelog = 2131230916;
			
			// aapt resource value: 0x7f0800c5
			public const int lblDam = 2131230917;
			
			// aapt resource value: 0x7f0800c6
			public const int lblDamLarge = 2131230918;
			
			// aapt resource value: 0x7f0800c7
			public const int lblDeathInfo = 2131230919;
			
			// aapt resource value: 0x7f0800c8
			public const int lblHelp = 2131230920;
			
			// aapt resource value: 0x7f0800c9
			public const int lblHit = 2131230921;
			
			// aapt resource value: 0x7f0800ca
			public const int lblKills = 2131230922;
			
			// aapt resource value: 0x7f0800cb
			public const int lblNewGame = 2131230923;
			
			// aapt resource value: 0x7f0800cc
			public const int lblNum = 2131230924;
			
			// aapt resource value: 0x7f0800cd
			public const int lblPoints = 2131230925;
			
			// aapt resource value: 0x7f0800ce
			public const int lblProgress = 2131230926;
			
			// aapt resource value: 0x7f0800cf
			public const int lblReddit = 2131230927;
			
			// aapt resource value: 0x7f0800d0
			public const int lblResume = 2131230928;
			
			// aapt resource value: 0x7f0800d1
			public const int lblScoreboard = 2131230929;
			
			// aapt resource value: 0x7f0800d2
			public const int lblTitle = 2131230930;
			
			// aapt resource value: 0x7f0800d3
			public const int lblUpgradeToHD = 2131230931;
			
			// aapt resource value: 0x7f0800d4
			public const int lblVersion = 2131230932;
			
			// aapt resource value: 0x7f0800d5
			public const int Level = 2131230933;
			
			// aapt resource value: 0x7f0800d6
			public const int levelGrid = 2131230934;
			
			// aapt resource value: 0x7f0800d7
			public const int LevelNext = 2131230935;
			
			// aapt resource value: 0x7f0800d8
			public const int list = 2131230936;
			
			// aapt resource value: 0x7f0800d9
			public const int listMessages = 2131230937;
			
			// aapt resource value: 0x7f0800da
			public const int ListView = 2131230938;
			
			// aapt resource value: 0x7f0800db
			public const int listView = 2131230939;
			
			// aapt resource value: 0x7f0800dc
			public const int loading_container = 2131230940;
			
			// aapt resource value: 0x7f0800dd
			public const int loading_message = 2131230941;
			
			// aapt resource value: 0x7f0800de
			public const int MagicResistance = 2131230942;
			
			// aapt resource value: 0x7f0800df
			public const int MagicResistanceTitle = 2131230943;
			
			// aapt resource value: 0x7f0800e0
			public const int MaxHP = 2131230944;
			
			// aapt resource value: 0x7f0800e1
			public const int menuScoreAll = 2131230945;
			
			// aapt resource value: 0x7f0800e2
			public const int menuScoreFastest = 2131230946;
			
			// aapt resource value: 0x7f0800e3
			public const int menuScoreFighter = 2131230947;
			
			// aapt resource value: 0x7f0800e4
			public const int menuScoreKnight = 2131230948;
			
			// aapt resource value: 0x7f0800e5
			public const int menuScoreLocal = 2131230949;
			
			// aapt resource value: 0x7f0800e6
			public const int menuScoreMage = 2131230950;
			
			// aapt resource value: 0x7f0800e7
			public const int menuScoreMain = 2131230951;
			
			// aapt resource value: 0x7f0800e8
			public const int menuScorePriest = 2131230952;
			
			// aapt resource value: 0x7f0800e9
			public const int menuScoreRanger = 2131230953;
			
			// aapt resource value: 0x7f0800ea
			public const int messagelog_button = 2131230954;
			
			// aapt resource value: 0x7f0800eb
			public const int messagelog_text = 2131230955;
			
			// aapt resource value: 0x7f0800ec
			public const int messagelogLayout = 2131230956;
			
			// aapt resource value: 0x7f0800ed
			public const int messageTextView = 2131230957;
			
			// aapt resource value: 0x7f0800ee
			public const int Name = 2131230958;
			
			// aapt resource value: 0x7f0800ef
			public const int Nutrition = 2131230959;
			
			// aapt resource value: 0x7f0800f0
			public const int NutritionTitle = 2131230960;
			
			// aapt resource value: 0x7f0800f1
			public const int PlayerClasses = 2131230961;
			
			// aapt resource value: 0x7f0800f2
			public const int playerimg = 2131230962;
			
			// aapt resource value: 0x7f0800f3
			public const int points_textview = 2131230963;
			
			// aapt resource value: 0x7f0800f4
			public const int Premium = 2131230964;
			
			// aapt resource value: 0x7f0800f5
			public const int Progress = 2131230965;
			
			// aapt resource value: 0x7f0800f6
			public const int progressView = 2131230966;
			
			// aapt resource value: 0x7f0800f7
			public const int relProgress = 2131230967;
			
			// aapt resource value: 0x7f0800f8
			public const int Resistances = 2131230968;
			
			// aapt resource value: 0x7f0800f9
			public const int scoreboarddesc = 2131230969;
			
			// aapt resource value: 0x7f0800fa
			public const int scoreboardview = 2131230970;
			
			// aapt resource value: 0x7f0800fb
			public const int Selection = 2131230971;
			
			// aapt resource value: 0x7f0800fc
			public const int settings = 2131230972;
			
			// aapt resource value: 0x7f0800fd
			public const int settingsanimations = 2131230973;
			
			// aapt resource value: 0x7f0800fe
			public const int settingsautolootarrows = 2131230974;
			
			// aapt resource value: 0x7f0800ff
			public const int settingsautolootbooks = 2131230975;
			
			// aapt resource value: 0x7f080100
			public const int settingsautolootgold = 2131230976;
			
			// aapt resource value: 0x7f080101
			public const int settingsautolootpotions = 2131230977;
			
			// aapt resource value: 0x7f080102
			public const int settingsautolootscrolls = 2131230978;
			
			// aapt resource value: 0x7f080103
			public const int settingsautolootwands = 2131230979;
			
			// aapt resource value: 0x7f080104
			public const int settingshighcontrast = 2131230980;
			
			// aapt resource value: 0x7f080105
			public const int settingssingletapmove = 2131230981;
			
			// aapt resource value: 0x7f080106
			public const int settingssound = 2131230982;
			
			// aapt resource value: 0x7f080107
			public const int Size = 2131230983;
			
			// aapt resource value: 0x7f080108
			public const int SizeTitle = 2131230984;
			
			// aapt resource value: 0x7f080109
			public const int SkillList = 2131230985;
			
			// aapt resource value: 0x7f08010a
			public const int SkillsTitle = 2131230986;
			
			// aapt resource value: 0x7f08010b
			public const int Speed = 2131230987;
			
			// aapt resource value: 0x7f08010c
			public const int SpellsView = 2131230988;
			
			// aapt resource value: 0x7f08010d
			public const int statsView = 2131230989;
			
			// aapt resource value: 0x7f08010e
			public const int statusAcView = 2131230990;
			
			// aapt resource value: 0x7f08010f
			public const int statusBarBuffs = 2131230991;
			
			// aapt resource value: 0x7f080110
			public const int statusBarControls = 2131230992;
			
			// aapt resource value: 0x7f080111
			public const int statusCurrentHealthView = 2131230993;
			
			// aapt resource value: 0x7f080112
			public const int statusCurrentMagicView = 2131230994;
			
			// aapt resource value: 0x7f080113
			public const int statusExperienceBar = 2131230995;
			
			// aapt resource value: 0x7f080114
			public const int statusExpView = 2131230996;
			
			// aapt resource value: 0x7f080115
			public const int statusLevelView = 2131230997;
			
			// aapt resource value: 0x7f080116
			public const int statusMaxHealthView = 2131230998;
			
			// aapt resource value: 0x7f080117
			public const int statusMaxMagicView = 2131230999;
			
			// aapt resource value: 0x7f080118
			public const int statusTurnView = 2131231000;
			
			// aapt resource value: 0x7f080119
			public const int StrengthTitle = 2131231001;
			
			// aapt resource value: 0x7f08011a
			public const int StrengthValue = 2131231002;
			
			// aapt resource value: 0x7f08011b
			public const int Success = 2131231003;
			
			// aapt resource value: 0x7f08011c
			public const int txtDamLarge = 2131231004;
			
			// aapt resource value: 0x7f08011d
			public const int txtDamSmall = 2131231005;
			
			// aapt resource value: 0x7f08011e
			public const int txtExtra = 2131231006;
			
			// aapt resource value: 0x7f08011f
			public const int txtFeed = 2131231007;
			
			// aapt resource value: 0x7f080120
			public const int txtHit = 2131231008;
			
			// aapt resource value: 0x7f080121
			public const int txtNameShadow = 2131231009;
			
			// aapt resource value: 0x7f080122
			public const int txtPassword = 2131231010;
			
			// aapt resource value: 0x7f080123
			public const int txtPlayerClass = 2131231011;
			
			// aapt resource value: 0x7f080124
			public const int txtPlayerClassDesc = 2131231012;
			
			// aapt resource value: 0x7f080125
			public const int txtShadowBottomView = 2131231013;
			
			// aapt resource value: 0x7f080126
			public const int txtShadowTopView = 2131231014;
			
			// aapt resource value: 0x7f080127
			public const int Type = 2131231015;
			
			// aapt resource value: 0x7f080128
			public const int versionText = 2131231016;
			
			// aapt resource value: 0x7f080129
			public const int WisdomTitle = 2131231017;
			
			// aapt resource value: 0x7f08012a
			public const int WisdomValue = 2131231018;
			
			/// <summary>
			/// This initializer is not triggered by reading the const view ids.
			/// </summary>
			static Id()
			{
				// This is the same refresh call as in the other nested classes.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// The constructor is private, so Id works only as a holder for constants.
			/// </summary>
			private Id()
			{
			}
		}
		
		/// <summary>
		/// Layout ids use type byte 0x03, with entries in name order. For example, Acheivements is
		/// 2130903040 (0x7f030000) and StatusBar is 0x7f03001a. The spelling "Acheivements" is the
		/// resource name itself, and code must use it exactly as written.
		/// </summary>
		public class Layout
		{
			
			// aapt resource value: 0x7f030000
			public const int Acheivements = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int AchievementItem = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int Changelog = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int ChangelogItem = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int Game = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int Help = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int Inventory = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int InventoryActivity = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int InventoryItem = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int ItemInfo = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int KillLog = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int KillLogItem = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int Main = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int Map = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int MapItem = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int MonsterInfo = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int MonsterInfoSkill = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int PlayerClassItem = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int Playground = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int Scoreboard = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int ScoreboardItem = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int Settings = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int ShadowText = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int SpellActivity = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int SpellItem = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int Spells = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int StatusBar = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int AchievementListItem = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int Achievements = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int GameLayout = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int InventoryListItem = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int InventoryListView = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int ItemInfoLayout = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int KillInfoLayout = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int KillLogLayout = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int MainMenu = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int MapListItem = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int MessagelogLayout = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int MessagelogView = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int MonsterSkill = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int PlayerClassPicker = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int ScoreboardViewItem = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int ShadowTextView = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int SpellView = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public const int SpellsView = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int changelog_entry = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int statusBar = 2130903086;
			
			/// <summary>
			/// This initializer is not triggered by reading the const layout ids.
			/// </summary>
			static Layout()
			{
				// This is the same refresh call as in the other nested classes.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// The constructor is private, so no Layout instances can be made.
			/// </summary>
			private Layout()
			{
			}
		}
		
		/// <summary>
		/// Menu ids use type byte 0x07. Options is 0x7f070000 and Scores is 0x7f070001.
		/// </summary>
		public class Menu
		{
			
			// aapt resource value: 0x7f070000
			public const int Options = 2131165184;
			
			// aapt resource value: 0x7f070001
			public const int Scores = 2131165185;
			
			// aapt resource value: 0x7f070002
			public const int Scoreboard = 2131165186;
			
			// aapt resource value: 0x7f070003
			public const int settings_menu = 2131165187;
			
			/// <summary>
			/// This initializer is not triggered by reading the const menu ids.
			/// </summary>
			static Menu()
			{
				// This is the same refresh call as in the other nested classes.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// The constructor is private, so no Menu instances can be made.
			/// </summary>
			private Menu()
			{
			}
		}
		
		/// <summary>
		/// Raw ids use type byte 0x04, counting from ArmorLight at 0x7f040000 to Wood at
		/// 0x7f040035, which is 54 entries. Adding a sound renumbers every sound whose name sorts
		/// after it.
		/// </summary>
		public class Raw
		{
			
			// aapt resource value: 0x7f040000
			public const int ArmorLight = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int Atmosphere1 = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int Atmosphere2 = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int Atmosphere3 = 2130968579;
			
			// aapt resource value: 0x7f040004
			public const int Beast1 = 2130968580;
			
			// aapt resource value: 0x7f040005
			public const int Beast2 = 2130968581;
			
			// aapt resource value: 0x7f040006
			public const int Beast3 = 2130968582;
			
			// aapt resource value: 0x7f040007
			public const int Beast4 = 2130968583;
			
			// aapt resource value: 0x7f040008
			public const int Bite1 = 2130968584;
			
			// aapt resource value: 0x7f040009
			public const int Bite2 = 2130968585;
			
			// aapt resource value: 0x7f04000a
			public const int Bite3 = 2130968586;
			
			// aapt resource value: 0x7f04000b
			public const int ClothHeavy = 2130968587;
			
			// aapt resource value: 0x7f04000c
			public const int ClothLight = 2130968588;
			
			// aapt resource value: 0x7f04000d
			public const int Coins1 = 2130968589;
			
			// aapt resource value: 0x7f04000e
			public const int Coins2 = 2130968590;
			
			// aapt resource value: 0x7f04000f
			public const int Coins3 = 2130968591;
			
			// aapt resource value: 0x7f040010
			public const int Death1 = 2130968592;
			
			// aapt resource value: 0x7f040011
			public const int DogAttack1 = 2130968593;
			
			// aapt resource value: 0x7f040012
			public const int ElectricAttack = 2130968594;
			
			// aapt resource value: 0x7f040013
			public const int GasSporeExplosion1 = 2130968595;
			
			// aapt resource value: 0x7f040014
			public const int Hit1 = 2130968596;
			
			// aapt resource value: 0x7f040015
			public const int InventoryOther = 2130968597;
			
			// aapt resource value: 0x7f040016
			public const int LevelUp = 2130968598;
			
			// aapt resource value: 0x7f040017
			public const int Metal1 = 2130968599;
			
			// aapt resource value: 0x7f040018
			public const int Metal2 = 2130968600;
			
			// aapt resource value: 0x7f040019
			public const int Metal3 = 2130968601;
			
			// aapt resource value: 0x7f04001a
			public const int Metal4 = 2130968602;
			
			// aapt resource value: 0x7f04001b
			public const int Metal5 = 2130968603;
			
			// aapt resource value: 0x7f04001c
			public const int MetalArmor1 = 2130968604;
			
			// aapt resource value: 0x7f04001d
			public const int MetalArmor2 = 2130968605;
			
			// aapt resource value: 0x7f04001e
			public const int MetalInventory1 = 2130968606;
			
			// aapt resource value: 0x7f04001f
			public const int MetalInventory2 = 2130968607;
			
			// aapt resource value: 0x7f040020
			public const int MetalInventory3 = 2130968608;
			
			// aapt resource value: 0x7f040021
			public const int Move1 = 2130968609;
			
			// aapt resource value: 0x7f040022
			public const int Move2 = 2130968610;
			
			// aapt resource value: 0x7f040023
			public const int Potions1 = 2130968611;
			
			// aapt resource value: 0x7f040024
			public const int Potions2 = 2130968612;
			
			// aapt resource value: 0x7f040025
			public const int Potions3 = 2130968613;
			
			// aapt resource value: 0x7f040026
			public const int Potions4 = 2130968614;
			
			// aapt resource value: 0x7f040027
			public const int Rat1 = 2130968615;
			
			// aapt resource value: 0x7f040028
			public const int Spell1 = 2130968616;
			
			// aapt resource value: 0x7f040029
			public const int Splat1 = 2130968617;
			
			// aapt resource value: 0x7f04002a
			public const int Splat2 = 2130968618;
			
			// aapt resource value: 0x7f04002b
			public const int Splat3 = 2130968619;
			
			// aapt resource value: 0x7f04002c
			public const int Splat4 = 2130968620;
			
			// aapt resource value: 0x7f04002d
			public const int Stairs = 2130968621;
			
			// aapt resource value: 0x7f04002e
			public const int Throw1 = 2130968622;
			
			// aapt resource value: 0x7f04002f
			public const int UndeadAttack1 = 2130968623;
			
			// aapt resource value: 0x7f040030
			public const int UndeadAttack2 = 2130968624;
			
			// aapt resource value: 0x7f040031
			public const int UndeadAttack3 = 2130968625;
			
			// aapt resource value: 0x7f040032
			public const int WeaponSwing = 2130968626;
			
			// aapt resource value: 0x7f040033
			public const int WeaponSwing2 = 2130968627;
			
			// aapt resource value: 0x7f040034
			public const int WeaponSwing3 = 2130968628;
			
			// aapt resource value: 0x7f040035
			public const int Wood = 2130968629;
			
			// aapt resource value: 0x7f040036
			public const int bracelet = 2130968630;
			
			/// <summary>
			/// This initializer is not triggered by reading the const raw ids.
			/// </summary>
			static Raw()
			{
				// This is the same refresh call as in the other nested classes.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// The constructor is private, so no Raw instances can be made.
			/// </summary>
			private Raw()
			{
			}
		}
		
		/// <summary>
		/// String ids use type byte 0x05. Here hello is entry 0 and app_name is entry 1, so the
		/// order is not alphabetical. Match entries by name, not by position. Inside this class,
		/// the name String hides System.String, so the system type needs its full name here.
		/// </summary>
		public class String
		{
			
			// aapt resource value: 0x7f050001
			public const int app_name = 2131034113;
			
			// aapt resource value: 0x7f050000
			public const int hello = 2131034112;
			
			/// <summary>
			/// This initializer is not triggered by reading the const string ids.
			/// </summary>
			static String()
			{
				// This is the same refresh call as in the other nested classes.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// The constructor is private, so no instances of this String class can be made.
			/// </summary>
			private String()
			{
			}
		}
		
		/// <summary>
		/// Style ids use type byte 0x06. Theme_Dungeon is entry 0 (2131099648), and the three item
		/// styles follow as entries 1 to 3.
		/// </summary>
		public class Style
		{
			
			// aapt resource value: 0x7f060001
			public const int ItemInfoLabel = 2131099649;
			
			// aapt resource value: 0x7f060002
			public const int ItemInfoValue = 2131099650;
			
			// aapt resource value: 0x7f060003
			public const int SubTitle = 2131099651;
			
			// aapt resource value: 0x7f060000
			public const int Theme_Dungeon = 2131099648;
			
			/// <summary>
			/// This initializer is not triggered by reading the const style ids.
			/// </summary>
			static Style()
			{
				// This is the same refresh call as in the other nested classes.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// The constructor is private, so no Style instances can be made.
			/// </summary>
			private Style()
			{
			}
		}
		
		/// <summary>
		/// Styleable pairs an int[] of attribute ids for each custom view with const indexes into
		/// that array. Unlike the other classes, the arrays are static fields, not consts. Reading
		/// one therefore does run the type initializer below first.
		/// </summary>
		public class Styleable
		{
			
			/// <summary>
			/// This array holds one id, 2130771968, which is 0x7f010000 and equals
			/// Attribute.stateful_background. CheckableFrameLayout_stateful_background is 0, so it
			/// points at that single slot. If an attribute is added to the array, its order and
			/// these index consts must stay in step.
			/// </summary>
			public static int[] CheckableFrameLayout = new int[] {
					2130771968};
			
			// aapt resource value: 0
			public const int CheckableFrameLayout_stateful_background = 0;
			
			/// <summary>
			/// This field has no initializer, so it holds null until something assigns it. Reading
			/// its Length while it is null throws NullReferenceException.
			/// </summary>
			public static int[] FlowLayout;
			
			/// <summary>
			/// This field has no initializer and holds null until it is assigned, just like
			/// FlowLayout.
			/// </summary>
			public static int[] InventoryView;
			
			// aapt resource value: { 0x7f010001 }
			public static int[] ShadowText = new int[] {
					2130771969};
			
			// aapt resource value: 0
			public const int ShadowText_text = 0;
			
			/// <summary>
			/// This field has no initializer and holds null until it is assigned.
			/// </summary>
			public static int[] SpellsView;
			
			/// <summary>
			/// This field has no initializer and holds null until it is assigned.
			/// </summary>
			public static int[] StatusBarView;
			
			/// <summary>
			/// This initializer runs before the first read of any of the array fields above, so the
			/// refresh call happens before those arrays are used.
			/// </summary>
			static Styleable()
			{
				// This is the same refresh call as in the other nested classes.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// The constructor is private, so Styleable works only as a holder for the arrays and
			/// indexes.
			/// </summary>
			private Styleable()
			{
			}
		}
	}
}
#pragma warning restore 1591
