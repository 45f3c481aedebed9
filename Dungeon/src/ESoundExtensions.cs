/*
 * Maps each sound category to a fixed pool of concrete sounds, and each individual sound to a
 * playback volume and a relative .wav path under Effects/. Sounds picks the pool for an ESoundSet,
 * while Volume and Path look up a single ESound, so the three are independent switches that a new
 * sound must be added to separately. Path throws ArgumentException for any sound it has no case
 * for, whereas Volume falls back to 100, so a sound missing from Path fails only when its file is
 * requested.
 */
using System;


namespace Dungeon
{
    public static class ESoundExtensions
    {
        #region Sets

        /// <summary>
        /// Each pool is a static array created once; Sounds hands out these same instances on every
        /// call, so an element written by a caller is seen by every later lookup of that set.
        /// </summary>
        private static ESound[] BeastSounds = { 
            ESound.Beast1, ESound.Beast2, ESound.Beast3, ESound.Beast4 };

        private static ESound[] EatSounds = { ESound.Bite1, ESound.Bite2, ESound.Bite3 };

        private static ESound[] MetalWeaponSounds = { 
            ESound.Metal1, ESound.Metal2, ESound.Metal3, ESound.Metal4, ESound.Metal5 };

        /// <summary>
        /// Single-element pools still go through the same array lookup as larger ones, so a caller
        /// choosing an entry from the array works unchanged whatever the pool size.
        /// </summary>
        private static ESound[] WoodWeaponSounds = { ESound.Wood };

        private static ESound[] WeaponSwingSounds = { 
            ESound.WeaponSwing, ESound.WeaponSwing2, ESound.WeaponSwing3 };

        private static ESound[] MetalInventorySounds = { 
            ESound.MetalInventory1, ESound.MetalInventory2, ESound.MetalInventory3 };

        private static ESound[] CoinSounds = { ESound.Coins1, ESound.Coins2, ESound.Coins3 };

        private static ESound[] PotionSounds = { 
            ESound.Potions1, ESound.Potions2, ESound.Potions3, ESound.Potions4 };

        private static ESound[] MetalArmorSounds = { ESound.MetalArmor1, ESound.MetalArmor2 };

        private static ESound[] MoveSounds = { ESound.Move1, ESound.Move2 };

        private static ESound[] BeginLevelAtmosphereSounds = { 
            ESound.Atmosphere1, ESound.Atmosphere2, ESound.Atmosphere3 };

        private static ESound[] MonsterSplatSounds = { ESound.Splat1, ESound.Splat2 };

        private static ESound[] GasSporeSounds = { ESound.GasSporeExplosion1 };

        private static ESound[] HitSounds = { ESound.Hit1 };

        private static ESound[] DogAttackSounds = { ESound.DogAttack1 };
        
        private static ESound[] UndeadAttackSounds = { 
            ESound.UndeadAttack1, ESound.UndeadAttack2, ESound.UndeadAttack3 };

        private static ESound[] ThrowSounds = { ESound.Throw1 };

        private static ESound[] AchievementSounds = { ESound.LevelUp };
        
        private static ESound[] RatAttackSounds = { ESound.Rat1 };

        private static ESound[] SpellSounds = { ESound.Spell1 };

        private static ESound[] DeathSounds = { ESound.Death1 };

        private static ESound[] ElectricAttackSounds = { ESound.ElectricAttack };

