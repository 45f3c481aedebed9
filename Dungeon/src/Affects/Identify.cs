/*
 * Identifies items for the player. Each entry point picks a count, where 0 means every inventory
 * item. IdentifyForMonster either identifies the whole inventory or hands the count to
 * IdentifyItem, which asks for one item per recursive call until the count reaches zero or the
 * player confirms that they want to stop.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Dungeon.Platform;

namespace Dungeon.Affects
{
    public static class Identify
    {
        public static async Task IdenfityForMonster_Basic(Monster monster)
        {
            // The item choice is made by prompting the user, so only the player may call this.
            Util.Assert(monster.IsPlayer);

            int count;
            // With the remaining 16% chance, a random count is drawn; a result of 1 becomes 0,
            // which means identify everything.
            if (Util.PercentChance(84))
            {
                count = 1;
            }
            else
            {
                count = Util.RandomBetween(1, 4);

                if (count == 1)
                {
                    // 1/3 chance of identifying everything
                    count = 0;
                }
            }

            await IdentifyForMonster(monster, count);
        }

        public static async Task IdentifyForMonster_Blessed(Monster monster)
        {
            Util.Assert(monster.IsPlayer);

            // Both 0 and 1 end up as identify-all here, since a draw of 1 is remapped to 0.
            var count = Util.RandomBetween(0, 4);
            if (count == 1)
            {
                // 1/3 chance of identifying everything
                count = 0;
            }

            await IdentifyForMonster(monster, count);
        }

        public static async Task IdentifyForMonster_All(Monster monster)
        {
            await IdentifyForMonster(monster, 0);
        }

        private static async Task IdentifyForMonster(Monster monster, int numItems)
        {
            if (numItems == 0)
            {
                // Identify everything in inventory
                Util.ShowMessage("You identify all your items.");
                // The loop runs over a ToArray copy, so any change that Identify makes to the
                // inventory cannot disturb the iteration.
                foreach (var item in monster.Items.FlatList.ToArray())
                {
                    item.Identify();
                }

                return;
            }

            await IdentifyItem(monster, numItems);
        }

        private static async Task IdentifyItem(Monster monster, int numLeft)
        {
            if (numLeft == 0)
            {
                return;
            }

            // Identify a single item
            Item item;

            item = await Util.UserChosenItemAsync(monster.Items, "Choose an item to identify");
            // A cancelled choice asks for confirmation; answering yes ends the whole chain of
            // picks, and answering no offers the choice again.
            if (item == null)
            {
                while (true)
                {
                    var areYouSure = await Platform.Platform.Instance.ShowYesNoMessageAsync("Are you sure you do not want to identify anything?");
                    if (areYouSure)
                    {
                        break;
                    }

                    item = await Util.UserChosenItemAsync(monster.Items, "Choose an item to identify");
                    if (item != null)
                    {
                        break;
                    }
                }
            }

            if (item != null)
            {
                Util.ShowMessage(string.Format("You identify {0}", item.FullItemNameIdentified));

                // Each call uses one pick; for example, a count of 3 leads to three prompts unless
                // the player stops early.
                item.Identify();

                // Then once a single item has been identified, call again to identify individual item
                await IdentifyItem(monster, numLeft - 1);
            }
        }
    }
}
