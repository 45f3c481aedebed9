using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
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
        // App.CurrentWorld outlives a launch in this process, as it would not on a phone.
        public override void Dispose()
        {
            Device.Run(DungeonDroid.App.SaveAndQuitGame);
            base.Dispose();
        }

        static string Text(View row, string idName) => row.FindViewById<TextView>(Device.IdOf(idName)).Text;

        static void StatusBar(string title)
        {
            Device.Tap("btnoverflow");
            Device.Choose(title);
        }

        [Fact]
        public void MapListsVisitedLevelsIndentedByBranchWithTheirInterests()
        {
            StartNewGame();
            int fountains = 0;
            Device.Run(async () =>
            {
                // A fountain seen, forgotten and seen again is one more point of interest.
                fountains = World.WorldMap.GetMapVM()[0].Interests.Count(t => t == ETile.Fountain);
                var level = World.CurrentLevel;
                var sq = level.RandomNonWallRoomSquareWithConditions(s => s.Feature == null && !s.IsExplored);
                sq.Feature = new Fountain(sq, level);
                sq.Explore(false);
                sq.Forget();
                sq.Explore(false);
                await World.SetCurrentLevelAsync(World.WorldMap.GetAllLevels().First(l => l.Branch == WorldMap.DungeonBranch.GnomishMines));
            });
            StatusBar("Map");

            var d1 = Device.Row("listView", 0);
            var mines = Device.Row("listView", 1);
            Assert.Equal("Dungeon of Solsavex: 1", Text(d1, "txtName"));
            Assert.Equal("Gnomish mines: 1", Text(mines, "txtName"));
            Assert.Equal(0, d1.FindViewById(Device.IdOf("txtName")).PaddingLeft);
            Assert.True(mines.FindViewById(Device.IdOf("txtName")).PaddingLeft > 0);
            Assert.Equal(fountains + 1, Device.Screen("interestList").Split("image=dungeon_Fountain").Length - 1); // row 0's
        }

        [Fact]
        public void MessageLogListsTheGamesMessages()
        {
            StartNewGame();
            Device.Run(() => Player.DropItem(Player.Items.FlatList.First(i => !i.IsWielded)));
            StatusBar("Message log");

            Assert.Equal("MessageLogActivity", TopName);
            Assert.StartsWith("You drop ", ((TextView)Device.Row("listMessages", 0)).Text);
            Assert.Equal(ViewModelLocator.GameLog[0], ((TextView)Device.Row("listMessages", 0)).Text);
        }
    }
}