        /// <summary>
        /// Resolves a set to its pool by a switch on the enum value; no copy is made, the stored
        /// static array itself is returned.
        /// </summary>
        public static ESound[] Sounds(this ESoundSet set)
        {
            switch (set) {                
                case ESoundSet.Move: return ESoundExtensions.MoveSounds;
                case ESoundSet.Eat: return ESoundExtensions.EatSounds;
                // Claw falls through to Bite, so both sets return the same BeastSounds array and
                // draw from the same four sounds.
                case ESoundSet.Claw:
                case ESoundSet.Bite: return ESoundExtensions.BeastSounds;
                case ESoundSet.MetalWeapon: return ESoundExtensions.MetalWeaponSounds;
                case ESoundSet.WoodWeapon: return ESoundExtensions.WoodWeaponSounds;
                case ESoundSet.WeaponSwing: return ESoundExtensions.WeaponSwingSounds;
                case ESoundSet.MetalInventory: return ESoundExtensions.MetalInventorySounds;
                case ESoundSet.Coins: return ESoundExtensions.CoinSounds;
                case ESoundSet.Potions: return ESoundExtensions.PotionSounds;
                case ESoundSet.MetalArmor: return ESoundExtensions.MetalArmorSounds;
                case ESoundSet.BeginLevelAtmosphere: return ESoundExtensions.BeginLevelAtmosphereSounds;
                case ESoundSet.MonsterSplat: return ESoundExtensions.MonsterSplatSounds;
                case ESoundSet.GasSporeExplosion: return ESoundExtensions.GasSporeSounds;
                case ESoundSet.Hit: return ESoundExtensions.HitSounds;
                case ESoundSet.DogAttack: return ESoundExtensions.DogAttackSounds;
                case ESoundSet.UndeadAttack: return ESoundExtensions.UndeadAttackSounds;
                case ESoundSet.Throw: return ESoundExtensions.ThrowSounds;
                case ESoundSet.Achievement: return ESoundExtensions.AchievementSounds;
                case ESoundSet.RatAttack: return ESoundExtensions.RatAttackSounds;
                case ESoundSet.Spells: return ESoundExtensions.SpellSounds;
                case ESoundSet.Death: return ESoundExtensions.DeathSounds;
                case ESoundSet.ElectricAttack: return ESoundExtensions.ElectricAttackSounds;
                // Any ESoundSet value without a case, including an integer cast to the enum that
                // names no member, ends here as an ArgumentException rather than an empty array.
                default: throw new ArgumentException("Invalid sound set, no sounds");
            }
        }

        #endregion

        #region Volumes

        /// <summary>
        /// Returns a per-sound volume by grouping related sounds into shared cases; every sound not
        /// listed, such as Beast1 or Move2, gets the default of 100, so the listed values read
        /// relative to that.
        /// </summary>
        public static int Volume(this ESound sound)
        {
            switch (sound) {
                case ESound.Potions1:
                case ESound.Potions2:
                case ESound.Potions3:
                case ESound.Potions4:

                    // All four potion sounds return 80, below the default of 100.
                    return 80;

                case ESound.Metal1:
                case ESound.Metal2:
                case ESound.Metal3:
                case ESound.Metal4:
                case ESound.Metal5:

                    return 60;

                case ESound.WeaponSwing:
                case ESound.WeaponSwing2:
                case ESound.WeaponSwing3:

                    // Weapon swings return 40, the lowest value in this switch.
                    return 40;

                case ESound.Coins1:
                case ESound.Coins2:
                case ESound.Coins3:

                    return 50;

                case ESound.Atmosphere1:
                case ESound.Atmosphere2:
                case ESound.Atmosphere3:

                    return 50;

                case ESound.Splat1:
                case ESound.Splat2:
                case ESound.Splat3:
                case ESound.Splat4:

                    // All four splat sounds share 200, twice the default, including Splat3 and
                    // Splat4, which have cases here and in Path.
                    return 200;

                case ESound.GasSporeExplosion1:

                    // GasSporeExplosion1 returns 1000, the largest value here and ten times the
                    // default.
                    return 1000;

                case ESound.Hit1:

                    return 200;

                case ESound.LevelUp:

                    return 150;


                // Sounds with no case here, for example Death1 or Stairs, return 100.
                default: 
                    return 100;
            }
        }

        #endregion

        #region Paths

