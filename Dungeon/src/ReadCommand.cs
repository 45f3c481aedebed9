namespace Dungeon
{
    using System.Threading.Tasks;
    using Dungeon.Items.Books;
    using Dungeon.Items.Scrolls;

    /// <summary>
    /// This a command to read a book or a scroll.
    /// </summary>
    public class ReadCommand : ItemCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadCommand"/> class.
        /// </summary>
        /// <param name="item"> The book to read. </param>
        /// <param name="monster"> The monster reading the book. </param>
        public ReadCommand(Item item, Monster monster)
            : base(item, monster)
        {
            this.NeedsTarget = false;
        }

        /// <summary>
        /// Gets the book.
        /// </summary>
        public Book Book
        {
            get
            {
                return (Book)this.Item;
            }
        }

        private bool IsScroll
        {
            get
            {
                return this.Item is Scroll;
            }
        }

        /// <summary>
        /// Gets the command name.
        /// </summary>
        public override string CommandName
        {
            get
            {
                return "Read";
            }
        }

        /// <summary>
        /// Gets the full command description which may include the item names.
        /// </summary>
        public override string FullCommandDescription
        {
            get
            {
                return string.Format("Read {0}", this.Item.ItemName);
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
        /// Activates the command with the given target.
        /// </summary>
        /// <param name="sq"> The target square. </param>
        /// <returns> A command completed event arguments that signal the status of completition. </returns>
        protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
        {
            try
            {
                // A player who is very overburdened or worse cannot read; the command fails before
                // anything is used.
                if (this.Monster.IsPlayer && this.Monster.EncumbranceState >= Monsters.Encumbrance.State.Overtaxed)
                {
                    Util.ShowMessage("You strain under the weight of your own load.");
                    return CommandCompletedArgs.Failed;
                }

                // A confused player reading a scroll gets only a message and an achievement here;
                // the read still goes ahead.
                if (this.Monster.IsPlayer && this.Monster.IsConfused && this.IsScroll)
                {
                    Util.ShowMessage("In your confused state you miss-pronounce the words...");
                    Achievements.DrunkenReader.Complete();
                }

                if (this.Monster.IsPlayer)
                {
                    ((Player)this.Monster).Illiterate = false;
                    if (!this.IsScroll)
                    {
                        ((Player)this.Monster).NoBookworm = false;
                    }
                }

                // Monster reads are announced only when the player can see the reader.
                if (!this.Monster.IsPlayer && this.Monster.Level.World.Player.CanSee(this.Monster.Coord))
                {
                    Util.ShowMessage(string.Format("{0} reads {1}", this.Monster.Description, this.Item.ItemName));
                }

                this.Monster.PlayInventorySound(this.Item);
                if (this.IsScroll)
                {
                    // The scroll is detached before its effect runs, so the effect acts without
                    // the scroll in the inventory.
                    var scroll = (Scroll)this.Monster.DetachItem(this.Item);
                    scroll.ChargeUsageFee(this.Monster);
                    await scroll.OnReadAsync(this.Monster);
                    // A count of zero marks the scroll as spent after reading.
                    scroll.Count = 0;
                }
                else
                {
                    // Books are not detached; they stay in the inventory after reading.
                    var book = (Book)this.Item;
                    book.ChargeUsageFee(this.Monster);
                    book.OnRead(this.Monster);
                }

                return CommandCompletedArgs.Completed;
            }
            catch (System.Exception exception)
            {
                Util.Assert(false, exception.ToString());
                throw;
            }
        }
    }
}
