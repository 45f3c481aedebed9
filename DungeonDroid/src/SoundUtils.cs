/*
 * Maps each game sound enum value to the Android raw resource id of the clip to play, as an
 * extension method on ESound. There is one case per value, each returning the resource of the same
 * name. A value with no case fails Dungeon.Util.Assert, and if execution continues past the
 * assert, the bracelet resource is returned instead.
 */
using Dungeon;

namespace DungeonDroid
{
	public static class SoundUtils
	{
		/// <summary>
		/// Because this is an extension, it is called as sound.ResourceId(). The result is an id
		/// from the generated Resource.Raw class, not the sound data itself.
		/// </summary>
		public static int ResourceId(this ESound sound)
		{
			// Every ESound that can be played needs a case here. Each plays the raw resource of the
			// same name.
			switch (sound) {
			case ESound.WeaponSwing: return Resource.Raw.WeaponSwing;
			case ESound.WeaponSwing2: return Resource.Raw.WeaponSwing2;
			case ESound.WeaponSwing3: return Resource.Raw.WeaponSwing3;
			case ESound.Beast1: return Resource.Raw.Beast1;
			case ESound.Beast2: return Resource.Raw.Beast2;
			case ESound.Beast3: return Resource.Raw.Beast3;
			case ESound.Beast4: return Resource.Raw.Beast4;
			case ESound.Bite1: return Resource.Raw.Bite1;
			case ESound.Bite2: return Resource.Raw.Bite2;
			case ESound.Bite3: return Resource.Raw.Bite3;
			case ESound.Metal1: return Resource.Raw.Metal1;
			case ESound.Metal2: return Resource.Raw.Metal2;
			case ESound.Metal3: return Resource.Raw.Metal3;
			case ESound.Metal4: return Resource.Raw.Metal4;
			case ESound.Metal5: return Resource.Raw.Metal5;
			case ESound.Wood: return Resource.Raw.Wood;
			case ESound.ArmorLight: return Resource.Raw.ArmorLight;
			case ESound.MetalInventory1: return Resource.Raw.MetalInventory1;
			case ESound.MetalInventory2: return Resource.Raw.MetalInventory2;
			case ESound.MetalInventory3: return Resource.Raw.MetalInventory3;
			case ESound.ClothLight: return Resource.Raw.ClothLight;
			case ESound.ClothHeavy: return Resource.Raw.ClothHeavy;
			case ESound.Coins1: return Resource.Raw.Coins1;
			case ESound.Coins2: return Resource.Raw.Coins2;
			case ESound.Coins3: return Resource.Raw.Coins3;
			case ESound.Potions1: return Resource.Raw.Potions1;
			case ESound.Potions2: return Resource.Raw.Potions2;
			case ESound.Potions3: return Resource.Raw.Potions3;
			case ESound.Potions4: return Resource.Raw.Potions4;
			case ESound.MetalArmor1: return Resource.Raw.MetalArmor1;
			case ESound.MetalArmor2: return Resource.Raw.MetalArmor2;
			case ESound.Move1: return Resource.Raw.Move1;
			case ESound.Move2: return Resource.Raw.Move2;
			case ESound.Atmosphere1: return Resource.Raw.Atmosphere1;
			case ESound.Atmosphere2: return Resource.Raw.Atmosphere2;
			case ESound.Atmosphere3: return Resource.Raw.Atmosphere3;
			case ESound.Splat1: return Resource.Raw.Splat1;
			case ESound.Splat2: return Resource.Raw.Splat2;
			case ESound.Splat3: return Resource.Raw.Splat3;
			case ESound.Splat4: return Resource.Raw.Splat4;
			case ESound.LevelUp: return Resource.Raw.LevelUp;
			case ESound.GasSporeExplosion1: return Resource.Raw.GasSporeExplosion1;
			case ESound.Hit1: return Resource.Raw.Hit1;
			case ESound.DogAttack1: return Resource.Raw.DogAttack1;
			case ESound.UndeadAttack1: return Resource.Raw.UndeadAttack1;
			case ESound.UndeadAttack2: return Resource.Raw.UndeadAttack2;
			case ESound.UndeadAttack3: return Resource.Raw.UndeadAttack3;
			case ESound.InventoryOther: return Resource.Raw.InventoryOther;
			case ESound.Throw1: return Resource.Raw.Throw1;
			case ESound.Rat1: return Resource.Raw.Rat1;
			case ESound.Spell1: return Resource.Raw.Spell1;
			case ESound.Death1: return Resource.Raw.Death1;
			case ESound.Stairs: return Resource.Raw.Stairs;
			case ESound.ElectricAttack: return Resource.Raw.ElectricAttack;
			}
			// The message includes the enum value, so a missing case can be identified from the
			// output.
			Dungeon.Util.Assert (false, "Unknown sound from esound: " + sound);
			// Returning an existing raw id means a caller that goes on to play the result still
			// gets a valid resource when the assert does not stop execution.
			return Resource.Raw.bracelet;
		}
	}
}
