namespace Dungeon
{
    using System.Threading.Tasks;
    using Dungeon.Items.Armor;
    using Dungeon.Items.Equipment.Weapons;

    /// <summary>
    /// This a command to equip a piece of armor or other wearable equipment.
    /// </summary>
    public class EquipCommand : ItemCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EquipCommand"/> class.
        /// </summary>
        /// <param name="item"> The item to be equipped. </param>
        /// <param name="monster"> The monster that is wearing the item. </param>
        public EquipCommand(Item item, Monster monster)
            : base(item, monster)
        {
            // Only armour may be worn; IsValidItem applies the same Armor test, so the two checks
            // must stay in step.
            Util.Assert(!(item as Armor == null));
            this.NeedsTarget = false;
        }

        /// <summary>
        /// Gets the equipment.
        /// </summary>
        public Equipment Equipment
        {
            get
            {
                // Null when the item is not Equipment; the constructor assertion makes that a
                // misuse.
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
                return "Wear";
            }
        }

        /// <summary>
        /// Gets the full command description which may include the item names.
        /// </summary>
        public override string FullCommandDescription
        {
            get
            {
                return string.Format("Put on {0}", this.Item.ItemName);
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
        /// Determines if a given item is valid for this command.
        /// </summary>
        /// <param name="item"> The item to check. </param>
        /// <returns> True if the given item is valid for this comamnd. </returns>
        public override bool IsValidItem(Item item)
        {
            // Items that pass the base check but are not Armor, such as weapons, are rejected
            // here.
            return base.IsValidItem(item) && item is Armor;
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
                // Only one item may occupy a slot, so whatever is in the target slot is removed
                // first.
                foreach (var armor in this.Monster.Equipment)
                {
                    if (armor.Slot == this.Equipment.Slot)
                    {
                        // TakeOff may leave the item on, so IsEquipped is checked afterwards
                        // rather than trusting the call.
                        this.Monster.TakeOff(armor, false);
                        if (!armor.IsEquipped)
                        {
                            // Stop scanning once the slot is freed; this also avoids iterating
                            // further after the collection changed.
                            break;
                        }

                        // The old item could not be removed, so the new one is not put on.
                        return CommandCompletedArgs.Failed;
                    }
                }

                // Reached when the slot was empty or its occupant was removed.
                this.Monster.Equip(this.Equipment);
                return CommandCompletedArgs.Completed;
            }
            catch (System.Exception exception)
            {
                // Any exception trips the debug assertion and is then rethrown unchanged to the
                // caller.
                Util.Assert(false, exception.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// This command removes a wearable piece of equipment from a monster's body.
    /// </summary>
    public class TakeOffCommand : ItemCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TakeOffCommand"/> class.
        /// </summary>
        /// <param name="item"> The item to be taken off. </param>
        /// <param name="monster"> The monster that is taking off the item. </param>
        public TakeOffCommand(Item item, Monster monster)
            : base(item, monster)
        {
            Util.Assert(!(item as Armor == null));
            this.NeedsTarget = false;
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
                return "Take Off";
            }
        }

        /// <summary>
        /// Gets the full command description which may include the item names.
        /// </summary>
        public override string FullCommandDescription
        {
            get
            {
                return string.Format("Take off {0}", this.Item.ItemName);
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
        /// Determines if a given item is valid for this command.
        /// </summary>
        /// <param name="item"> The item to check. </param>
        /// <returns> True if the given item is valid for this comamnd. </returns>
        public override bool IsValidItem(Item item)
        {
            Equipment equipment = item as Equipment;
            if (equipment == null)
            {
                return false;
            }

            // Only items the monster is currently wearing can be taken off.
            if (!this.Monster.Equipment.Contains(equipment))
            {
                return false;
            }

            // Both the worn check above and the Armor check must hold.
            return base.IsValidItem(item) && item is Armor;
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
                this.Monster.TakeOff(this.Equipment, false);
                return CommandCompletedArgs.Completed;
            }
            catch (System.Exception exception)
            {
                Util.Assert(false, exception.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// This command wields a weapon on the monster's main hand.
    /// </summary>
    public class WieldCommand : ItemCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WieldCommand"/> class.
        /// </summary>
        /// <param name="item"> The item to be wielded. </param>
        /// <param name="monster"> The monster wields the item. </param>
        public WieldCommand(Item item, Monster monster)
            : base(item, monster)
        {
            this.NeedsTarget = false;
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
                return "Wield";
            }
        }

        /// <summary>
        /// Gets the full command description which may include the item names.
        /// </summary>
        public override string FullCommandDescription
        {
            get
            {
                return string.Format("Wield {0}", this.Item.ItemName);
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
                // Armour being worn cannot also be wielded; this is tested before any change is
                // made.
                var equipment = this.Item as Equipment;
                if (equipment != null && this.Monster.Equipment.Contains(equipment))
                {
                    // Only the player is expected to attempt this; monsters reaching here trip the
                    // assertion.
                    Util.Assert(this.Monster.IsPlayer);
                    if (this.Monster.IsPlayer)
                    {
                        Util.ShowMessage("You cannot wield something you are wearing");
                    }

                    return CommandCompletedArgs.Canceled;
                }

                var weapon = this.Item as Weapon;
                // A two-handed weapon needs the shield slot empty, so a worn shield is removed
                // before wielding.
                if (weapon != null && (weapon.WeaponInfo.WeaponFlags & WeaponFlags.TwoHanded) == WeaponFlags.TwoHanded)
                {
                    var shield = this.Monster.GetEquipmentForSlot(EquipmentSlot.Shield);
                    if (shield != null)
                    {
                        this.Monster.TakeOff(shield, false);
                        // If the shield stays on, the wield is cancelled and the shield remains
                        // worn.
                        if (shield.IsEquipped)
                        {
                            if (this.Monster.IsPlayer)
                            {
                                Util.ShowMessage("You cannot wield a two-handed weapon while wearing a shield");
                            }

                            return CommandCompletedArgs.Canceled;
                        }

                        if (this.Monster.IsPlayer)
                        {
                            Util.ShowMessage(string.Format("You take off your shield to hold {0} with both hands.", weapon.ItemName));
                        }
                    }
                }

                // The new weapon is wielded only after every precondition above passed.
                this.Monster.Wield(this.Item, false);
                return CommandCompletedArgs.Completed;
            }
            catch (System.Exception exception)
            {
                Util.Assert(false, exception.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// This command unwields a wielded weapon.
    /// </summary>
    public class UnWieldCommand : ItemCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnWieldCommand"/> class.
        /// </summary>
        /// <param name="item"> The item to be unwielded. </param>
        /// <param name="monster"> The monster unwields. </param>
        public UnWieldCommand(Item item, Monster monster)
            : base(item, monster)
        {
            this.NeedsTarget = false;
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
                return "Unwield";
            }
        }

        /// <summary>
        /// Gets the full command description which may include the item names.
        /// </summary>
        public override string FullCommandDescription
        {
            get
            {
                return string.Format("Unwield {0}", this.Item.ItemName);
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
        /// Determines if a given item is valid for this command.
        /// </summary>
        /// <param name="item"> The item to check. </param>
        /// <returns> True if the given item is valid for this comamnd. </returns>
        public override bool IsValidItem(Item item)
        {
            // Only the weapon currently held as MainWeapon can be unwielded.
            return base.IsValidItem(item) && this.Monster.MainWeapon == item;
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
                // Wielding null empties the main hand; a false result means the weapon could not
                // be let go.
                if (this.Monster.Wield(null, false))
                {
                    return CommandCompletedArgs.Completed;
                }

                return CommandCompletedArgs.Failed;
            }
            catch (System.Exception exception)
            {
                Util.Assert(false, exception.ToString());
                throw;
            }
        }
    }
}
