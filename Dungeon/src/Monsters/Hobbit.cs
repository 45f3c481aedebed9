/*
 * Always arms a Hobbit with a wielded dagger or elven dagger, picked by a 50 percent roll. Two
 * independent 10 percent rolls then give an equipped elven mithril coat and a dwarvish cloak
 * before the shared Enemy inventory is generated.
 */
using System.Runtime.Serialization;
using Dungeon.Monsters.AI;

namespace Dungeon.Monsters
{
    [DataContract]
    public class Hobbit : Enemy
    {
        public Hobbit(MonsterInfo info, MonsterId id, Level level)
            : base(info, id, level)
        {
        }

        protected override void GenerateInventory()
        {
            Item item = null;
            // Both branches create a weapon, so, unlike the goblin and orc classes, the code needs
            // no null check before wielding.
            if (Util.PercentChance(50)) {
                item = Item.CreateItem(Constants.Items.Weapons.Dagger, Level, Item.ItemGenerationType.RandomBUCEnchant);
            } else {
                item = Item.CreateItem(Constants.Items.Weapons.ElvenDagger, Level, Item.ItemGenerationType.RandomBUCEnchant);
            }
            Items.AddItem(item);
            Wield(item, false);

            if (Util.PercentChance(10)) {
                Equipment c = (Equipment)Item.CreateItem(Constants.Items.Armor.BodyArmor.ElvenMithrilCoat, Level, Item.ItemGenerationType.RandomBUCEnchant);
                Items.AddItem(c);
                Equip(c);
            }

            if (Util.PercentChance(10)) {
                Equipment cl = (Equipment)Item.CreateItem(Constants.Items.Armor.Cloak.Dwarvish, Level, Item.ItemGenerationType.RandomBUCEnchant);
                Items.AddItem(cl);
                Equip(cl);
            }

            base.GenerateInventory();
        }
    }
}
