/*
 * Drinking this potion or breathing its vapor blinds the target. A message is printed only when
 * the target is the player and was not already blind. The blindness is applied even when the
 * target is already blind.
 */
using Dungeon.Affects;
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace Dungeon.Items.Potions
{
    [DataContract]
    public class Blindness : Potion
    {
        protected override string KnownName
        {
            get { return "Potion of Blindness"; }
        }

        protected override string PotionDescription
        {
            get { return "Blinds the drinker for a period of time.\r\n" +
                        "Blessed: 125-325 turns\r\n"+
                        "Uncursed: 250-450 turns\r\n"+
                        "Cursed: 375-575 turns\r\n\r\n"+
                        "When thrown blinds target for 1-5 turns."; }
        }

        public Blindness(ItemInfo info, ItemId id, Level level)
            : base(info, id, level)
        { }

        public override async Task OnDrinkAsync(Monster monster)
        {
            if (!monster.IsBlind)
            {
                if (monster.IsPlayer)
                {
                    if (monster.IsHallucinating)
                    {
                        Util.ShowMessage("Oh, bummer!  Everything is dark!  Help!");
                    }
                    else
                    {
                        Util.ShowMessage("A cloud of darkness falls upon you.");
                    }
                }

                // The type becomes known for any drinker that was not blind beforehand, player or
                // monster alike. An already blind drinker reveals nothing.
                PotionInfo.Known = true;
            }

            // The base roll is 250-450. Blessed subtracts 125 and cursed adds 125, giving 125-325
            // and 375-575. For example, a roll of 300 on a blessed potion gives 175 turns.
            var duration = Util.RandomBetween(250, 450);
            
            if (BUC == Dungeon.BUC.Blessed)
                duration -= 125;
            else if (BUC == Dungeon.BUC.Cursed)
                duration += 125;

            monster.Buffs.Blind.Activate(duration);
        }

        public override void OnVapor(Monster monster)
        {
            if (!monster.IsBlind)
            {
                if (monster.IsPlayer)
                {
                    if (monster.IsHallucinating)
                    {
                        Util.ShowMessage("Oh, bummer!  Everything is dark!  Help!");
                    }
                    else
                    {
                        Util.ShowMessage("It suddenly gets dark.");
                    }

                    // Only the player identifies the potion from vapor. Monsters caught in it
                    // reveal nothing.
                    Identify();
                }
            }

            // Vapor blindness uses Util.D5 whatever the BUC. The description gives this as 1-5
            // turns.
            monster.Buffs.Blind.Activate(Util.D5());
        }
    }
}
