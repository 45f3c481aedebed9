using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using Xamarin;
using Xunit;

namespace Dungeon.Tests
{
    /// <summary>Scores kept locally and on the web service stand-in (stubs/DungeonServer).</summary>
    public class ScoreTests : AppTest
    {
        Process server;

        /// <summary>
        /// Binding port 0 lets the OS choose an unused port. The port number is read back and the
        /// socket is released.
        /// </summary>
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static void PointAppAt(int port) => Environment.SetEnvironmentVariable("DUNGEON_SERVICE_URI", "http://127.0.0.1:" + port + "/DungeonAPI.svc");

        /// <summary>Runs the stand-in, built beside the tests, on a free loopback port, and points the app at it.</summary>
        void StartServer()
        {
            int port = FreePort();
            // The server dll is expected in the test output directory, and --urls binds it to the
            // chosen port.
            server = Process.Start("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "DungeonServer.dll") + "\" --urls http://127.0.0.1:" + port);
            // Attempts a TCP connection repeatedly, for up to 20 seconds, until the server accepts
            // one.
            Assert.True(SpinWait.SpinUntil(() => { try { new TcpClient("127.0.0.1", port).Dispose(); return true; } catch (SocketException) { return false; } }, 20000));
            PointAppAt(port);
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("DUNGEON_SERVICE_URI", null);
            // Only a test that called StartServer has a process to kill. WaitForExit holds Dispose
            // until that process has ended.
            if (server != null) { server.Kill(); server.WaitForExit(); }
            base.Dispose();
        }

        /// <summary>
        /// Runs the device's queued work on every poll so asynchronous UI updates get applied;
        /// gives up after 10 seconds.
        /// </summary>
        static bool Until(Func<bool> done) => SpinWait.SpinUntil(() => { Device.RunUntilIdle(); return done(); }, 10000);

        /// <summary>
        /// Reads each visible list child as a name, points and description tuple, the same shape as
        /// row below.
        /// </summary>
        static List<(string Name, string Points, string Desc)> Rows()
        {
            var list = Device.Find<ListView>("scoreboardview");
            return Enumerable.Range(0, list.ChildCount).Select(i => Device.Row("scoreboardview", i)).Select(r => (
                r.FindViewById<TextView>(Device.IdOf("txtName")).Text, r.FindViewById<TextView>(Device.IdOf("points_textview")).Text,
                r.FindViewById<TextView>(Device.IdOf("scoreboarddesc")).Text)).ToList();
        }

        [Fact]
        public void AFinishedGamesScoreShowsLocallyAndOnline()
        {
            StartServer();
            StartNewGame("Scorer");
            GameOverTests.KillAJackalThenDie();
            var score = ScoreBoard.Instance.LastScore;
            // Built as the tuple Rows returns, so Contains compares it field by field.
            var row = (score.Name, score.Points.ToString(), score.DeathString);
            // The three Backs leave the overlay, leave Game Results and return to the main menu.
            Device.Back();
            Device.Back();
            Device.Back();

            Device.Tap("lblScoreboard");
            Assert.Contains(row, Rows());
            // The upload runs unawaited from game over: wait till the stand-in holds it.
            Assert.True(SpinWait.SpinUntil(() => Task.Run(() => RestService.GetScoresAsync(RestService.ScoresType.All)).Result.Any(s => s.Name == "Scorer"), 10000));
            Device.ShowMenu();
            Device.Choose("Top");
            Assert.True(Until(() => Rows().Contains(row)));
            Assert.Equal(ViewStates.Gone, Device.Find("progress").Visibility);

            // An online list that finishes loading only after Local is chosen again leaves the local rows shown.
            var hold = new TcpListener(IPAddress.Loopback, 0);
            hold.Start();
            // The listener accepts connections but sends nothing back, so the Recent request stays
            // pending while Local is chosen.
            PointAppAt(((IPEndPoint)hold.LocalEndpoint).Port);
            Device.ShowMenu();
            Device.Choose("Recent");
            Device.ShowMenu();
            Device.Choose("Local");
            // Stopping the listener ends the held request after Local is already on screen.
            hold.Stop();
            Assert.True(Until(() => Device.Find("progress").Visibility == ViewStates.Gone));
            // The row count matches the local scoreboard, showing the late online result did not
            // replace the local rows.
            Assert.Equal(ScoreBoard.Instance.Count, Rows().Count);
            Assert.Contains(row, Rows());
        }

        [Fact]
        public void WithTheServerDownAnOnlineListEndsInErrorAndTheScreenStaysUsable()
        {
            // Nothing listens on a port that has just been freed, so every request fails.
            PointAppAt(FreePort());
            Device.Tap("lblScoreboard");
            Device.ShowMenu();
            Device.Choose("Top");
            Assert.True(Until(() => Device.Find("progress").Visibility == ViewStates.Gone));
            // The failed load leaves the list empty.
            Assert.Empty(Rows());

            Device.ShowMenu();
            Device.Choose("Local");
            // Choosing Local after the error still lists every stored score.
            Assert.Equal(ScoreBoard.Instance.Count, Rows().Count);
            Device.Back();
            Assert.Equal("MainActivity", TopName);
        }
    }
}
