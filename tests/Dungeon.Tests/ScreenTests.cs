/*
 * Opens the screens reached from the status bar and the main menu (map, message log, achievements,
 * changelog, help and the hidden code box) and checks their rows against the model and view
 * models. GoDown reaches deep levels without exploring by putting stairs under the player and
 * queuing the stairs command. The code-box test runs a local HTTP listener on a free port, points
 * the app at it through an environment variable, and checks exactly which requests arrived.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Android.Views;
using Android.Widget;
using Dungeon.Features;
using Dungeon.ViewModels;
using Xamarin;
using Xunit;

namespace Dungeon.Tests
{
    public class ScreenTests : AppTest
    {
        /// <summary>
        /// Reads a row's text whether the view is a TextView or the app's ShadowTextView; any other
        /// view type fails the cast.
        /// </summary>
        static string Text(View row, string idName) => row.FindViewById(Device.IdOf(idName)) is TextView t ? t.Text : ((DungeonDroid.ShadowTextView)row.FindViewById(Device.IdOf(idName))).Text;

        /// <summary>
        /// Status-bar screens open from the overflow menu by their title.
        /// </summary>
        static void StatusBar(string title)
        {
            Device.Tap("btnoverflow");
            Device.Choose(title);
        }

        /// <summary>Takes the first way down from each level in turn (from D6 that is the Gnomish mines),
        /// by stairs put under the player.</summary>
        static void GoDown(int levels)
        {
            Device.Run(() => Player.Health.Init(1000)); // a new player would not live through monster turns ten levels down
            for (int i = 0; i < levels; i++)
                Device.Run(() =>
                {
                    // Each pass takes the first downstairs link the world map lists for the
                    // current level, puts stairs on that link under the player and queues the
                    // stairs command, giving one level per pass.
                    var link = World.WorldMap.GetLinkedLevels(World.CurrentLevelID).First(l => l.Type == LevelLink.ConnectionType.Downstairs);
                    Player.Square.Feature = new Stairs(Player.Square, link, World.CurrentLevel);
                    Player.AddMove(Player.StairsCommand, null);
                });
        }

        [Fact]
        public void MapListsVisitedLevelsIndentedByBranchWithTheirInterests()
        {
            StartNewGame();
            int fountains = 0;
            Device.Run(() =>
            {
                // A fountain seen, forgotten and seen again is one more point of interest.
                fountains = World.WorldMap.GetMapVM()[0].Interests.Count(t => t == ETile.Fountain);
                // The count on the first map entry is taken before the fountain is added. The
                // chosen room square has no feature and is still unexplored, so the fountain is
                // new to the map.
                var sq = World.CurrentLevel.RandomNonWallRoomSquareWithConditions(s => s.Feature == null && !s.IsExplored);
                sq.Feature = new Fountain(sq, World.CurrentLevel);
                sq.Explore(false);
                sq.Forget();
                sq.Explore(false);
            });
            GoDown(6);
            StatusBar("Map");

            Assert.Equal("Dungeon of Solsavex: 1", Text(Device.Row("listView", 0), "txtName"));
            // Row 6 is the first mines level after six main-dungeon rows. Its name has left
            // padding while row 5's has none, which is the branch indent.
            Assert.Equal("Gnomish mines: 1", Text(Device.Row("listView", 6), "txtName"));
            Assert.Equal(0, Device.Row("listView", 5).FindViewById(Device.IdOf("txtName")).PaddingLeft);
            Assert.True(Device.Row("listView", 6).FindViewById(Device.IdOf("txtName")).PaddingLeft > 0);
            Assert.Equal(fountains + 1, Device.Screen("interestList").Split("_Fountain").Length - 1); // row 0's, high contrast or not
        }

        [Fact]
        public void MessageLogListsTheGamesMessages()
        {
            StartNewGame();
            // Dropping an unwielded item writes a log line, which shows at row 0 and equals the
            // view model's first entry.
            Device.Run(() => Player.DropItem(Player.Items.FlatList.First(i => !i.IsWielded)));
            StatusBar("Message log");

            var row = (TextView)Device.Row("listMessages", 0);
            Assert.StartsWith("You drop ", row.Text);
            Assert.Equal(ViewModelLocator.GameLog[0], row.Text);
        }

        [Fact]
        public void AchievementEarnedInAGameIsToastedThenShownBright()
        {
            Achievements.DungeonExplorer.Completed = false; // achievements are static: another test may have earned it
            // The achievement's index in All is its row index, since the screen has one row per
            // achievement; a row not yet earned shows at 0.4 alpha.
            int n = Achievements.All.ToList().IndexOf(Achievements.DungeonExplorer);
            Device.Tap("lblAchievements");
            Assert.Equal(Achievements.All.Count(), ((ViewGroup)Device.Find("scoreboardview")).ChildCount);
            Assert.Equal("Dungeon Explorer", Text(Device.Row("scoreboardview", n), "achievementName"));
            Assert.Equal("Reach dungeon level 10.", Text(Device.Row("scoreboardview", n), "achievementDescription"));
            Assert.Equal(0.4f, Device.Row("scoreboardview", n).Alpha);
            Device.Back();

            StartNewGame();
            // Nine descents reach level 10 and toast the unlock; after saving and quitting, the
            // same row shows at full alpha.
            GoDown(9);
            Assert.Contains("Achievement unlocked: Dungeon Explorer\nReach dungeon level 10.", Device.Toasts);
            Device.Back();
            Device.Answer("Yes");
            Device.Tap("lblAchievements");
            Assert.Equal(1f, Device.Row("scoreboardview", n).Alpha);
        }

        [Fact]
        public void ChangelogListsEachVersionNewestFirst()
        {
            Device.Tap("lblChangelog");
            var list = (ViewGroup)Device.Find("list");
            // Each row's version text must parse as a Version. The first must equal the app's
            // version, the list must already be in descending order, and the changes text must
            // start with a bullet.
            var versions = Enumerable.Range(0, list.ChildCount).Select(i => Version.Parse(Text(list.GetChildAt(i), "versionText"))).ToList();

            Assert.Equal(Constants.Version, versions[0].ToString());
            Assert.Equal(versions.OrderByDescending(v => v), versions);
            Assert.StartsWith("• ", Text(list.GetChildAt(0), "changesText"));
        }

        [Fact]
        public void HelpFollowsALinkAndBackReturnsHome()
        {
            var home = ViewModelLocator.HelpViewModel[EHelpTopic.Home];
            Device.Tap("lblHelp");
            Assert.Equal(home.Text, Device.Find<TextView>("txtHelp").Text);

            // The second button follows home's link at index 1. Each Back then goes one page back,
            // and the second one leaves Help for the main menu.
            Device.Tap(((ViewGroup)Device.Find("buttongroup")).GetChildAt(1));
            var linked = ViewModelLocator.HelpViewModel[home.Links[1]];
            Assert.Equal(linked.Title, Device.Find<TextView>("label").Text);
            Assert.Equal(linked.Text, Device.Find<TextView>("txtHelp").Text);

            Device.Back();
            Assert.Equal(home.Text, Device.Find<TextView>("txtHelp").Text);
            Device.Back();
            Assert.Equal("MainActivity", TopName);
        }

        [Fact]
        public void SevenTapsShowTheCodeBoxWhichSendsOnlySixCharacterCodesAndUnlocksNothing()
        {
            // A stand-in of the web service that records each call and answers UseCode as the server stand-in does.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            // Starting a listener on port 0 and stopping it again gives a free loopback port for
            // the HTTP listener to use.
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var http = new HttpListener();
            http.Prefixes.Add($"http://127.0.0.1:{port}/");
            http.Start();
            var calls = new List<string>();
            var answered = new SemaphoreSlim(0);
            http.BeginGetContext(OnCall, null);
            void OnCall(IAsyncResult ar)
            {
                // Once the listener stops, a late callback returns without reading. Otherwise each
                // call records its path and body, answers, signals the semaphore and waits for the
                // next call.
                if (!http.IsListening) return;
                var c = http.EndGetContext(ar);
                lock (calls) calls.Add(c.Request.Url.AbsolutePath + " " + new StreamReader(c.Request.InputStream).ReadToEnd());
                c.Response.ContentType = "application/json";
                c.Response.OutputStream.Write(Encoding.UTF8.GetBytes("\"None\""));
                c.Response.Close();
                answered.Release();
                http.BeginGetContext(OnCall, null);
            }
            Environment.SetEnvironmentVariable("DUNGEON_SERVICE_URI", $"http://127.0.0.1:{port}/DungeonAPI.svc");
            try
            {
                // Six taps leave the code box hidden, and the seventh shows it.
                for (int i = 0; i < 6; i++) Device.Tap("lblVersion");
                Assert.Equal(ViewStates.Gone, Device.Find("txtPassword").Visibility);
                Device.Tap("lblVersion");
                Assert.Equal(ViewStates.Visible, Device.Find("txtPassword").Visibility);

                // Only the six-character text sends a call; five and seven characters send
                // nothing, as the single recorded call below shows.
                Device.Type("txtPassword", "abcde");
                Device.Type("txtPassword", "abcdefg");
                Device.Type("txtPassword", "abcdef");
                // Waits up to ten seconds for the answer, then gives the app time and runs it
                // until idle, so that its handling of the reply is done before the checks.
                Assert.True(answered.Wait(10000));
                Thread.Sleep(300);
                Device.RunUntilIdle();

                // The only call recorded is UseCode with the six characters, and the reply leaves
                // both Premium and diagnostic mode off.
                lock (calls) Assert.Equal(new[] { "/DungeonAPI.svc/UseCode {\"code\":\"abcdef\"}" }, calls);
                Assert.False(GlobalSettings.Premium);
                Assert.False(GlobalSettings.DiagnosticMode);
            }
            finally { Environment.SetEnvironmentVariable("DUNGEON_SERVICE_URI", null); }
        }
    }
}
