namespace Dungeon
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dungeon.Items.Armor;
    using Dungeon.Items.Tools;

    /// <summary>
    /// This class represent the drop command which drop items from monster to the ground.
    /// </summary>
    public class DropCommand : ItemCommand
    {
        /// <summary>
        /// A list of items the monster will drop.
        /// </summary>
        private List<Item> Items = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="DropCommand"/> class.
        /// </summary>
        /// <param name="item"> The item to drop. </param>
        /// <param name="monster"> The monster that will drop the item. </param>
        public DropCommand(Item item, Monster monster)
            : base(item, monster)
        {
            this.NeedsTarget = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DropCommand"/> class.
        /// </summary>
        /// <param name="items"> A collection of items to drop. </param>
        /// <param name="monster"> The monster that will drop the items. </param>
        public DropCommand(IEnumerable<Item> items, Monster monster)
            : base(null, monster)
        {
            this.NeedsTarget = false;
            // The input is copied so later changes to the caller's collection do not alter the
            // batch.
            this.Items = new List<Item>(items);
        }

        /// <summary>
        /// Gets the equipment.
        /// </summary>
        public Equipment Equipment
        {
            get
            {
                return this.Item as Equipment;
            }
        }

        /// <summary>
        /// Gets the command name.
        /// </summary>
        public override string CommandName
        {
            get
            {
                return "Drop";
            }
        }

        /// <summary>
        /// Gets a value indicating the command name which is used for identification or logging.
        /// </summary>
        public override string ExtraLoggedInfo
        {
            get
            {
                // Single-item form logs one name; the batch form logs every item's identified
                // name.
                if (this.Items == null)
                {
                    return this.Item.ItemIdentifiedName;
                }

                return Util.ListToString(this.Items.Select(item => item.ItemIdentifiedName).ToArray());
            }
        }

        /// <summary>
        /// Gets a value indicating whether the command is valid only if it's on the inventory.
        /// </summary>
        public override bool OnlyValidOnInventory
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the full command description which may include the item names.
        /// </summary>
        public override string FullCommandDescription
        {
            get
            {
                if (this.Items == null)
                {
                    return string.Format("Drop {0}", this.Item.ItemName);
                }
                else if (this.Items.Count == 1)
                {
                    return string.Format("Drop {0}", this.Items[0].ItemName);
                }

                // Example: a batch of 3 reads "Drop 3 items".
                return string.Format("Drop {0} items", this.Items.Count);
            }
        }

        /// <summary>
        /// Activates the command with the given target.
        /// </summary>
        /// <param name="sq"> The target square. </param>
        /// <returns> A command completed event arguments that signal the status of completition. </returns>
        protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
        {
            try
            {
                Container target = null;
                // Only the player is offered containers; the first container answered yes receives
                // everything and the rest are not asked about.
                if (this.Monster.IsPlayer)
                {
                    foreach (var container in this.Monster.Square.Items.OfType<Container>())
                    {
                        if (await Platform.Platform.Instance.ShowYesNoMessageAsync(string.Format("There is {0} here.  Do you wish to stash there instead?", container.FullItemName)))
                        {
                            target = container;
                            break;
                        }
                    }
                }

                if (target != null)
                {
                    // A single item is turned into a one-element list so StashItems handles both
                    // forms alike.
                    if (this.Item != null)
                    {
                        // Wrap the single item in a list for stashing.
                        this.Items = new List<Item>(1);
                        this.Items.Add(this.Item);
                    }

                    // Stashing replaces the ground drop entirely; its result decides Completed or
                    // Failed.
                    return (await target.StashItems(this.Monster, this.Items)) ? CommandCompletedArgs.Completed : CommandCompletedArgs.Failed;
                }

                if (this.Items != null)
                {
                    // Every item is validated before any is dropped, so an invalid item cancels
                    // the whole batch with nothing dropped.
                    foreach (var item in this.Items)
                    {
                        if (!this.IsValidItem(item))
                        {
                            return CommandCompletedArgs.Canceled;
                        }
                    }

                    // A copied array is iterated because dropping may change the monster's
                    // collections during the loop.
                    foreach (var item in this.Items.ToArray())
                    {
                        await this.DropInternalAsync(item);
                    }
                }
                else
                {
                    await this.DropInternalAsync(this.Item);
                }

                // Completed is returned even if some items were skipped inside DropInternalAsync.
                return CommandCompletedArgs.Completed;
            }
            catch (System.Exception exception)
            {
                Util.Assert(false, exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Drops a single item.
        /// </summary>
        /// <param name="item"> The item to drop. </param>
        /// <returns> A task. </returns>
        private async Task DropInternalAsync(Item item)
        {
            Equipment equipment = item as Equipment;
            // Worn equipment is skipped with a message; the rest of a batch still drops.
            if (equipment != null && this.Monster.Equipment.Contains(equipment))
            {
                Util.Assert(this.Monster.IsPlayer);
                if (this.Monster.IsPlayer)
                {
                    Util.ShowMessage(string.Format("You cannot drop {0}, while you are wearing it.", item.FullItemName));
                }

                return;
            }

            // Dropping an owned item in a shop is an offer to sell; if the sale is refused the
            // item stays with the monster.
            if (!item.IsUnpaid && this.Monster.Square.IsShop)
            {
                if (!await item.AttemptSellItemAsync(this.Monster.Square, false))
                {
                    return;
                }
            }

            this.Monster.DropItem(item);
        }
    }
}
