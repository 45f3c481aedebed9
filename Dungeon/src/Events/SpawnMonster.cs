/*
 * Periodically drops a random monster, allowing groups, onto the level. In the end game the
 * interval is 30 to 50 and the monster is placed near the up stairs. Otherwise the interval is 150
 * to 200 at depth 3 or shallower and 100 to 150 deeper.
 */
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Dungeon.Features;

namespace Dungeon.Events
{
    [DataContract]

    public class SpawnMonster : Event
    {
        public SpawnMonster(Level level) : base (level) 
        {}

        protected override int TurnsBetweenEvent(Level level)
        {
            if (level.World.IsInEndGame)
                return Util.RandomBetween(30,50);
            if (level.ID.Depth <= 3)
                return Util.RandomBetween(150,200);
            return Util.RandomBetween(100,150);
        }

        protected async override Task OnEventAsync()
        {
            var mon = Level.NewRandomMonster();
            Square anSquare = null;
            if (Level.World.IsInEndGame)
            {
                var up = Level.FindUpStairs();
                if (up != null && up.Square != null && !up.Square.IsNil)
                    anSquare = Level.RandomClosestEmptySquare(up.Square.Coord);
            }
            // Also reached in the end game when there are no usable up stairs or no empty square
            // near them; the fallback square must be enterable and at least 7 DumbDistance from
            // the player.
            if (anSquare == null)
                anSquare = Level.RandomNonWallRoomSquareWithConditions(sq2 =>
                                sq2.CanMoveInto
                                && (sq2.Coord.DumbDistance(Level.World.Player.Coord) >= 7)
                        );

            // If no square qualifies, the generated monster is never created.
            if (anSquare != null)
            {
                mon.Create(anSquare.Coord, Level,
                    Monster.MonsterGenerationType.AllowGroups);
            }
        }
    }
}
