using Dungeon.Affects;
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace Dungeon.Items.Potions
{
    /// <summary>
    /// Speed duration bands are fixed per blessed or cursed state, 60 turns apart.
    /// </summary>
    [DataContract]
    public class Speed : Potion
    {
        protected override string KnownName
        {
            get { return "Potion of Speed"; }
        }

        public Speed(ItemInfo info, ItemId id, Level level)
            : base(info, id, level)
        { }

        protected override string PotionDescription
        {
            get { return
                "Provides a speed boost for a number of turns.\r\n" +
                "Exercises dexterity.\r\n" +
                "Blessed: 160-169 turns\r\n"+
                "Uncursed: 100-109 turns\r\n"+
                "Cursed: 40-49 turns\r\n\r\n" +
                "When thrown increases targets speed for 1-35 turns."; }
        }

        public override async Task OnDrinkAsync(Monster monster)
        {
            // Stays 0 if the state is none of the three cases, so no speed is granted.
            var dur = 0;

            switch (BUC)
            {
                case Dungeon.BUC.Blessed:
                    dur = Util.RandomBetween(160, 169);
                    break;
                case Dungeon.BUC.Uncursed:
                    dur = Util.RandomBetween(100, 109);
                    break;
                case Dungeon.BUC.Cursed:
                    dur = Util.RandomBetween(40, 49);
                    break;
            }

            monster.Buffs.Speed.Activate(dur);

            monster.Attributes.Dexterity.Exercise();

            if (monster.IsPlayer || Level.World.Player.CanSee(monster.Coord))
            {
                PotionInfo.Known = true;
            }
        }

        public override void OnVapor(Monster monster)
        {
            // Vapour grants 1 to 35 turns of speed and, when seen, identifies the kind.
            monster.Buffs.Speed.Activate(Util.RandomBetween(1, 35));

            if (monster.IsPlayer || Level.World.Player.CanSee(monster.Coord))
            {
                PotionInfo.Known = true;
            }
        }
    }
}
