using System;
using System.IO;
using System.Linq;
using Android.Views;
using Android.Vending.Billing;
using Xamarin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dungeon.Tests
{
    /// <summary>Each test starts the app afresh on the device stand-in with an empty data folder,
    /// as the launcher does, and drives it as a user would.</summary>
    public abstract class AppTest : IDisposable
    {
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "dungeon-test-" + Guid.NewGuid().ToString("N"));

        protected AppTest()
        {
            Environment.SetEnvironmentVariable("DUNGEON_DEVICE_DIR", DataDir);
            BillingService.ClearForTest();
            Launch();
        }

        /// <summary>Starts the app again on the same data folder, as a new run of the launcher.</summary>
        protected static void Launch()
        {
            lock (Device.Crashes) Device.Crashes.Clear();
            Device.Launch(typeof(DungeonDroid.App).Assembly);
        }

        public virtual void Dispose()
        {
            // The app's current world outlives a launch in this process, as it would not on a phone.
            Device.Run(DungeonDroid.App.SaveAndQuitGame);
            Device.Stop();
            Exception[] crashes;
            lock (Device.Crashes) crashes = Device.Crashes.ToArray();
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
            Assert.Empty(crashes);
        }

        protected static string TopName => Device.Top?.GetType().Name;

        /// <summary>Main menu, New Game, a name, the class at that index, New Game: the game screen.</summary>
        protected static void StartNewGame(string name = "Tester", int playerClass = 0)
        {
            Device.Tap("lblNewGame");
            Assert.Equal("SettingsActivity", TopName);
            Device.Type("txtName", name);
            Device.Tap(((ViewGroup)Device.Find("PlayerClasses")).GetChildAt(playerClass));
            Device.Tap("btnNewGame");
            Assert.Equal("GameActivity", TopName);
        }

        /// <summary>A tap on the square's centre, where the level grid shows it.</summary>
        protected static void TapSquare(Coord c)
        {
            var grid = Device.Find<DungeonDroid.LevelGrid>("levelGrid");
            var inner = grid.GetChildAt(0);
            int tile = DungeonDroid.LevelGrid.TileSizeDP;
            Device.Tap(grid, (c.X * tile + tile / 2 - inner.ScrollX) * inner.ScaleX, (c.Y * tile + tile / 2 - inner.ScrollY) * inner.ScaleY);
        }

        protected static World World => World.CurrentWorld;
        protected static Player Player => World.Player;
    }
}
