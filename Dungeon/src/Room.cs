/*
 * Base for rooms built from three square lists that subclasses fill: Squares for the whole room,
 * InternalSquares for the floor and NonInternalSquares for the outline. An entrance is any outline
 * square that is no longer a wall. Entrance counting, random entrance picks and the shop test all
 * rely on that rule.
 */
using System.Linq;
using System;
using System.Collections.Generic;

namespace Dungeon
{
    public abstract class Room
    {
        public List<Square> Squares { get; protected set; }

        public List<Square> InternalSquares { get; protected set; }
        protected List<Square> NonInternalSquares { get; set; }

        /// <summary>
        /// Requires exactly one entrance; subclasses may add conditions.
        /// </summary>
        public virtual bool CanBeShop
        {
            get { return CountEntrances() == 1; }
        }

        public int CountEntrances()
        {
            int count = 0;
            foreach (Square sq in NonInternalSquares)
            {
                if (!sq.IsWall)
                    ++count;
            }

            return count;
        }

        public IEnumerable<Square> Entrances()
        {
            return NonInternalSquares.Where(a => !a.IsWall);
        }

        public Square GetRandomEntrance()
        {
            List<Square> validSquares = new List<Square>(NonInternalSquares.Where(sq => !sq.IsWall));
            if (validSquares.Count == 0)
            {
                return null;
            }
            else
            {
                return validSquares[Util.Random.Next(validSquares.Count)];
            }
        }

        public bool IsInInternalRoom(Coord pos)
        {
            return InternalSquares.Any(a => a.Coord.Equals(pos));
        }

        /// <summary>
        /// Expects a nonempty interior: on an empty list, Next(0) is 0 and indexing throws.
        /// </summary>
        public Square GetRandomInternalSquareInRoom()
        {
            return InternalSquares[Util.Random.Next(InternalSquares.Count)];
        }

        private bool _IsConnected = false;
        /// <summary>
        /// Changing the flag copies it to every square of the room. Assigning the current value
        /// does nothing, so squares changed elsewhere are not resynced.
        /// </summary>
        public bool IsConnected
        {
            get { return _IsConnected; }
            set
            {
                if (_IsConnected != value)
                {
                    _IsConnected = value;
                    foreach (Square sq in Squares)
                    {
                        sq.IsConnected = value;
                    }
                }
            }
        }
    }
}
