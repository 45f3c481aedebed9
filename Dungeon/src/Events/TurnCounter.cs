/*
 * With an interval of 1, fires on every event cycle. Each time it advances World.Turn, cleans both
 * lookup tables and notifies CreateMonster. It then ticks each ITurnTick item whose Count is
 * nonzero.
 */
using System.Runtime.Serialization;
using Dungeon.Items;
using System.Threading.Tasks;

namespace Dungeon.Events
{
    [DataContract]

    public class TurnCounter : Event
    {
        public TurnCounter(Level level) : base (level) 
        {}

        protected override int TurnsBetweenEvent(Level level)
        {
            return 1;
        }

        protected override async Task OnEventAsync()
        {
            Level.World.Turn += 1;

            Level.ItemLookup.CleanTable();
            Level.MonsterLookup.CleanTable();

            Level.World.CreateMonster.OnTurn();

            foreach (Item item in Level.ItemLookup.Values)
            {
                if (item is ITurnTick 
                && item.Count != 0)
                    ((ITurnTick)item).OnTurnTick();
            }
        }
    }
}
