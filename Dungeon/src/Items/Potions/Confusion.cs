/*
 * Drinking confuses the target for 5-9 turns and abuses Wisdom, while vapor confuses for Util.D5
 * turns. Both paths use one visibility rule: a message and identification happen only when the
 * target is the player or a monster the player can see.
 */
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace Dungeon.Items.Potions
{
    [DataContract]
    public class Confusion : Potion
    {
        protected override string KnownName
        {
            get { return "Potion of Confusion"; }
        }

        public Confusion(ItemInfo info, ItemId id, Level level)
            : base(info, id, level)
        { }

        protected override string PotionDescription
        {
            get 
            {
                return "Confuses you for 5-9 turns.\r\n" +
                    "Abuses Wisdom.\r\n" +
                    "When thrown confuses target for 1-5 turns."; 
            }
        }

        public override async Task OnDrinkAsync(Monster monster)
        {
            monster.Buffs.Confused.Activate(Util.RandomBetween(5, 9));

            monster.Attributes.Wisdom.Abuse();

            if (monster.IsPlayer)
            {
                Util.ShowMessage("You feel somewhat dizzy");
            }
            else if (Level.World.Player.CanSee(monster.Coord))
            {
                Util.ShowMessage(string.Format("{0} appears somewhat dizzy", monster.Description));
            }

            // This repeats the visibility test of the message branches, so a drink by an unseen
            // monster never reveals the potion type.
            if (monster.IsPlayer || Level.World.Player.CanSee(monster.Coord))
            {
                PotionInfo.Known = true;
            }
        }

        public override void OnVapor(Monster monster)
        {
            if (monster.IsPlayer)
            {
                Util.ShowMessage("You feel somewhat dizzy.");
            }
            else if (Level.World.Player.CanSee(monster.Coord))
            {
                Util.ShowMessage(string.Format("{0} appears somewhat dizzy", monster.Description));
            }

            // Vapor identifies under the same rule as drinking, even for a monster that is out of
            // the player's sight when only the player is affected.
            if(monster.IsPlayer || Level.World.Player.CanSee(monster.Coord))
            {
                PotionInfo.Known = true;
            }

            // Confusion from vapor is applied after the message and identification, the reverse of
            // the drinking order.
            monster.Buffs.Confused.Activate(Util.D5());
        }
    }
}
