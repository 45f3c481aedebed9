/*
 * UI tests that drive the app through Device. A jackal is spawned beside the player and killed,
 * then the player dies at 1 HP. The tests step back through the game-over overlay to Game Results
 * and the main menu, checking what each screen shows. A separate test checks the final-score sums
 * for quitting, dying and escaping. Beside and KillAJackalThenDie are internal so other test
 * classes can reach game over the same way.
 */
using System.Linq;
using Android.Views;
using Android.Widget;
using Dungeon.Items;
using DungeonDroid;
using Xamarin;
using Xunit;

namespace Dungeon.Tests
{
    /// <summary>Game over: the overlay, Game Results, the save gone; the final score's sums.</summary>
    public class GameOverTests : AppTest
    {
        /// <summary>
        /// Spawns one monster on the game thread. It then returns the first monster with that info
        /// on any square around the player; First throws if none landed adjacent.
        /// </summary>
        internal static Monster Beside(MonsterInfo info)
        {
            Device.Run(() => Affects.CreateMonster.CreateMonsters(1, Player.Square, info));
            return Util.AllDirections.Select(d => World.CurrentLevel.GetExistingSquare(Player.Coord.GetCoordInDir(d))?.Monster).First(m => m?.Info == info);
        }

        /// <summary>On the game screen: the player beats a jackal to death, then, at 1 HP, rests beside
        /// another until it strikes. Ends on the game-over overlay.</summary>
        internal static void KillAJackalThenDie()
        {
            var jackal = Beside(Constants.Monsters.Jackal);
            // Each tap on the jackal's square attacks it. The 60-tap cap makes a long miss streak
            // fail the assertion instead of hanging.
            for (int i = 0; i < 60 && jackal.IsAlive; i++) TapSquare(jackal.Coord);
            Assert.False(jackal.IsAlive);
            Beside(Constants.Monsters.Jackal);
            // Leaves exactly 1 HP, so any hit from the second jackal ends the game.
            Device.Run(() => Player.Health.TakeDamage(Player.Health.Current - 1, null, null));
            // Tapping the player's own square lets turns pass until the jackal strikes, capped at
            // 100 taps.
            for (int i = 0; i < 100 && !World.GameOver; i++) TapSquare(Player.Coord);
            Assert.True(World.GameOver);
            Assert.Equal(ViewStates.Visible, Device.Find("gameOverView").Visibility);
        }

        [Fact]
        public void ADeadPlayersGameEndsOnGameResults()
        {
            StartNewGame("Hero");
            var player = Player;
            KillAJackalThenDie();
            // Death removes the save game, so Resume is dimmed on the menu at the end.
            Assert.False(World.HasSaveGame);

            // The first Back hides the overlay and the second opens KillLogActivity.
            Device.Back();
            Assert.Equal(ViewStates.Gone, Device.Find("gameOverView").Visibility);
            Device.Back();
            Assert.Equal("KillLogActivity", TopName);
            Assert.Equal("Hero", Device.Find<ShadowTextView>("lblTitle").Text);
            Assert.Equal(player.Score.Points.ToString(), Device.Find<ShadowTextView>("lblPoints").Text);
            Assert.StartsWith(" died in the dungeon on level 1. Killed by", Device.Find<TextView>("lblDeathInfo").Text);
            Assert.Equal("Monsters Killed (1)", Device.Find<ShadowTextView>("lblKills").Text);
            var row = Device.Find<ViewGroup>("layMonsters").GetChildAt(0);
            Assert.Equal("Jackal", row.FindViewById<TextView>(Device.IdOf("lblTitle")).Text);
            Assert.Equal("1 x", row.FindViewById<TextView>(Device.IdOf("lblNum")).Text);
            Assert.Contains("imgTile ImageView image=monster_Jackal", Device.Screen("layMonsters"));

            Device.Back();
            Assert.Equal("MainActivity", TopName);
            // Alpha below 1 marks Resume as dimmed because no save remains.
            Assert.True(Device.Find("lblResume").Alpha < 1f);
            Assert.Contains(player.Score, ScoreBoard.Instance);
        }

        [Fact]
        public void FinalScoreCountsGoldDepthAndEscape()
        {
            StartNewGame("unittest");
            Device.Run(() =>
            {
                // Gold is picked up, then the single stack is forced to 450 so the expected sums
                // do not depend on the start square.
                Player.PickupNoRemoveFromSquare(Item.CreateItem(Constants.Items.Gold, World.CurrentLevel, Item.ItemGenerationType.UncursedZeroEnchant));
                Player.Items.FlatList.OfType<Gold>().Single().Count = 450; // with any gold looted on the start square
            });
            // Each call resets Points and sets the level, reason and alive flag first, so the
            // three results do not add together. Points is read back after
            // CalculateAndAddFinalScore.
            int Final(GameEndReason reason, int maxLevel, bool alive)
            {
                var score = Player.Score;
                score.Points = 0;
                score.MaxLevel = maxLevel;
                score.Reason = reason;
                Player.SerializeIsAlive = alive;
                Device.Run(() => ScoreBoard.CalculateAndAddFinalScore(Player, false));
                return score.Points;
            }
            // Quitting at level 3 expects 450 gold plus 50 for each of the 2 levels past the
            // first.
            Assert.Equal(450 + 50 * 2, Final(GameEndReason.Quit, 3, true));
            // Dying at level 22 expects the gold to count as 405, which is 90% of 450. It adds 50
            // for each of the 21 levels past the first and 1000 for each of the 2 levels past 20.
            Assert.Equal(405 + 50 * 21 + 1000 * 2, Final(GameEndReason.Died, 22, false));
            // Escaping alive keeps the full 450 gold and doubles the whole sum.
            Assert.Equal((450 + 50 * 21 + 1000 * 2) * 2, Final(GameEndReason.Escape, 22, true));
        }
    }
}
