using Dungeon;

namespace DungeonDroid
{
	/// <summary>
	/// Maps each ESound to its bundled raw audio resource.
	/// </summary>
	public static class SoundUtils
	{
		public static int ResourceId(this ESound sound)
		{
			// Every ESound that can be played needs a case here. Resource file names do not always
			// follow the enum names, since some carry an sfx_ prefix and one uses mon_. Match each
			// case by hand rather than by pattern.
			switch (sound) {
			case ESound.AnnounceHighStealth: return Resource.Raw.ann_high_stealth;
			case ESound.Ann1_Highlight1: return Resource.Raw.ann1_highlight1;
			case ESound.Ann1_Highlight2: return Resource.Raw.ann1_highlight2;
			case ESound.Ann1_Highlight3: return Resource.Raw.ann1_highlight3;
			case ESound.Ann1_Highlight4: return Resource.Raw.ann1_highlight4;
			case ESound.Ann1_Highlight5: return Resource.Raw.ann1_highlight5;
			case ESound.Ann1_Highlight6: return Resource.Raw.ann1_highlight6;
			case ESound.Ann1_Highlight7: return Resource.Raw.ann1_highlight7;
			case ESound.Ann1_Startup1: return Resource.Raw.ann1_startup1;
			case ESound.Ann1_Startup2: return Resource.Raw.ann1_startup2;
			case ESound.Ann1_Startup3: return Resource.Raw.ann1_startup3;
			case ESound.Ann2_Highlight1: return Resource.Raw.ann2_highlight1;
			case ESound.Ann2_Highlight2: return Resource.Raw.ann2_highlight2;
			case ESound.Ann2_Highlight3: return Resource.Raw.ann2_highlight3;
			case ESound.Ann2_Highlight4: return Resource.Raw.ann2_highlight4;
			case ESound.Ann2_Highlight5: return Resource.Raw.ann2_highlight5;
			case ESound.AnnStrTest: return Resource.Raw.ann_str_test;
			case ESound.Bracelet: return Resource.Raw.bracelet;
			case ESound.Change: return Resource.Raw.change;
			case ESound.DogAttackEnables: return Resource.Raw.dog_attack_enables;
			case ESound.DogIdle: return Resource.Raw.dog_idle;
			case ESound.DogIdle2: return Resource.Raw.dog_idle2;
			case ESound.DogOpenDoor: return Resource.Raw.dog_open_door;
			case ESound.Door_Open: return Resource.Raw.door_open;
			case ESound.Door_Opening: return Resource.Raw.door_opening;
			case ESound.DrinkPotion1: return Resource.Raw.drink_potion1;
			case ESound.DrinkPotion2: return Resource.Raw.drink_potion2;
			case ESound.DrinkPotion3: return Resource.Raw.drink_potion3;
			case ESound.DrinkPotion4: return Resource.Raw.drink_potion4;
			case ESound.Eat_Food: return Resource.Raw.sfx_eat_food;
			case ESound.Eek: return Resource.Raw.sfx_eek;
			case ESound.Hit: return Resource.Raw.hit;
			case ESound.MakeSurvey: return Resource.Raw.make_survey;
			case ESound.Miss: return Resource.Raw.miss;
			case ESound.MonsterCloseDoor: return Resource.Raw.sfx_monster_close_door;
			case ESound.Monster_Smash_Door: return Resource.Raw.mon_smash_door;
			case ESound.MultiSpawn: return Resource.Raw.multi_spawn;
			case ESound.OpenDoor: return Resource.Raw.open_door;
			case ESound.OText_Countdown: return Resource.Raw.o_text_countdown;
			case ESound.OText_Dark_Room: return Resource.Raw.o_text_dark_room;
			case ESound.OText_Inv_2hands: return Resource.Raw.o_text_inv_2hands;
			case ESound.OText_Rope_Dropping: return Resource.Raw.o_text_rope_dropping;
			case ESound.OText_Rope_Start: return Resource.Raw.o_text_rope_start;
			case ESound.OText_Rope_Stop: return Resource.Raw.o_text_rope_stop;
			case ESound.Open_Can: return Resource.Raw.sfx_open_can;
			case ESound.Open_Separate: return Resource.Raw.open_separate;
			case ESound.Pen_Add_Point: return Resource.Raw.sfx_pen_add_point;
			case ESound.PickupGem1: return Resource.Raw.pickup_gem1;
			case ESound.PickupGem2: return Resource.Raw.pickup_gem2;
			case ESound.PickupGem3: return Resource.Raw.pickup_gem3;
			case ESound.PlayerLavaBurn: return Resource.Raw.player_lava_burn;
			case ESound.Potion: return Resource.Raw.potion;
			case ESound.Potion_Splash: return Resource.Raw.potion_splash;
			case ESound.Projectile_Blade: return Resource.Raw.sfx_projectile_blade;
			}
			// Unmapped values raise an assertion. The method still returns a valid resource id, so
			// callers always get something they can play.
			Dungeon.Util.Assert (false, "Unknown sound from esound: " + sound);
			return Resource.Raw.bracelet;
		}
	}
}
