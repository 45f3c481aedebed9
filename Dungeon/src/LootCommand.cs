/*
 * Picks up items from the floor of the monster's own square. An overtaxed player fails, and so do
 * a levitating monster and a square with no items. Each container on the square is offered in
 * turn, and accepting one hands the result to that container's LootAsync. Otherwise the single top
 * item is taken, or the player chooses items from a list, and the stress confirmation can still
 * stop the pickup. ExtraLoggedInfo lists the names of the items on the square.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Dungeon.Items.Tools;
using Dungeon.Platform;

namespace Dungeon
{
    public class LootCommand : Command
    {
        override public string CommandName { get { return "Loot"; } }
        /// <summary>
        /// Each link in the chain is checked, so logging returns an empty string instead of
        /// throwing when the monster, its square or the item list is null.
        /// </summary>
        public override string ExtraLoggedInfo
        {
            get
            {
                if (Monster == null) { return ""; }
                if (Monster.Square == null) { return ""; }
                if (Monster.Square.Items == null) { return ""; }
                return Util.ListToString(Monster.Square.Items.Select(item => item.ItemName).ToArray());
            }
        }

        public LootCommand(Monster source) : base(source)
        {
            NeedsTarget = false;
        }
        protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
        {
            try
            {
                if (Monster.IsPlayer && Monster.EncumbranceState >= Monsters.Encumbrance.State.Overtaxed)
                {
                    Util.ShowMessage("You strain under the weight of your own load.");
                    return CommandCompletedArgs.Failed;
                }

                // Levitation blocks looting for every monster, but only the player sees a message.
                if (Monster.IsLevitating)
                {
                    if (Monster.IsPlayer)
                    {
                        Util.ShowMessage("You cannot reach the floor.");
                    }
                    return CommandCompletedArgs.Failed;
                }

                // The assert records that only the player is expected to reach this case with an
                // empty square; other monsters still fail quietly.
                if (!Monster.Square.HasItems)
                {
                    Util.Assert(Monster.IsPlayer); // Only the player auto-loots for now
                    if (Monster.IsPlayer)
                    {
                        Util.ShowMessage("No items to pickup");
                    }
                    return CommandCompletedArgs.Failed;
                }

                // The top item is taken directly only when the square does not hold multiple
                // items.
                var takeTopItem = !Monster.Square.HasMultipleItems;
                foreach (var container in Monster.Square.Items.OfType<Container>())
                {
                    var confirmed = await Platform.Platform.Instance.ShowYesNoMessageAsync(string.Format("There is {0} here.  Do you wish to loot its contents?", container.FullItemName));
                    if (confirmed)
                    {
                        return await container.LootAsync(Monster);
                    }
                    else
                    {
                        // Declining a container forces the chooser list; for example, if a square
                        // holds only a chest and the player declines it, the selection list opens
                        // instead of the chest being picked up.
                        takeTopItem = false;
                    }
                }

                System.Collections.Generic.IEnumerable<Item> itemsToPickup;
                if (!takeTopItem)
                {
                    itemsToPickup = await Monster.Square.UserChosenItemsAsync("Pickup items", CommandName) ;
                }
                else
                {
                    itemsToPickup = new[] { Monster.Square.TopItem };
                }
                // A null choice from the chooser returns Canceled.
                if (itemsToPickup == null)
                {
                    return CommandCompletedArgs.Canceled;
                }
                // If the stress confirmation returns false, nothing is picked up, but the command
                // still reports Completed.
                if (await Util.ConfirmPickupIfStressed(itemsToPickup, Monster))
                {
                    foreach (var item in itemsToPickup)
                    {
                        Monster.Pickup(item);
                    }
                }
                return CommandCompletedArgs.Completed;

            }
            catch (Exception ex)
            {
                Util.Assert(false, ex.ToString());
                throw;
            }
        }
    }
}
