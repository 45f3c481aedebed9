/*
 * Drives Save and Quit through the overflow menu and through Back, then relaunches with
 * Device.Stop and Launch and resumes. It checks that turn, position, health and items survive the
 * round trip. It checks that answering No keeps the same world, and that Resume with the world
 * files deleted leaves the menu usable. It also checks that a world file edited outside the game
 * loads flagged as tampered.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using DungeonDroid;
using Xamarin;
using Xunit;

namespace Dungeon.Tests
{
    /// <summary>Save and Quit, Resume from the saved files, and the save's CRC check.</summary>
    public class SaveTests : AppTest
    {
        // The session's tamper flag outlives a launch in this process, as it would not on a phone.
        public override void Dispose()
        {
            // The field is private and static, so reflection is the only way to clear it between
            // tests.
            typeof(World).GetField("_IsTamperedThisSession", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            base.Dispose();
        }

        /// <summary>
        /// On the game screen Back only asks for confirmation; each caller gives the answer.
        /// </summary>
        static void SaveAndQuitByBack()
        {
            Device.Back();
            Assert.Contains("Are you sure you wish to save and quit?", Device.Screen());
        }

        [Fact]
        public void SaveAndQuitThenResumeAfterARelaunchRestoresTheGame()
        {
            StartNewGame();
            // Moving one square first means the restored position cannot simply match a fresh
            // start square.
            var to = PlayTests.FreeNeighbour().Coord;
            TapSquare(to);
            Assert.Equal(to, Player.Coord);
            // Snapshot taken before saving. Items are joined as full names, so both names and
            // order must match after the resume.
            var (old, turn, hp, items) = (World, World.Turn, Player.Health.Current, string.Join(",", Player.Items.FlatList.Select(i => i.FullItemName)));

            Device.Tap("btnoverflow");
            Device.Choose("Save and Quit");
            Assert.Contains("Are you sure you wish to save and quit?", Device.Screen());
            Device.Answer("Yes");
            Assert.Equal("MainActivity", TopName);
            // Full alpha means Resume is enabled now that a save exists.
            Assert.Equal(1f, Device.Find("lblResume").Alpha);

            // Stopping and relaunching drops the in-memory world, so NotSame below shows the game
            // came from the files.
            Device.Stop();
            Launch();
            Device.Tap("lblResume");
            Assert.Equal("GameActivity", TopName);
            Assert.NotSame(old, World);
            // Checks depth 1, turn, coordinate, HP and item names together as one tuple.
            Assert.Equal((1, turn, to, hp, items), (World.CurrentLevelID.Depth, World.Turn, Player.Coord, Player.Health.Current, string.Join(",", Player.Items.FlatList.Select(i => i.FullItemName))));
            Assert.False(World.IsTampered);

            // With neither world file left, Resume stays on the menu and the menu stays usable.
            Device.Back();
            Device.Answer("Yes");
            // Deletes every World*.dat in the save folder, whatever version suffix each one has.
            foreach (var file in Directory.GetFiles(Path.Combine(Device.DataDir, "files", "Save_1_82"), "World*.dat")) File.Delete(file);
            Device.Tap("lblResume");
            Assert.Equal("MainActivity", TopName);
            // After the failed load the progress overlay must be hidden again.
            Assert.Equal(Android.Views.ViewStates.Gone, Device.Find("relProgress").Visibility);
        }

        [Fact]
        public void NoKeepsTheGameGoing()
        {
            StartNewGame();
            var world = App.CurrentWorld;
            SaveAndQuitByBack();
            Device.Answer("No");

            Assert.Equal("GameActivity", TopName);
            // The same instance shows that No neither cleared nor replaced CurrentWorld.
            Assert.Same(world, App.CurrentWorld);
        }

        [Fact]
        public void ASaveChangedOutsideTheGameLoadsFlaggedAsTampered()
        {
            StartNewGame();
            SaveAndQuitByBack();
            Device.Answer("Yes");

            // The name includes CRCCache.WorldSaveVersion, so the path follows the current save
            // format.
            var file = Path.Combine(Device.DataDir, "files", "Save_1_82", "World" + CRCCache.WorldSaveVersion + ".dat");
            string xml;
            using (var read = new StreamReader(new GZipStream(File.OpenRead(file), CompressionMode.Decompress))) xml = read.ReadToEnd();
            // Rewrites the gzipped XML with only the turn changed from 0 to 500, so the file no
            // longer matches the CRC recorded when it was saved.
            using (var write = new StreamWriter(new GZipStream(File.Create(file), CompressionMode.Compress))) write.Write(xml.Replace("<Turn>0</Turn>", "<Turn>500</Turn>"));

            Device.Tap("lblResume");
            Assert.Equal("GameActivity", TopName);
            Assert.Equal(500, World.Turn);
            // The edited turn still loads; the mismatch only raises IsTampered.
            Assert.True(World.IsTampered);
        }
    }
}
