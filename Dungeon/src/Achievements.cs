/*
 * Defines every achievement as a static field and registers them in one list in declaration order.
 * Each field's initializer passes its new object through ColAdd, which adds it to the list and
 * seeds Completed from a bit in one of two GlobalSettings integer masks chosen by Id. Complete
 * unlocks an achievement once: it sets Completed, sets the matching mask bit through MarkComplete,
 * raises AchievementCompleted, then logs the unlock and plays a sound. Ids are bit positions, so
 * they must be unique and lie between 0 and 63.
 */
using System;
using System.Collections.Generic;
using Dungeon.Platform;
using static Dungeon.Util;

namespace Dungeon
{
    /// <summary>
    /// The field initializers run top to bottom before any static field here is first read, so
    /// every achievement is registered and seeded before All can return the list.
    /// </summary>
    public static class Achievements
    {
        /// <summary>
        /// Must stay declared above the achievement fields: static initializers run in textual
        /// order and ColAdd adds to this list, so declaring it later would leave it null when the
        /// first ColAdd runs.
        /// </summary>
        private static List<Achievement> _col = new List<Achievement>(); 

        /// <summary>
        /// Raised by MarkComplete only on a first unlock, after the mask bit is set; handlers
        /// receive the achievement with Completed already true.
        /// </summary>
        public static event Action<Achievement> AchievementCompleted;

        /// <summary>
        /// Id is the bit index into the saved masks, not the list position; Id 0 is bit 0 of
        /// CompletedAchievements, value 1.
        /// </summary>
        public static Achievement NewbieCaster =
            ColAdd(new Achievement
                {
                    Name = "Newbie Caster",
                    Description = "Target and defeat an enemy using a spell.",
                    Id = 0,
                });
        
        public static Achievement SolsavexPaladin =
            ColAdd(new Achievement
                {
                    Name = "Solsavex Paladin",
                    Description = "Kill Lord Solsavex as a Paladin.",
                    Id = 1,
                });
        /// <summary>
        /// Ids do not follow declaration order (1 is followed by 15, then 16), so a new entry needs
        /// an Id that no other field uses, or two achievements would share one bit.
        /// </summary>
        public static Achievement SolsavexFighter =
            ColAdd(new Achievement
            {
                Name = "Solsavex Fighter",
                Description = "Kill Lord Solsavex as a Fighter.",
                Id = 15,
            });
        public static Achievement SolsavexMage =
            ColAdd(new Achievement
            {
                Name = "Solsavex Mage",
                Description = "Kill Lord Solsavex as a Mage.",
                Id = 16,
            });
        public static Achievement SolsavexPriest =
            ColAdd(new Achievement
            {
                Name = "Solsavex Priest",
                Description = "Kill Lord Solsavex as a Priest.",
                Id = 27,
            });
        public static Achievement SolsavexRanger =
            ColAdd(new Achievement
            {
                Name = "Solsavex Ranger",
                Description = "Kill Lord Solsavex as a Ranger.",
                Id = 28,
            });
        
        public static Achievement RodentExterminator =
            ColAdd(new Achievement
                {
                    Name = "Rodent Exterminator",
                    Description = "Kill the Rat King.",
                    Id = 2,
                });
        
        public static Achievement KillTen =
            ColAdd(new Achievement
                {
                    Name = "Kill x10",
                    Description = "Kill 10 monsters in a single game.",
                    Id = 3,
                });

        public static Achievement KillOneHundred =
            ColAdd(new Achievement
                {
                    Name = "Kill x100",
                    Description = "Kill 100 monsters in a single game.",
                    Id = 4,
                });

        /// <summary>
        /// Id 23 maps to 1 &lt;&lt; 23 = 8388608 in CompletedAchievements.
        /// </summary>
        public static Achievement KillOneThousand =
            ColAdd(new Achievement
            {
                Name = "Kill x1,000",
                Description = "Kill 1,000 monsters in a single game.",
                Id = 23,
            });

        public static Achievement DrunkenReader =
            ColAdd(new Achievement
                {
                    Name = "Drunken Reader",
                    Description = "Read a scroll while intoxicated.",
                    Id = 5,
                });
        
        public static Achievement RangedWarrior =
            ColAdd(new Achievement
                {
                    Name = "Ranged Warrior",
                    Description = "Defeat an enemy using thrown items.",
                    Id = 6,
                });
        
        public static Achievement MultiShot =
            ColAdd(new Achievement
                {
                    Name = "Multi-Shot",
                    Description = "Throw multiple daggers in a single turn.",
                    Id = 7,
                });
        
