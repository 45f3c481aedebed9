/*
 * When Util.PercentChance(64) returns false, gives a Gnome a wielded dagger, then runs the shared
 * Enemy inventory generation.
 */
using System.Runtime.Serialization;
using System.Linq;
using Dungeon.Monsters.AI;

namespace Dungeon.Monsters
{
    [DataContract]
    public class Gnome : Enemy
    {
        public Gnome(MonsterInfo info, MonsterId id, Level level)
            : base(info, id, level)
        {
        }

        protected override void GenerateInventory()
        {
            if (!Util.PercentChance(64)) {
                Equipment weapon = (Equipment)Item.CreateItem(Constants.Items.Weapons.Dagger, Level, Item.ItemGenerationType.RandomBUCEnchant);
                // A dagger with no attachments becomes a stack of Util.RandomBetween(3, 5).
                if (!weapon.Attachments.Any()) {
                    weapon.Count = Util.RandomBetween(3, 5);
                }
                Items.AddItem(weapon);
                Wield(weapon, false);
            }         
            base.GenerateInventory();
        }
    }
}
