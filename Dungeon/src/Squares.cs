/*
 * Stores a level's grid of squares sparsely in dictionaries keyed by coordinate hash instead of in
 * a full array. Squares with content live in the non-empty map, which alone is serialized, counted
 * and enumerated. Squares fetched with GetSquareCreateIfNeeded are created lazily in a separate
 * empty map and move across only through MakeNonEmpty. Every out-of-range coordinate returns one
 * shared nil square. After loading, PostSerializeFixup must supply the owning level, and most
 * IList members throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dungeon;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.ComponentModel;

namespace Dungeon
{  
    [DataContract]
    public class Squares : System.Collections.IList, IEnumerable<Square>, INotifyPropertyChanged
    {
        /// <summary>
        /// Both maps use the same coordinate-hash key; a square moves from the empty map to the
        /// non-empty one and should sit in only one of them.
        /// </summary>
        Dictionary<int, Square> _EmptySquares;
        Dictionary<int, Square> _NonEmptySquares;
        Square _nilSquare;

        private Dictionary<int, Square> EmptySquares
        {
            get
            {
                // Created on first use because DataContractSerializer skips constructors, which
                // leaves the fields null after loading.
                if( _EmptySquares == null )
                {
                    _EmptySquares = new Dictionary<int, Square>(this.SizeX * this.SizeY);
                }
                return _EmptySquares;
            }
        }

        /// <summary>
        /// Only non-empty squares are written, under the name Squares; empty ones are simply
        /// re-created on demand after loading.
        /// </summary>
        [DataMember(Name = "Squares")]
        public List<Square> SerializeNonEmptySquares
        {
            get
            {
                List<Square> squares = new List<Square>(NonEmptySquares.Count);

                foreach (Square s in NonEmptySquares.Values)
                {
                    squares.Add(s);
                }

                return squares;
            }
            set
            {
                NonEmptySquares = new Dictionary<int, Square>(this.SizeX * this.SizeY);
                foreach( var sq in value)
                {
                    // Keyed by the coordinate hash, the same key GetSquareCreateIfNeeded builds
                    // from x and y; Dictionary.Add throws on a repeated coordinate.
                    NonEmptySquares.Add(sq.Coord.GetHashCode(), sq);
                }
            }
        }
        private Dictionary<int, Square> NonEmptySquares
        {
            get
            {
                if( _NonEmptySquares == null )
                {
                    _NonEmptySquares = new Dictionary<int, Square>(this.SizeX * this.SizeY);
                }
                return _NonEmptySquares;
            }
            set
            {
                _NonEmptySquares = value;
            }
        }


        private Square nilSquare
        {
            get
            {
                if (_nilSquare == null)
                {
                    // A single sentinel with Coord.Nil, no level and IsNil set; because it is
                    // shared, any change made to it shows up for every out-of-range lookup.
                    _nilSquare = new Square(Coord.Nil, null) { Tile = ETile.Empty, IsNil = true };
                }

                return _nilSquare;
            }
        }

        Square CreateEmptySquare(Coord coord, Level level)
        {
            return new Square(coord, level) { Tile = ETile.Empty };
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Count comes from the non-empty map, so raise this after moving squares into it.
        /// </summary>
        public void NotifyCountChanged()
        {
            NotifyPropertyChanged("Count");
        }

        /// <summary>
        /// The grid size is saved under the names X and Y; the bounds checks and the dictionary
        /// capacities depend on it.
        /// </summary>
        [DataMember(Name = "X")]
        public int SerializeSizeX
        {
            get
            {
                return this.SizeX;
            }
            set
            {
                this.SizeX = value;
            }
        }

        [DataMember(Name = "Y")]
        public int SerializeSizeY
        {
            get
            {
                return this.SizeY;
            }
            set
            {
                this.SizeY = value;
            }
        }

        int SizeX;
        int SizeY;
        Level Level;

        public Squares(int sizeX, int sizeY, Level level)
        {
            this.SizeX = sizeX;
            this.SizeY = sizeY;
            this.Level = level;
        }

        /// <summary>
        /// Level is not a data member, so it stays null after loading until this sets it; squares
        /// created afterwards receive this level.
        /// </summary>
        public void PostSerializeFixup(Level level)
        {
            this.Level = level;
        }

        /// <summary>
        /// The pathfinder is built over this collection and reads squares through it.
        /// </summary>
        public SpatialAStar<AStarOptions> LoadASStar()
        {
            return new SpatialAStar<AStarOptions>(this);
        }

        /// <summary>
        /// Acts only while the square's tile still equals ETile's default value; removing a missing
        /// key is harmless, but Add throws if the coordinate is already non-empty.
        /// </summary>
        public void MakeNonEmpty(Square sq)
        {
            if (sq.Tile == default(ETile))
            {
                int hashCode = sq.Coord.GetHashCode();
                EmptySquares.Remove(hashCode);
                NonEmptySquares.Add(hashCode, sq);
            }
        }

        /// <summary>
        /// Lookup order is bounds, then the non-empty map, then the empty map, and only then
        /// creation; on a 10x10 grid a first call for (3,4) creates and caches an empty square, and
        /// a second call returns that same instance.
        /// </summary>
        public Square GetSquareCreateIfNeeded(int x, int y)
        {
            if( x < 0 || x >= SizeX || y < 0 || y >= SizeY )
            {
                return nilSquare;
            }

            Square toReturn;
            int hashCode = Coord.GetHashCode(x, y);

            if( NonEmptySquares.TryGetValue(hashCode, out toReturn) )
            {
                return toReturn;
            }

            if( EmptySquares.TryGetValue(hashCode, out toReturn) )
            {
                return toReturn;
            }

            toReturn = CreateEmptySquare(new Coord(x, y), this.Level);
            EmptySquares.Add(hashCode, toReturn);

            return toReturn;
        }

        /// <summary>
        /// Unlike GetSquareCreateIfNeeded, this never creates anything: squares that exist only in
        /// the empty map also come back as the nil square.
        /// </summary>
        public Square GetExistingSquare(int x, int y)
        {
            if( x < 0 || x >= SizeX || y < 0 || y >= SizeY )
            {
                return nilSquare;
            }

            Square toReturn;
            if (NonEmptySquares.TryGetValue(Coord.GetHashCode(x, y), out toReturn ) )
            {
                return toReturn;
            }

            return nilSquare;
        }

        #region IList Members

        public int Add(object value)
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        public bool Contains(object value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Row-major index y * SizeX + x, so (3,4) on a grid 10 wide gives 43; the assert fires
        /// before the index is computed.
        /// </summary>
        public int IndexOf(object value)
        {
            Util.Assert(false);
            Square sq = value as Square;
            Coord c = sq.Coord;

            return c.Y * this.SizeX + sq.Coord.X;
        }

        public void Insert(int index, object value)
        {
            throw new NotImplementedException();
        }

        public bool IsFixedSize
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsReadOnly
        {
            get { throw new NotImplementedException(); }
        }

        public void Remove(object value)
        {
            throw new NotImplementedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotImplementedException();
        }

        public object this[int index]
        {
            get
            {
                Util.Assert(false); //Use the indexer with x and y
                // The inverse of IndexOf: index 43 on a grid 10 wide gives x = 43 % 10 = 3 and y =
                // 43 / 10 = 4.
                return GetSquareCreateIfNeeded(index % SizeX, index / SizeX);
            }
            set
            {
                Util.Assert(false); //Not really an error. just cant call this.
            }
        }

        #endregion

        #region ICollection Members

        public void CopyTo(Array array, int index)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Counts only non-empty squares, not SizeX * SizeY.
        /// </summary>
        public int Count
        {
            get
            {
                return NonEmptySquares.Count;
            }
        }

        public bool IsSynchronized
        {
            get { throw new NotImplementedException(); }
        }

        public object SyncRoot
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Yields only non-empty squares, in dictionary order rather than grid order.
        /// </summary>
        public IEnumerator<Square> GetEnumerator()
        {
            return this.NonEmptySquares.Values.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        #endregion
    }
}
