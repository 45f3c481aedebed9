namespace Dungeon
{
    using System.Threading.Tasks;
    using Dungeon.Items.Wands;

    /// <summary>
    /// This a command to zap a wand.
    /// </summary>
    public class ZapCommand : ItemCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZapCommand"/> class.
        /// </summary>
        /// <param name="item"> The wand to zap. </param>
        /// <param name="monster"> The monster zapping the wand. </param>
        public ZapCommand(Item item, Monster monster)
            : base(item, monster)
        {
            // Zapping always asks for a target square, checked by IsValidTarget.
            this.NeedsTarget = true;
        }

        /// <summary>
        /// Gets the wand.
        /// </summary>
        public Wand Wand
        {
            get
            {
                return (Wand)this.Item;
            }
        }

        /// <summary>
        /// Gets the command name.
        /// </summary>
        public override string CommandName
        {
            get
            {
                return "Zap";
            }
        }

        /// <summary>
        /// Gets the full command description which may include the item names.
        /// </summary>
        public override string FullCommandDescription
        {
            get
            {
                return string.Format("Zap {0}", this.Item.ItemName);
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
        /// Determines if a given square is a valid target for this command.
        /// </summary>
        /// <param name="sq"> The square to check. </param>
        /// <returns> True if the square is valid target for this command. </returns>
        public override bool IsValidTarget(Square sq)
        {
            // A distance of 0 is the monster's own square, always allowed.
            if (this.Monster.Coord.DumbDistance(sq.Coord) == 0)
            {
                return true; // zap at self.
            }

            Direction direction;
            // Other squares need a straight throwable direction within a range of 13.
            return Util.ThrowableDirectionFromPos(this.Monster.Square, sq, 13, out direction);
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
                if (this.Monster.IsPlayer)
                {
                    ((Player)this.Monster).NoPointing = false;
                }

                // A very overburdened player cannot zap; the command fails after the flag above
                // was cleared.
                if (this.Monster.IsPlayer && this.Monster.EncumbranceState >= Monsters.Encumbrance.State.Overtaxed)
                {
                    Util.ShowMessage("You strain under the weight of your own load.");
                    return CommandCompletedArgs.Failed;
                }

                if (!this.Monster.IsPlayer && this.Monster.Level.World.Player.CanSee(this.Monster.Coord))
                {
                    // Monster zaps are described as at self when the target is the monster's own
                    // square.
                    if (this.Monster.Coord == sq.Coord)
                    {
                        Util.ShowMessage(string.Format("{0} zaps self with {1}", this.Monster.Description, this.Item.ItemName));
                    }
                    else
                    {
                        Util.ShowMessage(string.Format("{0} zaps {1}", this.Monster.Description, this.Item.ItemName));
                    }
                }

                // The usage fee is charged before the effect runs.
                this.Wand.ChargeUsageFee(this.Monster);
                this.Wand.OnZap(this.Monster, sq);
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
