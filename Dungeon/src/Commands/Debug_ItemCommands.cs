/*
 * Four debug commands that each change their Item directly: blessing it, marking it erode-proof,
 * adding one enchantment, or identifying it. All four share the same flag overrides, returning
 * true for AllowWhileIncapacited and IsAvailiableWhileDead and false for OnlyValidOnInventory.
 * Each one ends by reporting CompletedNoMovementCost.
 */
namespace Dungeon.Commands
{
    using System.Threading.Tasks;
    using Dungeon;

    /// <summary>
    /// Blesses the item by calling Item.Bless; how blessing changes the item is decided by Item,
    /// not by this command.
    /// </summary>
    class Debug_BlessItemCommand : ItemCommand
    {
        public Debug_BlessItemCommand(Item item, Monster monster)
            : base(item, monster)
        {
        }

        public override string CommandName
        {
            get
            {
                return "<Bless>";
            }
        }

        /// <summary>
        /// Returning true here and in IsAvailiableWhileDead lets the base command's own checks
        /// allow this command in states it would otherwise block.
        /// </summary>
        public override bool AllowWhileIncapacited
        {
            get
            {
                return true;
            }
        }

        public override bool IsAvailiableWhileDead
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returning false means the base command does not require the item to be in the monster's
        /// inventory.
        /// </summary>
        public override bool OnlyValidOnInventory
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The target square is ignored; the change applies only to this.Item.
        /// </summary>
        protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
        {
            this.Item.Bless();

            // Uses CompletedNoMovementCost instead of Completed, so the result is reported without
            // a movement cost.
            return CommandCompletedArgs.CompletedNoMovementCost;
        }
    }

    class Debug_ErodeProofItemCommand : ItemCommand
    {
        public Debug_ErodeProofItemCommand(Item item, Monster monster)
            : base(item, monster)
        {
        }

        public override string CommandName
        {
            get
            {
                return "<ErodeProof>";
            }
        }

        public override bool AllowWhileIncapacited
        {
            get
            {
                return true;
            }
        }

        public override bool IsAvailiableWhileDead
        {
            get
            {
                return true;
            }
        }

        public override bool OnlyValidOnInventory
        {
            get
            {
                return false;
            }
        }

        protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
        {
            // Sets the flag directly instead of calling a method, so running the command on an
            // item that is already erode-proof leaves it unchanged.
            this.Item.ErodeProof = true;

            return CommandCompletedArgs.CompletedNoMovementCost;
        }
    }

    class Debug_EnchantItemCommand : ItemCommand
    {
        public Debug_EnchantItemCommand(Item item, Monster monster)
            : base(item, monster)
        {
        }

        public override string CommandName
        {
            get
            {
                return "<Enchant>";
            }
        }

        public override bool AllowWhileIncapacited
        {
            get
            {
                return true;
            }
        }

        public override bool IsAvailiableWhileDead
        {
            get
            {
                return true;
            }
        }

        public override bool OnlyValidOnInventory
        {
            get
            {
                return false;
            }
        }

        protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
        {
            // Adds exactly one step per activation; for example, three activations make three
            // AddEnchantment(1) calls.
            this.Item.AddEnchantment(1);

            return CommandCompletedArgs.CompletedNoMovementCost;
        }
    }

    class Debug_IdentifyItemCommand : ItemCommand
    {
        public Debug_IdentifyItemCommand(Item item, Monster monster)
            : base(item, monster)
        {
        }

        public override string CommandName
        {
            get
            {
                return "<Identify>";
            }
        }

        public override bool AllowWhileIncapacited
        {
            get
            {
                return true;
            }
        }

        public override bool IsAvailiableWhileDead
        {
            get
            {
                return true;
            }
        }

        public override bool OnlyValidOnInventory
        {
            get
            {
                return false;
            }
        }

        protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
        {
            // Identification is left entirely to Item.Identify; this command adds no checks of its
            // own.
            this.Item.Identify();

            return CommandCompletedArgs.CompletedNoMovementCost;
        }
    }
}
