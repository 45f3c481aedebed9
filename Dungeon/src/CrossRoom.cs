/*
 * Builds a rectangular dungeon room whose four corners may be notched away, sorts its squares into
 * outline, interior and turning-point corner lists, and stamps it onto a Level. AttemptRandomRoom
 * picks a random spot and size and returns null if the spot touches the level edge or anything the
 * generator has already marked as used. MakeRoom first picks a connected target square, then
 * builds the shape and opens a doorway on the wall facing the target. It hands the doorway and
 * target to RoomUtils.ConnectRoomToMap. The shape is fixed in the constructor, and each built
 * square is marked in the shared generator info object.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using Dungeon.MapGenerators;

namespace Dungeon
{
    public class CrossRoom : Room
    {
        /// <summary>
        /// Notch depths for the four corners, two per corner: even slots count cut columns (drawn
        /// below Width) and odd slots count cut rows (drawn below Height). Pairs (0,1), (2,3),
        /// (4,5) and (6,7) belong to the corners at BeginX/BeginY, EndX/BeginY, EndX/EndY and
        /// BeginX/EndY.
        /// </summary>
        private int[] m_cornerIdention = new int[8];
        /// <summary>
        /// Filled in by InitSquaresAndCorners; IsAlmostRectangular is the one that CanBeShop
        /// checks.
        /// </summary>
        private bool IsRectangular, IsAlmostRectangular;

        /// <summary>
        /// Coord, Width and Height are assigned before InitSquaresAndCorners because the shape and
        /// the Begin/End bounds are derived from them.
        /// </summary>
        public CrossRoom(Coord coord, int width, int height, Level level)
        {
            Coord = coord;
            Width = width;
            Height = height;
            InitSquaresAndCorners(level);
        }

        public Coord Coord { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public List<Square> Corners { get; private set; }
        /// <summary>
        /// Integer division rounds the midpoint down: Coord (10, 4) with Width 7 and Height 4 gives
        /// (13, 6).
        /// </summary>
        public Coord Center { get { return new Coord(Coord.X + Width / 2, Coord.Y + Height / 2); } }
        public int BeginX { get { return Coord.X; } }
        /// <summary>
        /// End bounds are inclusive: Coord.X 10 with Width 7 spans columns 10 to 16.
        /// </summary>
        public int EndX { get { return Coord.X + Width - 1; } }
        public int BeginY { get { return Coord.Y; } }
        public int EndY { get { return Coord.Y + Height - 1; } }

        /// <summary>
        /// Same as the overload below, with a condition that accepts every position.
        /// </summary>
        public Coord GetRandomPosOnWall(Random random, Direction dir)
        {
            return GetRandomPosOnWall(random, dir, _ => true);
        }

        /// <summary>
        /// Returns a random outline square on the given edge of the bounding box that is not
        /// flagged DontConnectToLevelThrough and passes condition, or Coord.Nil when no square
        /// qualifies.
        /// </summary>
        public Coord GetRandomPosOnWall(Random random, Direction dir, Func<Coord, bool> condition)
        {
            Coord ans = Coord.Nil;

            IEnumerable<Square> l;
            switch (dir)
            {
                case Direction.Up:
                    l = NonInternalSquares.Where(a => a.Coord.Y == EndY);
                    break;
                case Direction.Down:
                    l = NonInternalSquares.Where(a => a.Coord.Y == BeginY);
                    break;
                case Direction.Left:
                    l = NonInternalSquares.Where(a => a.Coord.X == BeginX);
                    break;
                case Direction.Right:
                    l = NonInternalSquares.Where(a => a.Coord.X == EndX);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("dir");
            }

            List<Square> sqs = l.ToList();
            // A random start plus a cyclic walk tries each candidate exactly once, so a match is
            // found whenever one exists. With no candidates, Next(0) yields 0 and the loop body
            // never runs, giving Nil. The index is advanced before use, so with 4 candidates and a
            // draw of 3 the order is 0, 1, 2, 3.
            int i = random.Next(sqs.Count);
            for (int j = 0; j < sqs.Count; j++)
            {
                i = (i + 1) % sqs.Count;
                ans = sqs[i].Coord;
                if (!sqs[i].DontConnectToLevelThrough && condition(ans))
                    return ans;
            }

            return Coord.Nil;
        }

        public override bool CanBeShop
        {
            get 
            { 
                // Besides the base rule of exactly one entrance, no corner may be notched deeper
                // than one square in both directions.
                return IsAlmostRectangular && base.CanBeShop;
            }
        }
        
        
        /// <summary>
        /// Returns null on any rejection, so the caller can simply retry. Width is drawn from
        /// minWidth up to maxWidth - 1, and equal bounds give minWidth because Next(0) is 0; height
        /// is drawn the same way.
        /// </summary>
        internal static CrossRoom AttemptRandomRoom(Level level, int minWidth, int maxWidth, int minHeight, int maxHeight, bool NeedsConnecting, RoomUtils.IGeneratorSquareInfo info)
        {
            const int x = Constants.LEVEL_X_SIZE;
            const int y = Constants.LEVEL_Y_SIZE;
            Coord roomCoord = new Coord(Util.Random.Next(x), Util.Random.Next(y));
            if (info.IsUsedByLevelGen(roomCoord.X, roomCoord.Y))
                return null;
            int roomWidth = Util.Random.Next(maxWidth - minWidth) + minWidth;
            int roomHeight = Util.Random.Next(maxHeight - minHeight) + minHeight;
            // The room may not reach the last row or column, nor start at row or column 0, which
            // leaves a border around the level. With a level width of 80, X 70 and width 10 give
            // 80 > 79 and are rejected.
            if (roomCoord.X + roomWidth > x - 1) return null;
            if (roomCoord.Y + roomHeight > y - 1) return null;
            if (roomCoord.X == 0) return null;
            if (roomCoord.Y == 0) return null;
            // Scans the footprint grown by one square on every side, so a new room never overlaps
            // or abuts anything the generator has already placed.
            for (int i = roomCoord.X - 1; i <= roomCoord.X + roomWidth; i++)
            {
                for (int j = roomCoord.Y - 1; j <= roomCoord.Y + roomHeight; j++)
                {
                    if (info.IsUsedByLevelGen(i, j))
                        return null;
                }
            }
            return MakeRoom(level, roomCoord, roomWidth, roomHeight, NeedsConnecting, info);
        }

        internal static CrossRoom MakeRoom(Level level, Coord coord, int width, int height, bool NeedsConnecting, RoomUtils.IGeneratorSquareInfo info)
        {
            // The target is chosen before the room is built, so it is an existing level square
            // outside the new room, and it must already be connected.
            Square targetSq = null;
            if (NeedsConnecting)
            {
                targetSq = level.RandomNonWallRoomSquareWithConditions(a => !a.DontConnectToLevelThrough);
                Util.Assert(targetSq.IsConnected);
            }
            CrossRoom room = MakeRoomNoConnect(level, coord, width, height, info);
            // The doorway is opened on the wall facing the target, then RoomUtils links it to the
            // target. Without a target, the room is marked connected directly, which through
            // Room.IsConnected also flags all its squares.
            if (NeedsConnecting)
            {
                Coord wallCoord = room.OpenHoleInWallNearestTarget(level, targetSq.Coord);
                RoomUtils.ConnectRoomToMap(level, room, wallCoord, targetSq.Coord, info);
            }
            else
            {
                room.IsConnected = true;
            }
            return room;
        }

        /// <summary>
        /// Stamps the shape onto the level and marks each square used in info, which is what
        /// AttemptRandomRoom's overlap scan reads later.
        /// </summary>
        private static CrossRoom MakeRoomNoConnect(Level level, Coord coord, int width, int height, RoomUtils.IGeneratorSquareInfo info)
        {
            CrossRoom room = new CrossRoom(coord, width, height, level);
            // Outline squares become walls first; Squares also contains the outline, so the next
            // loop visits them again.
            foreach (Square sq in room.NonInternalSquares)
            {
                level.Squares.MakeNonEmpty(sq);
                sq.MakeWall();
                info.MarkUsedByLevelGen(sq.Coord.X, sq.Coord.Y);
            }

            foreach (Square sq in room.Squares)
            {
                level.Squares.MakeNonEmpty(sq);
                sq.MakeRoom();
                info.MarkUsedByLevelGen(sq.Coord.X, sq.Coord.Y);
            }

            // Turning points of the outline are excluded from doorways, and both
            // GetRandomPosOnWall and OpenHoleInWallNearestTarget respect this.
            foreach (Square sq in room.Corners)
            {
                sq.DontConnectToLevelThrough = true;
            }

            // The whole room is set dark when Util.DX of four times the level depth exceeds 40, so
            // the outcome depends on depth.
            if (Util.DX(level.ID.Depth * 4) > 40)
            {
                foreach (Square sq in room.Squares)
                {
                    sq.IsDark = true;
                }
            }

            return room;
        }

        /// <summary>
        /// Chooses random notch depths and shrinks them until the shape fits. It then classifies
        /// every square of the bounding box as skipped, outline, interior or corner. Must run after
        /// Coord, Width and Height are set.
        /// </summary>
        private void InitSquaresAndCorners(Level level)
        {
            Squares = new List<Square>();
            InternalSquares = new List<Square>();
            NonInternalSquares = new List<Square>();
            Corners = new List<Square>();

            for (int j = 0; j < 8; j++)
            {
                // Initial depth per slot is 0 to Width - 1 for even slots and 0 to Height - 1 for
                // odd slots.
                m_cornerIdention[j] = Util.Random.Next(j % 2 == 0 ? Width : Height);
            }
            // Each pass fixes one violated rule by decrementing one depth, then restarts. The two
            // notches on each side must together leave more than three squares; for example, Width
            // 10 needs slot 0 + slot 2 below 7, so 5 and 4 shrink until the sum is 6. Diagonal
            // notch pairs may not overlap in both axes at once.
            while (true)
            {
                if (m_cornerIdention[0] + m_cornerIdention[2] >= Width - 3)
                {
                    // Decrements whichever depth is nonzero, picking at random when both are; the
                    // other three side checks follow the same pattern.
                    if (m_cornerIdention[0] == 0 || m_cornerIdention[2] != 0 && Util.Random.Next(2) != 0)
                        m_cornerIdention[2]--;
                    else m_cornerIdention[0] -= 1;
                    continue;
                }
                if (m_cornerIdention[4] + m_cornerIdention[6] >= Width - 3)
                {
                    if (m_cornerIdention[4] == 0 || m_cornerIdention[6] != 0 && Util.Random.Next(2) != 0)
                        m_cornerIdention[6]--;
                    else m_cornerIdention[4] -= 1;
                    continue;
                }
                if (m_cornerIdention[1] + m_cornerIdention[7] >= Height - 3)
                {
                    if (m_cornerIdention[1] == 0 || m_cornerIdention[7] != 0 && Util.Random.Next(2) != 0)
                        m_cornerIdention[7] -= 1;
                    else m_cornerIdention[1] -= 1;
                    continue;
                }
                if (m_cornerIdention[3] + m_cornerIdention[5] >= Height - 3)
                {
                    if (m_cornerIdention[3] == 0 || m_cornerIdention[5] != 0 && Util.Random.Next(2) != 0)
                        m_cornerIdention[5]--;
                    else m_cornerIdention[3] -= 1;
                    continue;
                }

                // The BeginX/BeginY and EndX/EndY notches may not both exceed the width and height
                // budgets, and one of their four depths is reduced at random until they don't.
                if (m_cornerIdention[0] + m_cornerIdention[4] >= Width - 3 && 
                    m_cornerIdention[1] + m_cornerIdention[5] >= Height - 3)
                {
                    switch (Util.Random.Next(4))
                    {
                        case 0: m_cornerIdention[0] -= 1; break;
                        case 1: m_cornerIdention[4] -= 1; break;
                        case 2: m_cornerIdention[1] -= 1; break;
                        case 3: m_cornerIdention[5]--; break;
                    }
                    continue;
                }
                // The loop ends once the other diagonal pair (EndX/BeginY and BeginX/EndY) fits in
                // at least one axis. Otherwise one of its depths is reduced and all checks run
                // again.
                if (m_cornerIdention[2] + m_cornerIdention[6] < Width - 3 || 
                    m_cornerIdention[3] + m_cornerIdention[7] < Height - 3)
                    break;

                switch (Util.Random.Next(4))
                {
                    case 0: m_cornerIdention[2]--; break;
                    case 1: m_cornerIdention[6]--; break;
                    case 2: m_cornerIdention[3] -= 1; break;
                    case 3: m_cornerIdention[7] -= 1; break;
                }
            }
            // A notch with one zero depth removes no squares, so IsRectangular stays true only
            // when every corner has a zero depth. IsAlmostRectangular tolerates notches that are
            // at most one square deep in either direction.
            IsRectangular = true;
            IsAlmostRectangular = true;
            for (int j = 0; j < 4; j++)
            {
                if (m_cornerIdention[j * 2] != 0 && m_cornerIdention[j * 2 + 1] != 0)
                {
                    IsRectangular = false;
                }
                if (m_cornerIdention[j * 2] > 1 && m_cornerIdention[j * 2 + 1] > 1)
                {
                    IsAlmostRectangular = false;
                }
            }

            // Walks the bounding box. Continue drops squares inside a notch, and the flags record
            // whether a square lies on the outline and whether the outline turns there.
            for (int i = this.Coord.X; i < this.Coord.X + Width; i++)
            {
                for (int j = this.Coord.Y; j < this.Coord.Y + Height; j++)
                {
                    bool isNonInternalSquare = false;
                    bool isCornerSquare = false;
                    // BeginX/BeginY notch: columns left of it keep only rows from its edge onward,
                    // with the edge row as wall. Its own boundary column is wall up to the edge
                    // row, with corners at both ends.
                    if (i < BeginX + m_cornerIdention[0])
                    {
                        if (j >= BeginY + m_cornerIdention[1])
                        {
                            if (j == BeginY + m_cornerIdention[1])
                            {
                                isNonInternalSquare = true;
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (i == BeginX + m_cornerIdention[0])
                    {
                        if (j <= BeginY + m_cornerIdention[1])
                        {
                            isNonInternalSquare = true;
                        }
                        if (j == BeginY + m_cornerIdention[1] || j == BeginY)
                        {
                            isCornerSquare = true;
                        }
                    }
                    else if (i > EndX - m_cornerIdention[2])
                    {
                        if (j >= BeginY + m_cornerIdention[3])
                        {
                            if (j == BeginY + m_cornerIdention[3])
                            {
                                isNonInternalSquare = true;
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (i == EndX - m_cornerIdention[2])
                    {
                        if (j <= BeginY + m_cornerIdention[3])
                        {
                            isNonInternalSquare = true;
                        }
                        if (j == BeginY + m_cornerIdention[3] || j == BeginY)
                        {
                            isCornerSquare = true;
                        }
                    }
                    // Same handling for the notches on the EndY side, which can also drop a square
                    // the first block kept.
                    if (i < BeginX + m_cornerIdention[6])
                    {
                        if (j <= EndY - m_cornerIdention[7])
                        {
                            if (j == EndY - m_cornerIdention[7])
                            {
                                isNonInternalSquare = true;
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (i == BeginX + m_cornerIdention[6])
                    {
                        if (j >= EndY - m_cornerIdention[7])
                        {
                            isNonInternalSquare = true;
                        }
                        if (j == EndY - m_cornerIdention[7] || j == EndY)
                        {
                            isCornerSquare = true;
                        }
                    }
                    else if (i > EndX - m_cornerIdention[4])
                    {
                        if (j <= EndY - m_cornerIdention[5])
                        {
                            if (j == EndY - m_cornerIdention[5])
                            {
                                isNonInternalSquare = true;
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (i == EndX - m_cornerIdention[4])
                    {
                        if (j >= EndY - m_cornerIdention[5])
                        {
                            isNonInternalSquare = true;
                        }
                        if (j == EndY - m_cornerIdention[5] || j == EndY)
                        {
                            isCornerSquare = true;
                        }
                    }
                    // Bounding-box edges are always outline. On the BeginX and EndX columns, the
                    // rows where a notch edge meets them are corners; with zero depths these fall
                    // on the box corners.
                    if (i == BeginX)
                    {
                        isNonInternalSquare = true;
                        if (j == BeginY + m_cornerIdention[1] || j == EndY - m_cornerIdention[7])
                        {
                            isCornerSquare = true;
                        }
                    }
                    else if (i == EndX)
                    {
                        isNonInternalSquare = true;
                        if (j == BeginY + m_cornerIdention[3] || j == EndY - m_cornerIdention[5])
                        {
                            isCornerSquare = true;
                        }
                    }
                    else
                        if (j == BeginY || j == EndY)
                        {
                            isNonInternalSquare = true;
                        }
                    // Every kept square lands in Squares and in exactly one of the outline or
                    // interior lists; each corner square is also an outline square.
                    Square sq = level.GetSquareCreateIfNeeded(i, j);
                    if (isNonInternalSquare)
                    {
                        NonInternalSquares.Add(sq);
                    }
                    else
                    {
                        InternalSquares.Add(sq);
                    }
                    if (isCornerSquare)
                    {
                        Corners.Add(sq);
                    }

                    this.Squares.Add(sq);
                }
            }
        }

        /// <summary>
        /// Opens a doorway on the wall facing coordTarget and returns its position. A random axis
        /// is tried first and the other axis second. On each, the side is chosen by comparing room
        /// bounds with the target: BeginX 10, EndX 20 and target X 5 give Left, while target X 25
        /// gives Right.
        /// </summary>
        public Coord OpenHoleInWallNearestTarget(Level level, Coord coordTarget)
        {
            var coordOfWallSquare = Center;
            bool isHorizontal = Util.Random.Next(2) == 0;
            Direction direction = Direction.None;
            for (int j = 0; j < 2; j++)
            {
                if (isHorizontal)
                {
                    if (EndX > coordTarget.X)
                    {
                        direction = Direction.Left;
                    }
                    else if (BeginX < coordTarget.X)
                    {
                        direction = Direction.Right;
                    }
                    else if (EndY > coordTarget.Y)
                    {
                        direction = Direction.Down;
                    }
                    else if (BeginY < coordTarget.Y)
                    {
                        direction = Direction.Up;
                    }
                    else
                        throw new Exception();
                }
                else
                {
                    if (EndY > coordTarget.Y)
                    {
                        direction = Direction.Down;
                    }
                    else if (BeginY < coordTarget.Y)
                    {
                        direction = Direction.Up;
                    }
                    else if (EndY > coordTarget.X)
                    {
                        direction = Direction.Left;
                    }
                    else if (BeginX < coordTarget.X)
                    {
                        direction = Direction.Right;
                    }
                    else
                        throw new Exception();
                }
                // Candidates must also be squares that the level itself has not flagged
                // DontConnectToLevelThrough.
                coordOfWallSquare = GetRandomPosOnWall(Util.Random, direction, 
                    pos => !level.GetExistingSquare(pos).DontConnectToLevelThrough);
                // A Nil result on the first axis falls through to the other axis. On the second
                // axis, the position must map to a real square or an exception is thrown, so the
                // loop ends only by break or throw.
                if (j != 0 || !coordOfWallSquare.IsNil())
                {
                    if (!level.GetSquareCreateIfNeeded(coordOfWallSquare).IsNil)
                    {
                        break;
                    }
                    else if (j == 1)
                    {
                        throw new Exception();
                    }
                }
                isHorizontal = !isHorizontal;
            }

            // The chosen wall square becomes a corridor with a doorway tile for its direction. Its
            // coordinate is returned to MakeRoom, which passes it to RoomUtils.ConnectRoomToMap.
            var sqCorridor = level.GetExistingSquare(coordOfWallSquare);
            sqCorridor.MakeCorridor();
            sqCorridor.Tile = RoomUtils.DoorwayTileFromDir(direction);
            return coordOfWallSquare;
        }
    }
}
