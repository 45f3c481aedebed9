/*
 * Arms an Ogre with a wielded club when Util.PercentChance(91) is true and a battle axe otherwise,
 * so every ogre wields one of the two before the shared Enemy inventory is generated.
 */
using System.Runtime.Serialization;
using Dungeon.Monsters.AI;

namespace Dungeon.Monsters
{
    [DataContract]
    public class Ogre : Enemy
    {
        public Ogre(MonsterInfo info, MonsterId id, Level level)
            : base(info, id, level)
        {
        }

        protected override void GenerateInventory()
        {
            Item item = null;
            if (Util.PercentChance(91)) {
                item = Item.CreateItem(Constants.Items.Weapons.Club, Level, Item.ItemGenerationType.RandomBUCEnchant);
            } else {
                item = Item.CreateItem(Constants.Items.Weapons.BattleAxe, Level, Item.ItemGenerationType.RandomBUCEnchant);
            }

            if (item != null) {
                Items.AddItem(item);
                Wield(item, false);
            }

            base.GenerateInventory();
        }
    }
}
