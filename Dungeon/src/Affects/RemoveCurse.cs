/*
 * Removes curses from a monster's items in two strengths: the basic version handles equipped items
 * and the main weapon, while the blessed version handles the whole inventory. Only the player sees
 * messages. The general message is shown before any item is checked, even when nothing is cursed.
 * Each cleared curse leaves the item Uncursed.
 */
using Dungeon.Items.Armor;
using Dungeon.Items.Equipment.Weapons;

namespace Dungeon.Affects
{
    public static class RemoveCurse
    {
        public static void RemoveCurseForMonster_Basic(Monster monster)
        {
            ShowRemoveCurseMessage(monster);

            // Remove curse for all equiped items
            foreach (var item in monster.Equipment)
            {
                if (item.BUC == BUC.Cursed)
                {
                    RemoveCurseFromItem(item, monster);
                }
            }

            // The main weapon is checked separately, and testing its curse again keeps
            // RemoveCurseFromItem's assertion from firing if the equipment loop already cleared
            // it.
            if (monster.MainWeapon != null && monster.MainWeapon.BUC == BUC.Cursed)
            {
                RemoveCurseFromItem(monster.MainWeapon, monster);
            }
        }

        public static void RemoveCurseForMonster_Blessed(Monster monster)
        {
            ShowRemoveCurseMessage(monster);

            // Remove curse for all items
            foreach (var item in monster.Items.FlatList)
            {
                if (item.BUC == BUC.Cursed)
                {
                    RemoveCurseFromItem(item, monster);
                }
            }
        }

        private static void ShowRemoveCurseMessage(Monster monster)
        {
            if (!monster.IsPlayer)
            {
                return;
            }

            if (monster.IsHallucinating)
            {
                Util.ShowMessage("You feel in touch with the Universal Oneness. [remove curse]");

            }
            else
            {
                Util.ShowMessage("You feel like someone is helping you. [remove curse]");
            }
        }

        private static void RemoveCurseFromItem(Item item, Monster monster)
        {
            // Callers must pass only cursed items, and both callers filter on BUC before calling.
            Util.Assert(item.BUC == BUC.Cursed);

            item.BUC = BUC.Uncursed;

            // Generate message
            if (monster.IsPlayer)
            {
                // Only equipped armor and weapons get a per-item message; other items lose their
                // curse without one.
                if (item is Armor && item.IsEquipped)
                {
                    Util.ShowMessage("Your {0} feels less restraining. [curse removed]", item.ItemName);
                }
                else if (item is Weapon)
                {
                    Util.ShowMessage("Your {0} feels more manageable. [curse removed]", item.ItemName);
                }
            }
        }
    }
}
