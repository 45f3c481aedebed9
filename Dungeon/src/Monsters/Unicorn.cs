/*
 * Gives a Unicorn its own UnicornAI and, after the shared Enemy inventory, always adds an uncursed
 * zero-enchant unicorn horn, which is carried but not wielded here.
 */
using Dungeon.Monsters.AI;
using System.Runtime.Serialization;
using Dungeon.Affects;

namespace Dungeon.Monsters
{
    [DataContract]
    public class Unicorn : Enemy
    {
        public Unicorn(MonsterInfo info, MonsterId id, Level level)
            : base(info, id, level)
        {
        }

        protected override MonsterAI CreateAI()
        {
            return new UnicornAI(this);
        }

        protected override void GenerateInventory()
        {
            base.GenerateInventory();
            Items.AddItem(Item.CreateItem(Constants.Items.Weapons.UnicornHorn, Level, Item.ItemGenerationType.UncursedZeroEnchant));
        }
    }
}
