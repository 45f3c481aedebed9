/*
 * Builds rectangular rooms for level generation and answers geometry questions about them. A
 * random attempt picks a position and size. It rejects any that passes the size limit, touches the
 * map edge or overlaps squares the generator has already used, and otherwise digs the room. When a
 * connection is wanted, a connected target square is chosen first; the room is then dug, a doorway
 * is opened in the wall facing the target and a corridor is dug to it. Otherwise the room counts
 * as connected as it stands.
 */
using Dungeon.Features;
using Dungeon.MapGenerators;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dungeon
{
    public class RectangularRoom : Room
    {
        #region Creation

        /// <summary>
        /// Tries to create a random room in the level. Returns null iff it fails
        /// </summary>
        internal static RectangularRoom AttemptRandomRoom(Level level, int minWidth, int maxWidth, int minHeight, int maxHeight, bool NeedsConnecting, RoomUtils.IGeneratorSquareInfo info)
        {
            // create a random coordinate and size. note, it can exceed the dungeon at times and is then rejected
            Coord c = new Coord(Util.Random.Next(Constants.LEVEL_X_SIZE), Util.Random.Next(Constants.LEVEL_Y_SIZE));
            // Early rejection: if the origin is already taken, there is no need to roll a size.
            if (info.IsUsedByLevelGen(c.X, c.Y))
                return null;

            // Next(max - min) + min yields min up to max - 1; e.g. min 4 and max 8 give sizes 4 to
            // 7, and equal bounds give exactly min.
            int width = Util.Random.Next(maxWidth - minWidth) + minWidth;
            int height = Util.Random.Next(maxHeight - minHeight) + minHeight;

            // make sure it fits on the dungeon suraface (since it's a room, should leave at least a single wall around)
            if (c.X + width > 28 || c.Y + height > 28)
                return null; // not acceptable. try again

            // make sure there are no walls around this
            if (c.X == 0 || c.Y == 0)
                return null;

            // Scans a one-square border on every side as well as the room itself; e.g. origin X 3
            // with width 5 checks columns 2 to 8, so the new room never touches anything already
            // marked.
            for (int x = c.X - 1; x <= c.X + width; x++)
                for (int y = c.Y - 1; y <= c.Y + height; y++)
                    if (info.IsUsedByLevelGen(x, y))
                        return null;

            return MakeRoom(level, c, width, height, NeedsConnecting, info);
        }

        internal static RectangularRoom MakeRoom(Level level, Coord coord, int width, int height, bool NeedsConnecting, RoomUtils.IGeneratorSquareInfo info)
        {
            Square squareConnectTo = null;
            if (NeedsConnecting)
            {
                // dig a connection to a random existing room to this square, else we will get loose rooms
                squareConnectTo = level.RandomNonWallRoomSquareWithConditions((a) => !a.DontConnectToLevelThrough);
                // The target is picked before the room is dug and must already be connected, so
                // the new room joins the connected part of the level.
                Util.Assert(squareConnectTo.IsConnected);
            }


            // make the room (dig) and mark its corners DontConnectToLevelThrough,
            // so nothing connects to the level through them
            var room = MakeRoomNoConnect(level, coord, width, height, info);


            if (NeedsConnecting)
            {
                // open a random hole to the rest of the dungeon
                var NewRoomDoor = room.OpenHoleInWallNearestTarget(level, squareConnectTo.Coord);
                // dig a corridor from the door to the rest of the dungeon.
                // no need to create a doorway, since we already did it above
                RoomUtils.ConnectRoomToMap(level, room, NewRoomDoor, squareConnectTo.Coord, info);
            }
            else
            {
                // Without a connection there is no corridor to dig, so the room is flagged
                // connected directly.
                room.IsConnected = true;
            }


            return room;
        }

        private static RectangularRoom MakeRoomNoConnect(Level level, Coord coord, int width, int height, RoomUtils.IGeneratorSquareInfo info)
        {
            var ret = new RectangularRoom(coord, width, height, level);

            RoomUtils.WallRect(level, coord, width, height, info);

            foreach (var s in ret.Squares)
            {
                // Digg room
                level.Squares.MakeNonEmpty(s);
                s.MakeRoom();

                // Marking each dug square lets the border scan in later AttemptRandomRoom calls
                // keep other rooms off this one.
                info.MarkUsedByLevelGen(s.Coord.X, s.Coord.Y);
            }

            foreach (var s in ret.Corners)
            {
                // Corners are excluded as connection points: both the hole search in
                // OpenHoleInWallNearestTarget and the target choice in MakeRoom read this flag.
                s.DontConnectToLevelThrough = true;
            }

            // Darkness applies to the whole room or to none of it, decided by comparing DX of four
            // times the level depth against 40.
            if (Util.DX(level.ID.Depth * 4) > 40)
            {
                foreach (var sq in ret.Squares)
                {
                    sq.IsDark = true;
                }
            }


            return ret;
        }
        public RectangularRoom(Coord coord, int width, int height, Level level)
        {
            this.Coord = coord;
            this.Width = width;
            this.Height = height;
            InitSquaresAndCorners(level);
        }

        public Coord OpenHoleInWallNearestTarget(Level level, Coord coordTarget)
        {
            Coord hole = Center;
            // Randomly decides whether the horizontal or vertical side toward the target is tried
            // first; the second try swaps the order.
            bool xfirst = Util.Random.Next(2) == 0;
            var direction = Direction.None;

            for (int tries = 0; tries < 2; tries++)
            {
                if (xfirst)
                {
                    // The first comparison that holds picks the wall; e.g. with EndX 10 and target
                    // X 3, Left is chosen and the hole lands on column BeginX.
                    if (EndX > coordTarget.X) direction = Direction.Left;
                    else if (BeginX < coordTarget.X) direction = Direction.Right;
                    else if (EndY > coordTarget.Y) direction = Direction.Down;
                    else if (BeginY < coordTarget.Y) direction = Direction.Up;
                    else throw new Exception();
                }
                else
                {
                    if (EndY > coordTarget.Y) direction = Direction.Down;
                    else if (BeginY < coordTarget.Y) direction = Direction.Up;
                    else if (EndX > coordTarget.X) direction = Direction.Left;
                    else if (BeginX < coordTarget.X) direction = Direction.Right;
                    else throw new Exception();
                }

                hole = GetRandomPosOnWall(Util.Random, direction,
                    (pos) => !level.GetExistingSquare(pos).DontConnectToLevelThrough);
                // A Nil hole on the first try means no usable position on that wall, so the loop
                // moves on to the swapped axis. On the second try, a square that is Nil throws.
                if (tries != 0 || !hole.IsNil())
                {
                    if (!level.GetSquareCreateIfNeeded(hole).IsNil)
                    {
                        break;
                    }
                    else
                    {
                        if (tries == 1)
                            throw new Exception();
                    }
                }

                xfirst = !xfirst;
            }

            var square = level.GetExistingSquare(hole);
            // The wall square becomes walkable, and its tile shows a doorway oriented by the
            // chosen direction.
            square.MakeCorridor();
            square.Tile = RoomUtils.DoorwayTileFromDir(direction);

            return hole;
        }

        void InitSquaresAndCorners(Level level)
        {
            var squares = new List<Square>();
            var interns = new List<Square>();
            NonInternalSquares = new List<Square>();
            // Squares are gathered column by column; e.g. width 4 and height 3 give 12 squares, 10
            // on the border ring and 2 internal.
            for (int x = Coord.X; x < Coord.X + Width; x++)
                for (int y = Coord.Y; y < Coord.Y + Height; y++)
                {
                    var square = level.GetSquareCreateIfNeeded(x, y);

                    if (x == Coord.X || y == Coord.Y || x == Coord.X + Width - 1 || y == Coord.Y + Height - 1)
                        NonInternalSquares.Add(square);
                    else
                        interns.Add(square);

                    squares.Add(square);
                }
            this.Squares = squares;
            InternalSquares = interns;

            var corners = new List<Square>(4);
            // Corner order is origin, (X, EndY), (EndX, EndY), then (EndX, Y).
            corners.Add(level.GetSquareCreateIfNeeded(Coord.X, Coord.Y));
            corners.Add(level.GetSquareCreateIfNeeded(Coord.X, Coord.Y + Height - 1));
            corners.Add(level.GetSquareCreateIfNeeded(Coord.X + Width - 1, Coord.Y + Height - 1));
            corners.Add(level.GetSquareCreateIfNeeded(Coord.X + Width - 1, Coord.Y));
            Corners = corners;
        }
        #endregion
        public List<Square> Corners { get; private set; }

        /// <summary>
        /// Integer division rounds down: origin X 10 with width 5 gives center X 12.
        /// </summary>
        public Coord Center { get { return new Coord(Coord.X + Width / 2, Coord.Y + Height / 2); } }
        public int BeginX { get { return Coord.X; } }
        /// <summary>
        /// End coordinates are inclusive: the last column or row the room covers.
        /// </summary>
        public int EndX { get { return Coord.X + Width - 1; } }
        public int BeginY { get { return Coord.Y; } }
        public int EndY { get { return Coord.Y + Height - 1; } }

        public Coord GetRandomPosOnWall(Random random, Direction dir)
        {
            return GetRandomPosOnWall(random, dir, (_) => true);
        }

        public Coord GetRandomPosOnWall(Random random, Direction dir, Func<Coord, bool> condition)
        {
            Coord c = Coord.Nil;
            int max;
            switch (dir)
            {
                // Subtracting 2 leaves out the wall's two corner squares. A width or height of 2
                // gives max 0 and thus Nil, while 1 makes random.Next throw on the negative bound.
                case Direction.Up: case Direction.Down: max = Width - 2; break;
                case Direction.Left: case Direction.Right: max = Height - 2; break;
                default: throw new NotImplementedException();
            }
            var start = random.Next(max);
            for (int ii = 0; ii < max; ii++)
            {
                // The index is advanced before use, so the scan starts one past the random start
                // and wraps, visiting each non-corner position once; e.g. max 4 and start 2 check
                // 3, 0, 1, 2.
                start = (start + 1) % max;

                switch (dir)
                {
                    // Up places the hole on the EndY row and Down on the BeginY row; the + 1 skips
                    // the corner.
                    case Direction.Up: c = new Coord(start + Coord.X + 1, EndY); break;
                    case Direction.Down: c = new Coord(start + Coord.X + 1, BeginY); break;
                    case Direction.Left: c = new Coord(BeginX, start + Coord.Y + 1); break;
                    case Direction.Right: c = new Coord(EndX, start + Coord.Y + 1); break;
                    default: throw new NotImplementedException();
                }
                if (condition(c))
                    return c;

            }

            // Nil means no non-corner position on that wall met the condition.
            return Coord.Nil;
        }

        public Coord Coord { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
