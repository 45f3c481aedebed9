/*
 * Timed world events that share the turn scheduler with monsters. Each ThinkAsync counts
 * TurnsTillEvent down. At zero, the subclass supplies a new interval and runs its event, and move
 * points are then spent as for any move. Level is not a DataMember, so PostSerializeFixup must
 * restore it after loading.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Dungeon.Events
{
    [DataContract]
    [KnownType(typeof(SpawnMonster))]
    [KnownType(typeof(TurnCounter))]
    public abstract class Event : TimeEntity
    {
        [DataMember]
        public int TurnsTillEvent;

        protected Level Level { get; private set; }

        public Event(Level level)
        {
            Level = level;
            InitTurnsToEvent(level);
        }

        public void PostSerializeFixup(Level level)
        {
            Level = level;
        }

        private void InitTurnsToEvent(Level level)
        {
            TurnsTillEvent = TurnsBetweenEvent(level);
        }

        public override int MoveSpeed
        {
            get { return Constants.MOVE_SPEED_NORMAL; }
        }


        private void OnThinkComplete()
        {
            SubtractMovePointsForMove();
        }

        protected abstract int TurnsBetweenEvent(Level level);
        protected abstract Task OnEventAsync();

        public override async Task ThinkAsync()
        {
            // The interval is reset before the event runs, so an interval of 1 fires on every
            // call.
            TurnsTillEvent--;
            if (TurnsTillEvent == 0)
            {
                InitTurnsToEvent(Level);
                await OnEventAsync();
            }

            OnThinkComplete();
        }

        public override bool IsActive
        {
            get { return true; }
        }
    }
}