        public static Achievement BasicAlchemy =
            ColAdd(new Achievement
                {
                    Name = "Basic Alchemy",
                    Description = "Combine multiple potions to form a new potion.",
                    Id = 8,
                });
        
        public static Achievement HolyArts =
            ColAdd(new Achievement
                {
                    Name = "Holy Arts",
                    Description = "Bless an item using holy water.",
                    Id = 9,
                });
        
        public static Achievement UnholyArts =
            ColAdd(new Achievement
                {
                    Name = "Unholy Arts",
                    Description = "Curse an item using unholy water.",
                    Id = 10,
                });
        
        public static Achievement WhosStupidNow =
            ColAdd(new Achievement
                {
                    Name = "Who's stupid now?",
                    Description = "Remove a dunce cap.",
                    Id = 11,
                });
        
        public static Achievement BruteForceTheif =
            ColAdd(new Achievement
                {
                    Name = "Brute Force Thief",
                    Description = "Kill a shopkeeper.",
                    Id = 12,
                });
        
        public static Achievement BetterHaveAPlan =
            ColAdd(new Achievement
                {
                    Name = "Better Have a Plan",
                    Description = "Sound the alarm.",
                    Id = 13,
                });
        
        public static Achievement DungeonEscapePaladin =
            ColAdd(new Achievement
                {
                    Name = "Paladin Escape",
                    Description = "Escape the dungeon as a Paladin.",
                    Id = 14,
                });
        public static Achievement DungeonEscapeFighter =
            ColAdd(new Achievement
            {
                Name = "Fighter Escape",
                Description = "Escape the dungeon as a Fighter.",
                Id = 17,
            });
        public static Achievement DungeonEscapeMage =
            ColAdd(new Achievement
            {
                Name = "Mage Escape",
                Description = "Escape the dungeon as a Mage.",
                Id = 18,
            });
        public static Achievement DungeonEscapePriest =
            ColAdd(new Achievement
            {
                Name = "Priest Escape",
                Description = "Escape the dungeon as a Priest.",
                Id = 29,
            });
        public static Achievement DungeonEscapeRanger =
            ColAdd(new Achievement
            {
                Name = "Ranger Escape",
                Description = "Escape the dungeon as a Ranger.",
                Id = 30,
            });
        
        public static Achievement Starved =
            ColAdd(new Achievement
                {
                    Name = "Starved!",
                    Description = "Starve to death.",
                    Id = 19,
                });
        
        public static Achievement Gluttony =
            ColAdd(new Achievement
                {
                    Name = "Gluttony!",
                    Description = "Eat yourself to death.",
                    Id = 20,
                });
        
        public static Achievement BadMeat =
            ColAdd(new Achievement
                {
                    Name = "Bad Meat",
                    Description = "Die from food poisoning.",
                    Id = 21,
                });
        
        public static Achievement ThereWasNoHope =
            ColAdd(new Achievement
                {
                    Name = "There was no hope",
                    Description = "Go down fighting, surrounded by enemies.",
                    Id = 22,
                });

        public static Achievement DungeonExplorer =
            ColAdd(new Achievement
                {
                    Name = "Dungeon Explorer",
                    Description = "Reach dungeon level 10.",
                    Id = 25,
                });
        
        public static Achievement DungeonHero =
            ColAdd(new Achievement
                {
                    Name = "Dungeon Hero",
                    Description = "Reach dungeon level 20.",
                    Id = 26,
                });

        public static Achievement SpotlessWeapon =
            ColAdd(new Achievement
                {
                    Name = "Spotless Weapon",
                    Description = "Rustproof a weapon.",
                    Id = 24,
                });

        /// <summary>
        /// Id 31 is the last bit of the first mask; 1 &lt;&lt; 31 is int.MinValue, which still
        /// works with the &amp; and | tests because only the bit pattern matters.
        /// </summary>
        public static Achievement KillDragon =
            ColAdd(new Achievement
            {
                Name = "Dragon Slayer",
                Description = "Kill a dragon.",
                Id = 31,
            });

        /// <summary>
        /// Id 32 is the first one kept in CompletedAchievements2, at bit 32 - 32 = 0.
        /// </summary>
        public static Achievement TrollHunter =
            ColAdd(new Achievement
            {
                Name = "Troll Hunter",
                Description = "Kill a single troll 25 times.",
                Id = 32,
            });
        
        public static Achievement NoBookworm =
            ColAdd(new Achievement
            {
                Name = "No Bookworm",
                Description = "Complete game without reading a spell book.",
                Id = 33,
            });
        public static Achievement Illiterate =
            ColAdd(new Achievement
            {
                Name = "Illiterate",
                Description = "Complete game without reading a spell book or a scroll.",
                Id = 34,
            });
        
