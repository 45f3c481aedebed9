/*
 * Wakes sleeping monsters on one level in three ways: an aggravating monster's presence, a loud
 * noise heard level-wide, and a noise that reaches squares within a circular range. All three wake
 * a monster by curing its Sleep buff, and only the player gets messages.
 */
using System.Linq;
using Dungeon.Buffs;

namespace Dungeon.Affects
{
    public static class Awaken
    {
        // Make all monsters active and awake
        public static void AggravateMonsters(Monster aggravator)
        {
            foreach (var monsterPair in aggravator.Level.MonsterLookup)
            {
                var mon = monsterPair.Value;

                // The aggravator itself and dead monsters are skipped, so neither is messaged or
                // woken.
                if (mon == aggravator || !mon.IsAlive)
                {
                    continue;
                }

                if (mon.IsPlayer)
                {
                    Util.ShowMessage("You feel aggravated by {0}'s presence.{1}", aggravator.Description, mon.Buffs.IsActive(Buffs.Buffs.EBuff.Sleep) ? " You wake up." : "");

                    // The aggravator is revealed whenever the player is on the level, whether or
                    // not the player was asleep.
                    aggravator.IsVisibleToPlayer = true;
                }
                // Aggravator will always wake up the player, 40% chance to wake up other monsters
                if (Util.PercentChance(40) || mon.IsPlayer)
                {
                    if (mon.IsSleeping)
                    {
                        mon.Buffs.Sleep.Cure();
                    }
                }
            }
        }

        // Make all active monsters active and awake
        public static void LoudNoise(Square noiseSource, string description)
        {
            // Monsters that are not active are skipped entirely, so this noise neither messages
            // them nor wakes them.
            foreach (var mon in noiseSource.Level.MonsterLookup.Select(pair => pair.Value).Where(mon => mon.IsActive))
            {
                // The sleep state is captured before Cure so that the message and the wake
                // decision use the same value.
                var isSleeping = mon.IsSleeping;

                if (mon.IsPlayer)
                {
                    Util.ShowMessage("{0}.{1}", description, isSleeping ? " You wake up." : "");
                }

                if (isSleeping)
                {
                    mon.Buffs.Sleep.Cure();
                }
            }
        }

        // Not cross level currently
        public static void MakeNoise(Square noiseSquare, int range)
        {
            // If range is less than 1 (like silent), just exit
            if (range < 1)
            {
                return;
            }

            // Each square in the circle built from range is visited, and only a sleeping occupant
            // is woken; empty squares and awake monsters are left as they are.
            Patterns.PerformOnSquares(noiseSquare, Patterns.CirclePatternFromRange(range), (Square sq) =>
            {
                if (sq.Monster != null && sq.Monster.IsSleeping)
                {
                    sq.Monster.Buffs.Sleep.Cure();
                }
            });
        }
    }
}
