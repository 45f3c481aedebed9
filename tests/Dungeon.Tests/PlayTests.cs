/*
 * Exercises play on the game screen by tapping level-grid squares and contextual command buttons,
 * then checks the player's position, the status bar texts and the game log. Setup such as moving
 * the player or placing a monster is done on the model inside Device.Run, before the taps. The
 * helpers find a free orthogonal neighbour of the player and walk the grid's view tree down to its
 * tile views.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using DungeonDroid;
using Xamarin;
using Xunit;

namespace Dungeon.Tests
{
    /// <summary>Play on the level grid: taps on squares, contextual buttons, the status bar.</summary>
    public class PlayTests : AppTest
    {
        /// <summary>
        /// Tries up, right, down and left in that order and returns the first square the player can
        /// move into; First throws if all four are blocked.
        /// </summary>
        internal static Square FreeNeighbour() => new[] { Direction.Up, Direction.Right, Direction.Down, Direction.Left }.Select(d => Player.Coord.GetCoordInDir(d))
            .Select(c => Player.Level.GetExistingSquare(c)).First(sq => sq.CanMoveInto);

        [Fact]
        public void TapBesideThePlayerMovesItOneStep()
        {
            StartNewGame();
            var to = FreeNeighbour().Coord;
            TapSquare(to);
            Assert.Equal(to, Player.Coord);
            // One step is the first move of the game, so the turn counter reads 1.
            Assert.Equal("1", Device.Find<TextView>("statusTurnView").Text);
        }

        [Fact]
        public void TapOnAnAdjacentMonsterAttacksIt()
        {
            StartNewGame();
            var newt = GameOverTests.Beside(Constants.Monsters.Newt);
            var at = Player.Coord;
            TapSquare(newt.Coord);
            Assert.Equal(at, Player.Coord);
            // An attack leaves the player in place; a miss and a hit are both accepted, so the log
            // may hold either wording.
            Assert.Contains(Util.GameLog, l => l == "You miss " + newt.Description || l.StartsWith("You deal ") && l.Contains(" damage to " + newt.Description));
        }

        [Fact]
        public void UseStairsOnTheDownStairsGoesToLevelTwo()
        {
            StartNewGame();
            Device.Run(() => Player.TeleportToSquare(Player.Level.FindDownStairs().Square));
            TapSquare(Player.Coord); // rest a turn: the buttons follow the new square
            var buttons = Device.Find<ViewGroup>("commandLayout");
            // The search starts at child 1 and the tap goes to the child just before the matching
            // label, so each button is taken to sit right before its text.
            int i = Enumerable.Range(1, buttons.ChildCount - 1).First(n => ((TextView)buttons.GetChildAt(n)).Text == "Use stairs");
            Device.Tap(buttons.GetChildAt(i - 1));
            Assert.Equal(2, World.CurrentLevelID.Depth);
            Assert.Equal("D2", Device.Find<TextView>("statusLevelView").Text);
        }

        /// <summary>
        /// Collects every view whose Tag is a square controller, recursing depth first through view
        /// groups; any other leaf adds nothing.
        /// </summary>
        static IEnumerable<View> Tiles(View v) => v.Tag is GridSquareController ? new[] { v }
            : v is ViewGroup g ? Enumerable.Range(0, g.ChildCount).SelectMany(i => Tiles(g.GetChildAt(i))) : Enumerable.Empty<View>();

        [Fact]
        public void ASpellcasterOutOfRangeStillMoves()
        {
            StartNewGame();
            Monster shaman = null;
            // A square 8 to 12 away by the simple distance measure, yet reachable by a path
            // shorter than 30, puts the shaman well away from the player but able to walk.
            var far = Player.Level.Squares.Where(sq => sq.CanMoveInto && sq.Coord.DumbDistance(Player.Coord) is >= 8 and <= 12
                && Player.Level.GetDistanceBetween(sq.Coord, Player.Coord, new AStarOptions(true, null, true, Player.Level.Squares)) < 30).First();
            Device.Run(() => (shaman = Monster.CreateMonster(Constants.Monsters.OrcShaman, Player.Level)).Create(far.Coord, Player.Level, Monster.MonsterGenerationType.NoGroups));
            var been = new HashSet<Coord>();
            // Tapping the player's own square rests one turn. The shaman's square is recorded
            // after each of six turns, and at least one must differ from where it was placed.
            for (int i = 0; i < 6; i++) { TapSquare(Player.Coord); been.Add(shaman.Coord); }
            Assert.Contains(been, c => c != far.Coord);
        }

        [Fact]
        public void SettingsSubmenuTogglesItsSetting()
        {
            StartNewGame();
            bool before = GlobalSettings.HighContrast;
            Device.Tap("btnoverflow");
            Device.Choose("Settings");
            Device.Choose("High Contrast");
            Assert.Equal(!before, GlobalSettings.HighContrast);
            Device.Advance(1000);
            // After the device clock is advanced by 1000, the tile showing the player's square
            // must be drawn at full alpha.
            Assert.Equal(1f, Tiles(Device.Find<LevelGrid>("levelGrid")).First(t => ((GridSquareController)t.Tag).Square == Player.Square).Alpha);
            Device.Tap("btnoverflow");
            Device.Choose("Settings");
            // Reopening the submenu shows the menu item's checked state following the setting.
            Assert.Equal(!before, Device.OpenMenu.FindItem(Device.IdOf("settingshighcontrast")).IsChecked);
            Device.Choose("High Contrast"); // back as it was, for the later tests
        }

        [Fact]
        public void BackCancelsAWaitingTargetedCommand()
        {
            StartNewGame();
            Device.Tap("btnoverflow");
            Device.Choose("What is?");
            // What is? waits for a target and shows its full description in the bar. Back clears
            // the command, sets the bar to Gone, opens no dialog and stays on the game screen.
            Assert.Equal(Player.ActiveCommand.FullCommandDescription, Device.Find<TextView>("executingCommandText").Text);
            Device.Back();
            Assert.Null(Player.ActiveCommand);
            Assert.Equal(ViewStates.Gone, Device.Find("executingCommandLayout").Visibility);
            Assert.Null(Device.Dialog);
            Assert.Equal("GameActivity", TopName);
        }
    }
}