        /// <summary>
        /// Builds no path at run time; each sound maps to a literal relative path made of
        /// "Effects/" and its file name with a .wav extension.
        /// </summary>
        public static string Path(this ESound sound)
        {
            switch (sound) {
                
            case ESound.GasSporeExplosion1: return "Effects/GasSporeExplosion1.wav";
            case ESound.WeaponSwing: return "Effects/WeaponSwing.wav";
            case ESound.WeaponSwing2: return "Effects/WeaponSwing2.wav";
            case ESound.WeaponSwing3: return "Effects/WeaponSwing3.wav";
            case ESound.Beast1: return "Effects/Beast1.wav";
            case ESound.Beast2: return "Effects/Beast2.wav";
            case ESound.Beast3: return "Effects/Beast3.wav";
            case ESound.Beast4: return "Effects/Beast4.wav";
             
            case ESound.Bite1: return "Effects/Bite1.wav";
            case ESound.Bite2: return "Effects/Bite2.wav";
            case ESound.Bite3: return "Effects/Bite3.wav";
           
            case ESound.Metal1: return "Effects/Metal1.wav";
            case ESound.Metal2: return "Effects/Metal2.wav";
            case ESound.Metal3: return "Effects/Metal3.wav";
            case ESound.Metal4: return "Effects/Metal4.wav";
            case ESound.Metal5: return "Effects/Metal5.wav";
            
            case ESound.InventoryOther: return "Effects/InventoryOther.wav";
            case ESound.Wood: return "Effects/Wood.wav";
            case ESound.ArmorLight: return "Effects/ArmorLight.wav";
            
            case ESound.MetalInventory1: return "Effects/MetalInventory1.wav";
            case ESound.MetalInventory2: return "Effects/MetalInventory2.wav";
            case ESound.MetalInventory3: return "Effects/MetalInventory3.wav";

            case ESound.ClothHeavy: return "Effects/ClothHeavy.wav";
            case ESound.ClothLight: return "Effects/ClothLight.wav";
            
            case ESound.Coins1: return "Effects/Coins1.wav";
            case ESound.Coins2: return "Effects/Coins2.wav";
            case ESound.Coins3: return "Effects/Coins3.wav";
                
            case ESound.Potions1: return "Effects/Potions1.wav";
            case ESound.Potions2: return "Effects/Potions2.wav";
            case ESound.Potions3: return "Effects/Potions3.wav";
            case ESound.Potions4: return "Effects/Potions4.wav";
            
            case ESound.MetalArmor1: return "Effects/MetalArmor1.wav";
            case ESound.MetalArmor2: return "Effects/MetalArmor2.wav";
            
            case ESound.Move1: return "Effects/Move1.wav";
            case ESound.Move2: return "Effects/Move2.wav";
            
            case ESound.Atmosphere1: return "Effects/Atmosphere1.wav";
            case ESound.Atmosphere2: return "Effects/Atmosphere2.wav";
            case ESound.Atmosphere3: return "Effects/Atmosphere3.wav";
            
            case ESound.Splat1: return "Effects/Splat1.wav";
            case ESound.Splat2: return "Effects/Splat2.wav";
            case ESound.Splat3: return "Effects/Splat3.wav";
            case ESound.Splat4: return "Effects/Splat4.wav";
            
            case ESound.LevelUp: return "Effects/LevelUp.wav";
            case ESound.Hit1: return "Effects/Hit1.wav";

            case ESound.DogAttack1: return "Effects/DogAttack1.wav";

            case ESound.UndeadAttack1: return "Effects/UndeadAttack1.wav";
            case ESound.UndeadAttack2: return "Effects/UndeadAttack2.wav";
            case ESound.UndeadAttack3: return "Effects/UndeadAttack3.wav";

            case ESound.Throw1: return "Effects/Throw1.wav";
            case ESound.Rat1: return "Effects/Rat1.wav";
            
            case ESound.Spell1: return "Effects/Spell1.wav";
            case ESound.Death1: return "Effects/Death1.wav";
            case ESound.Stairs: return "Effects/Stairs.wav";
            case ESound.ElectricAttack: return "Effects/ElectricAttack.wav";
                
                // A sound with no case throws ArgumentException here, so every sound that is
                // played must have a path entry.
                default: throw new ArgumentException("Invalid sound, no path");
            }
        }

        #endregion

    }
}
