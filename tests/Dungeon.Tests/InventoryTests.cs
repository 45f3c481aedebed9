/*
 * Drives the inventory screens with taps on real views and checks the game model after each step.
 * Items are opened from the inventory into Item Info, whose command buttons are pressed by their
 * visible text. Each test starts a new game through the base class and compares the world's turn
 * counter before and after an action, to tell whether that action spent a move. Rows are found by
 * the item each row's controller holds, not by their position in the list.
 */
using System;
using System.Linq;
using Android.Views;
using Android.Widget;
using Dungeon.Items.Comestibles;
using DungeonDroid;
using Xamarin;
using Xunit;

namespace Dungeon.Tests
{
    /// <summary>The inventory, Item Info and its commands, multi-select drop and choose mode.</summary>
    public class InventoryTests : AppTest
    {
        /// <summary>
        /// The first comestible in the player's flattened pack; the throw test later shows it as a
        /// Food Ration, and First throws if the new character carries none.
        /// </summary>
        static Item Ration => Player.Items.FlatList.OfType<Comestible>().First();
        /// <summary>
        /// The inventory opens from the first child of the status bar controls, which has no id of
        /// its own.
        /// </summary>
        static void OpenInventory() => Device.Tap(((ViewGroup)Device.Find("statusBarControls")).GetChildAt(0));
        /// <summary>
        /// Searches only the rows the list view currently has as children, matching on the
        /// controller kept in each row's Tag; an item without such a row makes First throw.
        /// </summary>
        static View RowOf(Item item) => Enumerable.Range(0, Device.Find<ListView>("listView").ChildCount).Select(i => Device.Row("listView", i))
            .First(r => ((InventoryItemController)r.Tag).Item == item);
        /// <summary>
        /// Opening an item takes two taps, inventory then row, and must land on Item Info before
        /// any command is pressed.
        /// </summary>
        static void OpenItem(Item item) { OpenInventory(); Device.Tap(RowOf(item)); Assert.Equal("ItemInfoActivity", TopName); }
        static void Press(string command)
        {
            // Picks the button whose label equals the text exactly, so callers pass the shown
            // label such as "Drop" or "Wear"; no match throws.
            var buttons = Device.Find<ViewGroup>("layControls");
            Device.Tap(Enumerable.Range(0, buttons.ChildCount).Select(buttons.GetChildAt).First(b => ((Button)b).Text == command));
        }

        [Fact]
        public void DropFromItemInfoPutsTheItemOnTheFloor()
        {
            StartNewGame();
            var ration = Ration;
            OpenItem(ration);
            // Drop closes Item Info back to the game screen and moves the ration from the pack
            // onto the player's square.
            Press("Drop");
            Assert.Equal("GameActivity", TopName);
            Assert.Contains(ration, Player.Square.Items);
            Assert.DoesNotContain(ration, Player.Items.FlatList);
        }

        [Fact]
        public void ThrowWaitsForASquareThenFliesTowardIt()
        {
            StartNewGame();
            var ration = Ration;
            int turn = World.Turn;
            OpenItem(ration);
            // Throw only arms a targeted command: the bar shows its text, while the turn and the
            // pack stay unchanged until a square is tapped.
            Press("Throw");
            Assert.Equal("GameActivity", TopName);
            Assert.Equal("Throw Food Ration", Device.Find<TextView>("executingCommandText").Text);
            Assert.Equal(turn, World.Turn);
            Assert.Contains(ration, Player.Items.FlatList);

            // The game screen centres the player, so squares two away are on it.
            var (to, dir) = Enum.GetValues<Direction>().Where(d => d != Direction.None)
                .SelectMany(d => new[] { (to: Player.Coord.GetCoordInDir(d).GetCoordInDir(d), d), (to: Player.Coord.GetCoordInDir(d), d) })
                .First(p => Player.ActiveCommand.IsValidTarget(World.CurrentLevel.GetExistingSquare(p.to.X, p.to.Y)));
            // The search above tries two squares away before one in each direction and takes the
            // first square the active command accepts as a target. The tap finishes the throw: the
            // ration leaves the pack, lands in line with the player in that same direction, and
            // the waiting bar hides.
            TapSquare(to);
            Assert.DoesNotContain(ration, Player.Items.FlatList);
            Assert.True(Util.IsDirectionFromPos(Player.Coord, ration.Coord, out var flown));
            Assert.Equal(dir, flown);
            Assert.NotEqual(ViewStates.Visible, Device.Find("executingCommandLayout").Visibility);
        }

        [Fact]
        public void SelectAllThenUntickOneDropsTheRestInOneMove()
        {
            StartNewGame();
            var armor = Player.Items.FlatList.First(i => i is Dungeon.Items.Armor.Armor);
            var others = Player.Items.FlatList.Where(i => i != armor).ToList();
            int turn = World.Turn;
            OpenInventory();
            Device.ShowMenu();
            Device.Choose("Select All");
            // Select All ticks every row, but only the first three rows are checked here, so a
            // starting pack with fewer rows would fail.
            Assert.All(Enumerable.Range(0, 3), i => Assert.True(Device.Row("listView", i).FindViewById<CheckBox>(Resource.Id.CheckBox).Checked));
            Device.Tap(RowOf(armor).FindViewById<CheckBox>(Resource.Id.CheckBox));
            Device.ShowMenu();
            // Drop from the menu takes every ticked item at once and moves the turn counter by
            // exactly one, leaving only the unticked armour in the pack.
            Device.Choose("Drop");
            Assert.Equal("GameActivity", TopName);
            Assert.Equal(new[] { armor }, Player.Items.FlatList);
            Assert.All(others, i => Assert.Contains(i, Player.Square.Items));
            Assert.Equal(turn + 1, World.Turn);
        }

        [Fact]
        public void ArmourThatRustedInThePackIsWornAtItsRustedClass()
        {
            StartNewGame();
            Item helm = null;
            // The helm is made uncursed at zero enchantment and rusted before it is ever worn, so
            // any change in its armour class comes only from the erosion the item carries.
            Device.Run(() => (helm = Player.Items.AddItem(Item.CreateItem(Constants.Items.Armor.Helm.DwarvishIronHelm, Player.Level, Item.ItemGenerationType.UncursedZeroEnchant))).Erode(ErosionType.Rust));
            int armorClass = Player.ArmorClass;
            OpenItem(helm);
            Press("Wear");
            Assert.Same(helm, Player.Equipment.First(e => e.Slot == EquipmentSlot.Helm));
            Assert.Equal(armorClass + 1, Player.ArmorClass); // 2 for the helm, 1 less for the rust
        }

        [Fact]
        public void BackWhenAskedWhatToDipCancelsWithoutATurn()
        {
            StartNewGame();
            Item potion = null;
            Device.Run(() => potion = Player.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Water, Player.Level, Item.ItemGenerationType.UncursedZeroEnchant)));
            int turn = World.Turn;
            OpenItem(potion);
            // Dip asks for its second item on the inventory screen, and Back there returns to the
            // game with no turn spent and the potion kept.
            Press("Dip");
            Assert.Equal("InventoryActivity", TopName);
            Device.Back();
            Assert.Equal("GameActivity", TopName);
            Assert.Equal(turn, World.Turn);
            Assert.Contains(potion, Player.Items.FlatList);
            // A later drop still costs exactly one turn, so the cancelled dip left nothing pending
            // that would take the next move.
            OpenItem(Ration);
            Press("Drop");
            Assert.Equal(turn + 1, World.Turn);
        }
    }
}
