/*
 * Gives a Goblin two independent 50 percent rolls, one for a wielded orcish dagger and one for an
 * equipped orcish helm. It then runs the shared Enemy inventory generation.
 */
using System.Runtime.Serialization;
using Dungeon.Monsters.AI;

namespace Dungeon.Monsters
{
    [DataContract]
    public class Goblin : Enemy
    {
        public Goblin(MonsterInfo info, MonsterId id, Level level)
            : base(info, id, level)
        {
        }

        protected override void GenerateInventory()
        {
            Item item = null;
            if (Util.PercentChance(50)) {
                item = Item.CreateItem(Constants.Items.Weapons.OrcishDagger, Level, Item.ItemGenerationType.RandomBUCEnchant);
            }
            // item stays null when the first roll fails, so nothing is added or wielded.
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
