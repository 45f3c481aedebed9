/*
 * Drives the main menu and the new-game settings screen with taps and typed text. After each
 * choice it reads the world and the global settings to see what was left behind: whether a game
 * was made and saved, whether a premium class was refused, and whether a confirmation kept an
 * existing save.
 */
using Android.Views;
using Android.Widget;
using Xamarin;
using Xunit;

namespace Dungeon.Tests
{
    public class NewGameTests : AppTest
    {
        [Fact]
        public void TheAppStartsToItsMainMenu()
        {
            Assert.Equal("MainActivity", TopName);
            var screen = Device.Screen();
            // On an empty data folder Resume shows dimmed at 0.3 alpha. Each label is matched with
            // its surrounding quotes in the screen text, so a label that only appears inside a
            // longer string does not count.
            Assert.Equal(0.3f, Device.Find("lblResume").Alpha);
            foreach (var label in new[] { "Resume", "New Game", "Help", "Changelog", "Achievements", "Scoreboard", "Upgrade to HD", Constants.Version })
                Assert.Contains("\"" + label + "\"", screen);
        }

        [Fact]
        public void NewGameOpensTheGameScreenOnLevelOne()
        {
            StartNewGame();
            Assert.Equal(1, World.CurrentLevelID.Depth);
            Assert.Same(World.CurrentLevel, Player.Level);
            Assert.True(World.HasSaveGame);
        }

        [Fact]
        public void NewGameIsDisabledWhileTheNameIsEmpty()
        {
            Device.Tap("lblNewGame");
            var button = Device.Find<Button>("btnNewGame");
            // With no name typed the button is disabled, so tapping it leaves the settings screen
            // showing; the button then follows the name's emptiness both ways.
            Device.Tap(button);
            Assert.Equal("SettingsActivity", TopName);

            Device.Type("txtName", "Bob");
            Assert.True(button.Enabled);
            Device.Type("txtName", "");
            Assert.False(button.Enabled);
        }

        [Fact]
        public void PremiumClassIsRefusedWhileUnpaid()
        {
            Device.Tap("lblNewGame");
            Device.Type("txtName", "Bob");
            // Child 2 of the class list, chosen without paying, brings up a refusal dialog; after
            // OK no game has been saved and Premium stays off.
            Device.Tap(((ViewGroup)Device.Find("PlayerClasses")).GetChildAt(2));
            Device.Tap("btnNewGame");
            Assert.Contains("You must purchase the game to play as the selected player class.", Device.Screen());
            Device.Answer("OK");

            Assert.Equal("SettingsActivity", TopName);
            Assert.False(GlobalSettings.Premium);
            Assert.False(World.HasSaveGame);
        }

        [Fact]
        public void NoOnTheConfirmationKeepsTheSave()
        {
            StartNewGame();
            // Back from the game asks to save and quit. After Yes a save exists, so New Game warns
            // first, and No returns to the main menu with the save kept.
            Device.Back();
            Device.Answer("Yes");
            Device.Tap("lblNewGame");
            Assert.Contains("You are currently in the middle of a game.", Device.Screen());
            Device.Answer("No");

            Assert.Equal("MainActivity", TopName);
            Assert.True(World.HasSaveGame);
        }
    }
}
