/*
 * Defines the rat king boss, which wields a cursed long sword with a random attachment and
 * completes an achievement when it dies.
 */
using Dungeon.Items;
using System.Runtime.Serialization;

namespace Dungeon.Monsters
{
    [DataContract]
    public class RatKing : Enemy
    {
        public RatKing(MonsterInfo info, MonsterId id, Level level) : base(info, id, level) { }

        protected override void GenerateInventory()
        {
            var sword = Item.CreateItem(Constants.Items.Weapons.LongSword, Level, Item.ItemGenerationType.UncursedOrOneBlessed);
            ((Equipment)sword).AddAttachment(Attachments.Attachment.RandomAttachment(true, sword));
            // Setting the curse after creation overrides the blessed/uncursed result of the
            // generation type.
            sword.BUC = BUC.Cursed;
            Items.AddItem(sword);
            Wield(sword, false);
            base.GenerateInventory();
        }

        protected override void DieInternal(string cause, Monster killedBy)
        {
            // The achievement completes only after base death handling has finished.
            base.DieInternal(cause, killedBy);
            Achievements.RodentExterminator.Complete();
        }
    }
}
