/*
 * Base for every actor the game loop times, including player classes, monsters and events, which
 * all share one movement budget. Points are earned by adding MoveSpeed and spent 12 at a time, and
 * HasMovesLeft tells whether a full action is left. The KnownType list lets data contract
 * serialization restore the listed concrete subclasses.
 */
using System.Threading.Tasks;
using Dungeon.Monsters;
using Dungeon.Events;
using System.Runtime.Serialization;

namespace Dungeon
{
    [DataContract]
    [KnownType(typeof(Fighter))]
    [KnownType(typeof(Mage))]
    [KnownType(typeof(Priest))]
    [KnownType(typeof(OrcShaman))]
    [KnownType(typeof(Enemy))]
    [KnownType(typeof(ExplodingEnemy))]
    [KnownType(typeof(HidingEnemy))]
    [KnownType(typeof(SplittingEnemy))]
    [KnownType(typeof(ShopKeeper))]
    [KnownType(typeof(HillOrc))]
    [KnownType(typeof(MordorOrc))]
    [KnownType(typeof(Ogre))]
    [KnownType(typeof(Knight))]
    [KnownType(typeof(Goblin))]
    [KnownType(typeof(Hobbit))]
    [KnownType(typeof(Gnome))]
    [KnownType(typeof(Unicorn))]
    [KnownType(typeof(AcidBlob))]
    [KnownType(typeof(Dragon))]
    [KnownType(typeof(Solsavex))]
    [KnownType(typeof(RatKing))]
    [KnownType(typeof(QueenBee))]
    [KnownType(typeof(Ranger))]
    [KnownType(typeof(YellowLight))]
    [KnownType(typeof(KeystoneKop))]

    [KnownType(typeof(TurnCounter))]
    [KnownType(typeof(SpawnMonster))]
    [KnownType(typeof(Event))]
    public abstract class TimeEntity
    {
        #region Blank Constructor

        public TimeEntity()
        {
            // Starts at 12, exactly enough for one action.
            MovePoints = 12;
        }

        #endregion

        #region MovePoints

        /// <summary>
        /// Exposes the privately set MovePoints to data contract serialization under the name
        /// "MovePoints"; it is how a saved budget is restored.
        /// </summary>
        [DataMember(Name="MovePoints")]
        public int SerializeMovePoints
        {
            get
            {
                return MovePoints;
            }
            set
            {
                MovePoints = value;
            }
        }

        public int MovePoints { get; private set; }
        public bool HasMovesLeft
        {
            get
            {
                Util.Assert(MovePoints >= 0);
                // Integer division counts whole 12-point actions: 11 points gives 0 and false, 24
                // gives 2 and true; an inactive entity is false whatever its points.
                return IsActive && (MovePoints / 12) > 0;
            }
        }

        public void AddMovePointsForMoveSpeed()
        {
            // Each call adds the current MoveSpeed once; with a speed of 6, two calls are needed
            // before 12 points allow one action.
            MovePoints += MoveSpeed;
            Logging.Log(Logging.Component.GameLoop, "Add Move Points - {1} - {0}", this, MovePoints);
        }
        #endregion

        protected void SubtractMovePointsForMove()
        {
            MovePoints -= 12;
            Logging.Log(Logging.Component.GameLoop, "Subtract Move Points {1} - {0}", this, MovePoints);
            Util.Assert(MovePoints >= 0);
        }

        public abstract Task ThinkAsync();
        public abstract bool IsActive { get; }

        public abstract int MoveSpeed { get; }
    }
}
