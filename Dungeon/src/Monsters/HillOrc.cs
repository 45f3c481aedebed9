/*
 * Arms a HillOrc with a 50 percent chance of a weapon, and a second roll splits that evenly
 * between a scimitar and an orcish dagger. An independent 50 percent roll gives an equipped orcish
 * helm, and then the shared Enemy inventory is generated.
 */
using System.Runtime.Serialization;
using Dungeon.Monsters.AI;

namespace Dungeon.Monsters
{
    [DataContract]
    public class HillOrc : Enemy
    {
        public HillOrc(MonsterInfo info, MonsterId id, Level level)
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
            // With no weapon rolled, item is null and nothing is added or wielded.
            if (item != null) {
                Items.AddItem(item);
                Wield(item, false);
            }
            if (Util.PercentChance(50)) {
                Equipment helm = (Equipment)Item.CreateItem(Constants.Items.Armor.Helm.OrcishHelm, Level, Item.ItemGenerationType.RandomBUCEnchant);
                Items.AddItem(helm);
                Equip(helm);
            }

            base.GenerateInventory();
        }
    }
}
