/*
 * Drives a Mage's spell screen through a simulated device and checks the resulting game state and
 * on-screen text. Each test starts a new game and opens the spell list from the status bar. It
 * then acts on ListView rows, either by tapping them or by choosing from their long-press menu.
 * TapNextSquare finishes whichever targeted command is active.
 */
using System;
using System.Linq;
using Android.Views;
using Android.Widget;
using Dungeon.Monsters.Spells;
using DungeonDroid;
using Xamarin;
using Xunit;

namespace Dungeon.Tests
{
    /// <summary>The Spells screen of a Mage: casting, Ready Spell and Fire, Move to top, too little power.</summary>
    public class SpellTests : AppTest
    {
        /// <summary>
        /// The property calls Find on every access, so it always returns the bar as it currently
        /// appears on screen.
        /// </summary>
        static ViewGroup Controls => Device.Find<ViewGroup>("statusBarControls");
        static string RowName(int n) => ((ShadowTextView)Device.Row("ListView", n).FindViewById(Resource.Id.Name)).Text;

        static void OpenSpells()
        {
            // Child 2 opens the spell list, while the second test uses child 3 to cast the readied
            // spell.
            Device.Tap(Controls.GetChildAt(2));
            Assert.Equal("SpellActivity", TopName);
        }

        /// <summary>Taps the first square next to the player that the active command may target.</summary>
        static void TapNextSquare()
        {
            // Direction.None is skipped because it would target the player's own square.
            // Neighbours are tried in enum order, and First throws, failing the test, if no
            // neighbour is a valid target.
            TapSquare(Enum.GetValues<Direction>().Where(d => d != Direction.None).Select(d => Player.Coord.GetCoordInDir(d))
                .First(c => Player.ActiveCommand.IsValidTarget(World.CurrentLevel.GetExistingSquare(c))));
        }

        [Fact]
        public void MageOpensSpellsAndCastsForceBoltAtASquare()
        {
            StartNewGame("Merlin", 1);
            OpenSpells();
            var bolt = (Spell)Player.Spells[0];
            var row = Device.Row("ListView", 0);
            Assert.Equal("Force Bolt", RowName(0));
            Assert.Equal("5 MP", ((ShadowTextView)row.FindViewById(Resource.Id.Cost)).Text);
            Assert.Equal("Attack", row.FindViewById<TextView>(Resource.Id.Type).Text);
            Assert.Equal(bolt.SuccessRate + "% Success", row.FindViewById<TextView>(Resource.Id.Success).Text);
            Assert.Equal(bolt.DetailedDescription, row.FindViewById<TextView>(Resource.Id.Desc).Text);

            Device.Tap(row);
            Assert.Equal("GameActivity", TopName);
            Assert.Equal("Cast Force Bolt", Device.Find<TextView>("executingCommandText").Text);
            // Picking a spell only arms the cast command; the turn advances only once a target
            // square is tapped.
            Assert.Equal(0, World.Turn);

            TapNextSquare();
            Assert.Equal(1, World.Turn);
            Assert.Null(Player.ActiveCommand);
            Assert.True(Player.Power.Current < Player.Power.Max);
        }

        [Fact]
        public void ReadySpellMakesFireCastItAndItsIconShow()
        {
            StartNewGame("Merlin", 1);
            // This snapshot is compared after Back to prove that readying a spell changes the
            // status bar.
            string bar = Device.Screen("statusBarControls");
            OpenSpells();
            var other = (Spell)Player.Spells[1];
            Device.LongTap(Device.Row("ListView", 1));
            Device.Choose("Ready Spell");
            Assert.Equal(other.Type, Player.FireSpell);

            Device.Back();
            Assert.NotEqual(bar, Device.Screen("statusBarControls"));
            Device.Tap(Controls.GetChildAt(3));
            Assert.Equal("Cast " + other.Name, Device.Find<TextView>("executingCommandText").Text);
        }

        [Fact]
        public void MoveToTopPutsTheSpellFirst()
        {
            StartNewGame("Merlin", 1);
            OpenSpells();
            var other = (Spell)Player.Spells[1];
            Device.LongTap(Device.Row("ListView", 1));
            Device.Choose("Move to top");

            // Assert.Same checks that this exact spell object now heads the list.
            Assert.Same(other, Player.Spells[0]);
            Assert.Equal(other.Name, RowName(0));
            Assert.Equal("Force Bolt", RowName(1));
        }

        [Fact]
        public void TooLittlePowerFailsWithTheMessageAndSpendsNothing()
        {
            StartNewGame("Merlin", 1);
            // Two power left, and no regeneration due for a while.
            Device.Run(() => { Player.Power.SerializeTurnsUntilPowerGain = 100; Player.Power.UseEnergy(Player.Power.Current - 2); });
            OpenSpells();
            Device.TapRow("ListView", 0);
            TapNextSquare();

            Assert.Equal("You don't have enough energy to cast that spell.", Device.Find<TextView>("messagelog_text").Text);
            // Power still being 2 shows that the failed cast charged nothing.
            Assert.Equal(2, Player.Power.Current);
        }
    }
}
