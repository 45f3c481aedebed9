/*
 * Moves the monster to the level linked by the stairs feature on its square. A target is valid
 * only when stairs are present, or when the global setting permits the command anywhere. In unit
 * tests, or under that setting with no stairs, activation jumps to a deeper main-dungeon level
 * linked to the current one. Otherwise it cancels when there are no stairs, and it treats an
 * upstairs link with no destination as leaving the dungeon. It also stops stressed players from
 * climbing and refuses depths past the maximum. Only after these checks does it change the current
 * level.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Dungeon.Features;
using Dungeon.Platform;

namespace Dungeon
{
    public class StairsCommand : Command
    {
        override public string CommandName { get { return "Stairs"; } }

        public StairsCommand(Monster source) : base(source)
        {
            NeedsTarget = false;
        }

        override public bool IsValidTarget(Square sq)
        {
            var stair = Monster.Square.Feature;
            if (GlobalSettings.AllowStairsCommandAnywhere)
            {
                return true;
            }

            if (stair as Stairs == null)
            {
                return false;
            }
            return true;
        }

        protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
        {
            try
            {
                var stairs = Monster.Square.Feature as Stairs;

                // This takes the first linked main-dungeon level deeper than the current depth; if
                // none matches, control falls through to the normal stairs checks below.
                if (UnitTests.IsRunning || (GlobalSettings.AllowStairsCommandAnywhere && stairs == null))
                {
                    // Unit tests will teleport to the right level
                    var linkedLevels = Monster.Level.World.WorldMap.GetLinkedLevels(Monster.LevelId);
                    foreach (var linkedLevel in linkedLevels)
                    {
                        if (linkedLevel.ToLevel != null && linkedLevel.ToLevel.Branch == WorldMap.DungeonBranch.MainDungeon && linkedLevel.ToLevel.Depth > Monster.LevelId.Depth)
                        {
                            await Monster.Level.World.SetCurrentLevelAsync(linkedLevel.ToLevel);
                            return CommandCompletedArgs.Completed;
                        }
                    }
                }

                if (stairs == null)
                {
                    Util.Assert(Monster.IsPlayer);
                    Util.ShowMessage("There are no stairs here.");
                    return CommandCompletedArgs.Canceled;
                }

                // Special case for going up to town
                if (stairs.LevelLink.Type == LevelLink.ConnectionType.Upstairs && stairs.LevelLink.ToLevel == null)
                {
                    // Leaving through the top works only for the player during the end game;
                    // monsters, and a player outside the end game, get Canceled.
                    if (!Monster.Level.World.IsInEndGame || !Monster.IsPlayer)
                    {
                        if (Monster.IsPlayer)
                        {
                            Util.ShowMessage("Where do you think you are going?  Going upstairs from the first level will exit the dungeon.  You have not yet completed your objective.  You must kill Lord Solsavex before escaping from the dungeon.");
                        }
                        return CommandCompletedArgs.Canceled;
                    }

                    // Escaping records the score reason and updates conducts, then sets GameOver
                    // and identifies every carried item before the final message.
                    var player = Monster.Level.World.Player;
                    player.Score.Reason = GameEndReason.Escape;
                    player.UpdateScoreConducts();

                    Monster.Level.World.GameOver = true;
                    foreach (Item item in Monster.Level.World.Player.Items.FlatList.ToArray())
                    {
                        item.Identify();
                    }
                    Util.ShowMessage("You{0} Your possessions have been identified.", Monster.Level.World.Player.Score.DeathString);
                    ((Player)Monster).EscapeAchievment().Complete();
                    return CommandCompletedArgs.Completed;
                }

                // A player at Stressed or heavier may still go down, but going up is refused.
                if (Monster.IsPlayer && ((Player)Monster).Encumbrance.Current >= Monsters.Encumbrance.State.Stressed)
                {
                    if (stairs.LevelLink.Type == LevelLink.ConnectionType.Upstairs)
                    {
                        Util.ShowMessage("You cannot carry this load upstairs.");
                        return CommandCompletedArgs.Canceled;
                    }
                }

                // ToLevel can be dereferenced here because the upstairs case with a null
                // destination has already returned above.
                if (stairs.LevelLink.ToLevel.Depth > Constants.MAX_DUNGEON_LEVEL)
                {
                    if (Monster.IsPlayer)
                    {
                        Util.ShowMessage("You've reached the current max dungeon level.  More coming soon!");
                    }
                    return CommandCompletedArgs.Canceled;
                }

                if (Monster.IsPlayer)
                {
                    // The stairs sound plays only for the player, at the monster's coordinate.
                    Platform.Platform.PlaySound(ESound.Stairs, Monster.Coord, Monster.Level.World.Player);
                }

                Monster.InteruptAutoMove();
                // The level change is awaited, so Completed is returned only after the switch
                // finishes.
                await Monster.Level.World.SetCurrentLevelAsync(stairs.LevelLink.ToLevel);
                return CommandCompletedArgs.Completed;
            }
            catch (Exception ex)
            {
                Util.Assert(false, ex.ToString());
                throw;
            }
        }
    }
}
