/*
 * Arms a MordorOrc in a fixed order: an optional scimitar or orcish dagger, then a knife, helm,
 * chainmail and shield, each on its own roll, before the shared Enemy inventory. Each item is
 * added and wielded or equipped as soon as it is made, so this order decides which weapon ends up
 * in hand.
 */
using System.Runtime.Serialization;
using Dungeon.Monsters.AI;

namespace Dungeon.Monsters
{
    [DataContract]
    public class MordorOrc : Enemy
    {
        public MordorOrc(MonsterInfo info, MonsterId id, Level level)
            : base(info, id, level)
        {
        }

        protected override void GenerateInventory()
        {
            Item item = null;
            if (Util.PercentChance(50)) {
                if (Util.PercentChance(50)) {
                    item = Item.CreateItem(Constants.Items.Weapons.Scimitar, Level, Item.ItemGenerationType.RandomBUCEnchant);
                } else {
                    item = Item.CreateItem(Constants.Items.Weapons.OrcishDagger, Level, Item.ItemGenerationType.RandomBUCEnchant);
                }
            }
            if (item != null) {
                Items.AddItem(item);
                Wield(item, false);
            }
            if (Util.PercentChance(66)) {
                // A rolled knife always goes into the inventory, but it is wielded only if the
                // earlier roll left no main weapon; otherwise it is carried as a spare.
                Item k = Item.CreateItem(Constants.Items.Weapons.Knife, Level, Item.ItemGenerationType.RandomBUCEnchant);
                Items.AddItem(k);

                if (MainWeapon == null) {
                    Wield(k, false);
                }
            }

            if (Util.PercentChance(50)) {
                Equipment helm = (Equipment)Item.CreateItem(Constants.Items.Armor.Helm.OrcishHelm, Level, Item.ItemGenerationType.RandomBUCEnchant);
                Items.AddItem(helm);
                Equip(helm);
            }

            if (Util.PercentChance(66)) {
                Equipment e = (Equipment)Item.CreateItem(Constants.Items.Armor.BodyArmor.OrcishChainmail, Level, Item.ItemGenerationType.RandomBUCEnchant);
                Items.AddItem(e);
                Equip(e);
            }

            if (Util.PercentChance(66)) {
                Equipment shield = (Equipment)Item.CreateItem(Constants.Items.Armor.Shields.OrcishShield, Level , Item.ItemGenerationType.RandomBUCEnchant);
                Items.AddItem(shield);
                Equip(shield);
            }

            base.GenerateInventory();
        }
    }
}