        /// <summary>
        /// Id 35 lands at 1 &lt;&lt; (35 - 32) = 8 in CompletedAchievements2.
        /// </summary>
        public static Achievement NoPointing =
            ColAdd(new Achievement
            {
                Name = "No Pointing",
                Description = "Complete game without zapping a wand.",
                Id = 35,
            });
        public static Achievement Thirsty =
            ColAdd(new Achievement
            {
                Name = "Thirsty",
                Description = "Complete game without drinking a potion.",
                Id = 36,
            });
        public static Achievement NotSoFast =
            ColAdd(new Achievement
            {
                Name = "Not So Fast",
                Description = "Complete game without using boots of speed or potion of speed.",
                Id = 37,
            });
        
        public static Achievement ExtinguishTheLight =
            ColAdd(new Achievement
            {
                Name = "Extinguish the light",
                Description = "Kill a yellow light without cause it to explode.",
                Id = 38,
            });

        public static Achievement PoisonResistant =
            ColAdd(new Achievement
            {
                Name = "Poison Resistant",
                Description = "Gain 100% poison resistance.",
                Id = 39,
            });
        public static Achievement FireResistant =
            ColAdd(new Achievement
            {
                Name = "Fire Resistant",
                Description = "Gain 100% fire resistance.",
                Id = 40,
            });
        public static Achievement ColdResistant =
            ColAdd(new Achievement
            {
                Name = "Cold Resistant",
                Description = "Gain 100% cold resistance.",
                Id = 41,
            });
        public static Achievement ShockResistant =
            ColAdd(new Achievement
            {
                Name = "Shock Resistant",
                Description = "Gain 100% shock resistance.",
                Id = 42,
            });

        /// <summary>
        /// Registers an achievement and reads its stored completion state, then returns the same
        /// object so the call can sit directly in a field initializer.
        /// </summary>
        private static Achievement ColAdd(Achievement a)
        {
            _col.Add(a);

            // Ids 0 to 31 use the first mask and 32 to 63 the second; C# uses only the low five
            // bits of an int shift count, so an Id of 64 would read bit 0 of the second mask, the
            // same bit as Id 32.
            if (a.Id < 32)
            {
                // A nonzero AND means the bit is set; for example, a mask of 5 (binary 101) marks
                // Ids 0 and 2 as complete.
                a.Completed = ((GlobalSettings.CompletedAchievements & (1 << a.Id)) != 0);
            }
            else
            {
                a.Completed = ((GlobalSettings.CompletedAchievements2 & (1 << (a.Id - 32))) != 0);
            }

            return a;
        }

        /// <summary>
        /// Returns the registration list itself, typed as IEnumerable, in declaration order rather
        /// than Id order.
        /// </summary>
        public static IEnumerable<Achievement> All { get { return _col; } }

        /// <summary>
        /// Repeated calls, and calls for an achievement that ColAdd already seeded as complete, do
        /// nothing, so the log, sound and event happen only on the first unlock.
        /// </summary>
        public static void Complete(Achievement a)
        {
            if (!a.Completed)
            {
                // Completed is set before MarkComplete so that event handlers already see the
                // unlocked state.
                a.Completed = true;
                MarkComplete(a);

                GameLog.AddLog("Achievement unlocked - {0}", a.Name);

                Platform.Platform.PlayRandomSound(ESoundSet.Achievement, Coord.Nil, null);
            }
        }

        /// <summary>
        /// Records the unlock in the mask chosen by the same Id split as ColAdd, then notifies
        /// subscribers.
        /// </summary>
        private static void MarkComplete(Achievement a)
        {
            int cur;
            if (a.Id < 32)
            {
                // Reads the whole mask, ORs in the bit and writes it back so other achievements'
                // bits are kept; for example, mask 5 with Id 1 becomes 5 | 2 = 7.
                cur = GlobalSettings.CompletedAchievements;
                cur = cur | (1 << a.Id);
                GlobalSettings.CompletedAchievements = cur;
            }
            else
            {
                // The second mask takes Id minus 32: Id 42 sets 1 << 10 = 1024.
                cur = GlobalSettings.CompletedAchievements2;
                cur = cur | (1 << (a.Id - 32));
                GlobalSettings.CompletedAchievements2 = cur;
            }

            // The event is null when nothing has subscribed, and this check avoids invoking a null
            // delegate.
            if (AchievementCompleted != null)
            {
                AchievementCompleted(a);
            }
        }
    }
}
