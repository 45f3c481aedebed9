/*
 * Gives a spawned orc shaman a 50% chance of starting with an equipped orcish helm, then runs the
 * base inventory generation.
 */
using Dungeon.Items;
using System.Runtime.Serialization;

namespace Dungeon.Monsters
{
    [DataContract]
    public class OrcShaman : Enemy
    {
        public OrcShaman(MonsterInfo info, MonsterId id, Level level) : base(info, id, level) { }

        protected override void GenerateInventory()
        {
            if (Util.PercentChance(50))
            {
                var hat = (Equipment)Item.CreateItem(Constants.Items.Armor.Helm.OrcishHelm, Level, Item.ItemGenerationType.RandomBUCEnchant);
                Items.AddItem(hat);
                Equip(hat);
            }
            base.GenerateInventory();
        }
    }
}
