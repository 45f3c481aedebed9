namespace Dungeon.Affects
{
    public static class UpgradeItem
    {
        /// <summary>
        /// Swaps an IUpgradable item in the monster's inventory for the item it upgrades to,
        /// keeping its count, BUC and enchantment. A worn or wielded item stays worn or wielded;
        /// a shop's usage fee is charged first.
        /// </summary>
        public static void UpgradeItemInInventory(Item item, Monster monster)
        {
            var equipment = item as Equipment;
            bool wasWorn = equipment != null && monster.Equipment.Contains(equipment);
            bool wasWielded = monster.MainWeapon == item;
            string oldName = item.FullItemName;

            item.ChargeUsageFee(monster);
            if (wasWorn)
                monster.TakeOff(equipment, true);
            if (wasWielded)
                monster.Wield(null, true);

            var newItem = Item.CreateItem(((IUpgradable)item).UpgradesTo, monster.Level, Item.ItemGenerationType.UncursedZeroEnchant);
            newItem.Count = item.Count;
            newItem.BUC = item.BUC;
            newItem.AddEnchantment(item.Enchantment);

            monster.RemoveItem(item);
            item.Count = 0;
            monster.PickupNoRemoveFromSquare(newItem);

            if (wasWorn)
                monster.Equip((Equipment)newItem);
            if (wasWielded)
                monster.Wield(newItem, true);

            if (monster.IsPlayer)
                Util.ShowMessage("Your {0} turns into {1}!", oldName, newItem.FullItemName);
            else if (monster.Level.World.Player.CanSee(monster.Coord))
                Util.ShowMessage("{0}'s {1} turns into {2}!", monster.Description, oldName, newItem.FullItemName);
        }
    }
}
