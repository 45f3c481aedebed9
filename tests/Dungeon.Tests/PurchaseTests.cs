/*
 * Checks the upgrade purchase and the trial limits. The billing result is set for each test
 * through BillingService before the tap, and Dispose turns Premium off before the base teardown
 * runs. The trial tests push the player to depth or experience directly on the model, then read
 * the limit dialog from the screen text.
 */
using System.Linq;
using Android.Vending.Billing;
using Android.Views;
using Dungeon.Features;
using Xamarin;
using Xunit;

namespace Dungeon.Tests
{
    public class PurchaseTests : AppTest
    {
        // The cached Premium setting outlives a launch in this process, as it would not on a phone.
        public override void Dispose()
        {
            // Set inside Device.Run and ahead of base.Dispose, which saves, quits and then stops
            // the device.
            Device.Run(() => GlobalSettings.Premium = false);
            base.Dispose();
        }

        /// <summary>
        /// The first downstairs on the current level that leads on within the main dungeon, so
        /// branch stairs are skipped; First throws if there is none.
        /// </summary>
        static Stairs DownStairs => World.CurrentLevel.Squares.Select(sq => sq.Feature).OfType<Stairs>()
            .First(s => s.LevelLink.Type == LevelLink.ConnectionType.Downstairs && s.LevelLink.ToLevel.Branch == WorldMap.DungeonBranch.MainDungeon);

        [Fact]
        public void UpgradeToHdTriesThePurchaseWhichStaysUnpaid()
        {
            Assert.Equal(ViewStates.Visible, Device.Find("lblUpgradeToHD").Visibility);
            Device.Tap("lblUpgradeToHD");

            // With no paid purchase recorded, the tap leaves Premium off and the upgrade label
            // still visible.
            Assert.False(GlobalSettings.Premium);
            Assert.Equal(ViewStates.Visible, Device.Find("lblUpgradeToHD").Visibility);
        }

        [Fact]
        public void PaidPurchaseSetsPremiumAndUnlocksThePremiumClasses()
        {
            // The product is marked paid before the tap, so the purchase goes through, the label
            // hides, and class child 3 can then be chosen.
            BillingService.MarkPaidForTest("dungeon_premium");
            Device.Tap("lblUpgradeToHD");
            Assert.True(GlobalSettings.Premium);
            Assert.Equal(ViewStates.Gone, Device.Find("lblUpgradeToHD").Visibility);

            StartNewGame("Bob", 3);
            Assert.Equal("Priest", Player.Info.Name);
        }

        [Fact]
        public void TrialStopsAtDungeonLevelTen()
        {
            StartNewGame();
            Device.Run(async () =>
            {
                // Goes down one main-dungeon level per pass until depth 10, then stands the player
                // on that level's downstairs.
                while (World.CurrentLevelID.Depth < 10)
                    await World.SetCurrentLevelAsync(DownStairs.LevelLink.ToLevel);
                Player.TeleportToSquare(DownStairs.Square);
            });
            // The first command button takes the stairs; the trial dialog appears, and after Yes
            // the depth is still 10.
            Device.Tap(((ViewGroup)Device.Find("commandLayout")).GetChildAt(0));
            Assert.Contains("max dungeon level for the trial", Device.Screen());
            Device.Answer("Yes");
            Assert.Equal(10, World.CurrentLevelID.Depth);
        }

        [Fact]
        public void TrialStopsAtExperienceLevelFive()
        {
            StartNewGame();
            // Two experience awards read from the chart are given one after another; the trial
            // dialog appears, and after Yes the level stays at 5.
            Device.Run(() => Player.AddExperience(Constants.ExperienceChart[4] + 1));
            Device.Run(() => Player.AddExperience(Constants.ExperienceChart[5]));
            Assert.Contains("max player level for the trial", Device.Screen());
            Device.Answer("Yes");
            Assert.Equal(5, Player.ExperienceLevel);
        }
    }
}
