/*
 * Carves rooms, walls and corridors into a Level during generation. IGeneratorSquareInfo records
 * which coordinates generation has already claimed, so later walls stop at claimed cells.
 * AttemptSplitRoom reserves a room of double size, divides it with a shared wall that has one
 * door, and can join one half to the existing connected map. ConnectRoomToMap does that joining
 * with an A* corridor that stops as soon as it meets an already connected square. DrawWall is the
 * primitive that both the splitter and WallRect build on.
 */
using System;
using System.Collections.Generic;
using Dungeon.Features;

namespace Dungeon.MapGenerators
{
    static class RoomUtils
    {
        /// <summary>
        /// Supplied by the calling generator; DrawWall checks and marks it, and ConnectRoomToMap
        /// marks each corridor square it carves.
        /// </summary>
        internal interface IGeneratorSquareInfo
        {
            bool IsUsedByLevelGen(int x, int y);
            void MarkUsedByLevelGen(int x, int y);
        }

        /// <summary>
        /// Both out rooms are null when no space for the doubled room is found, so callers must
        /// check them. When NeedsConnecting is set, the target square is picked before carving, so
        /// it must already be connected, which the assert checks.
        /// </summary>
        public static void AttemptSplitRoom(Level level, int minWidth, int maxWidth, int minHeight, int maxHeight, bool NeedsConnecting, IGeneratorSquareInfo info, out RectangularRoom room1, out RectangularRoom room2)
        {
            bool splitHorizontal = Util.PercentChance(50);


            room1 = room2 = null;
            Square toConnect = null;
            if (NeedsConnecting)
            {
                toConnect = level.RandomNonWallRoomSquareWithConditions(a => !a.DontConnectToLevelThrough);
                Util.Assert(toConnect.IsConnected);
            }

            // The room is doubled along the split axis so that each half can still reach the
            // minimum size.
            RectangularRoom original = RectangularRoom.AttemptRandomRoom(level,
                splitHorizontal ? minWidth * 2 : minWidth,
                splitHorizontal ? maxWidth * 2 : maxWidth,
                !splitHorizontal ? minHeight * 2 : minHeight,
                !splitHorizontal ? maxHeight * 2 : maxHeight, false, info);
            if (original == null)
                return;

            original.IsConnected = false;

            Coord coordDoor;
            if (splitHorizontal)
            {
                // The two rooms share the dividing column, so room2 starts at width1 - 1. For
                // example original x=10, width 12, width1 5 gives room1 x10-14 and room2 x14-21,
                // width 8.
                int width1 = Util.RandomBetween(minWidth, original.Width - minWidth);
                room1 = new RectangularRoom(original.Coord, width1, original.Height, level);
                room2 = new RectangularRoom(new Coord(original.Coord.X + width1 - 1, original.Coord.Y), original.Width - width1 + 1, original.Height, level);

                coordDoor = room1.GetRandomPosOnWall(Util.Random, Direction.Right);

                // Drawn with onlyIfNotUsed false so the divider overwrites squares already claimed
                // by the original room. Every divider square except the door is flagged so later
                // corridors cannot enter through it.
                DrawWall(level, original.Coord.X + width1 - 1, original.Coord.Y, Direction.Up, room1.Height, info, false, sq =>
                {
                    if (sq.Coord != coordDoor)
                        sq.DontConnectToLevelThrough = true;
                });
            }
            else
            {
                int height1 = Util.RandomBetween(minHeight, original.Height - minHeight);
                room1 = new RectangularRoom(original.Coord, original.Width, height1, level);
                room2 = new RectangularRoom(new Coord(original.Coord.X, original.Coord.Y + height1 - 1), original.Width, original.Height - height1 + 1, level);


                coordDoor = room1.GetRandomPosOnWall(Util.Random, Direction.Up);
                DrawWall(level, original.Coord.X, original.Coord.Y + height1 - 1, Direction.Right, room1.Width, info, false, sq =>
                {
                    if (sq.Coord != coordDoor)
                        sq.DontConnectToLevelThrough = true;
                });
            }

            // Corners of room1, which include both ends of the divider, are also barred as
            // corridor entry points.
            foreach (Square corner in room1.Corners)
                corner.DontConnectToLevelThrough = true;

            // The door square must come from the divider wall, which the assert checks. It is then
            // opened as a corridor and flagged so that no connection path reuses it.
            Square doorSquare = level.GetExistingSquare(coordDoor);
            Util.Assert(doorSquare.IsWall, "Door between split rooms should be in the wall");
            doorSquare.MakeCorridor();
            doorSquare.WasEverWall = false;
            doorSquare.DontConnectToLevelThrough = true;


            if (NeedsConnecting)
            {
                if (splitHorizontal)
                {

                    Coord c = toConnect.Coord;
                    // Joins through the half that lies on the target's side of the divider,
                    // opening a hole in its wall nearest the target.
                    if (c.X < room1.EndX)
                    {
                        Coord coordToConnectFrom = room1.OpenHoleInWallNearestTarget(level, toConnect.Coord);
                        ConnectRoomToMap(level, room1, coordToConnectFrom, toConnect.Coord, info);
                    }
                    else
                    {
                        Coord coordToConnectFrom = room2.OpenHoleInWallNearestTarget(level, toConnect.Coord);
                        ConnectRoomToMap(level, room2, coordToConnectFrom, toConnect.Coord, info);
                    }
                }
                else
                {
                    if (toConnect.Coord.Y < room1.EndY)
                    {
                        Coord coordToConnectFrom = room1.OpenHoleInWallNearestTarget(level, toConnect.Coord);
                        ConnectRoomToMap(level, room1, coordToConnectFrom, toConnect.Coord, info);
                    }
                    else
                    {
                        Coord coordToConnectFrom = room2.OpenHoleInWallNearestTarget(level, toConnect.Coord);
                        ConnectRoomToMap(level, room2, coordToConnectFrom, toConnect.Coord, info);
                    }
                }
            }


            // Both halves are marked connected even when NeedsConnecting is false.
            room1.IsConnected = true;
            room2.IsConnected = true;
        }

        /// <summary>
        /// The tile is named for the opposite side: Up maps to Doorway_D and Down to Doorway_U.
        /// ConnectRoomToMap passes the reversed direction of the room it found. Diagonals assert
        /// and fall back to Doorway_L.
        /// </summary>
        public static ETile DoorwayTileFromDir(Direction dir)
        {
            switch (dir)
            {
                case Direction.Up:
                    return ETile.Doorway_D;
                case Direction.Down:
                    return ETile.Doorway_U;
                case Direction.Right:
                    return ETile.Doorway_R;
                case Direction.Left:
                    return ETile.Doorway_L;
                default:
                    Util.Assert(false, "DoorwayTile invalid dir");
                    return ETile.Doorway_L;
            }
        }


        /// <summary>
        /// Requires the room not to be connected yet. It searches an A* path without diagonals from
        /// coordStart to coordTarget, steering around the room itself.
        /// </summary>
        public static void ConnectRoomToMap(Level level, Room room, Coord coordStart, Coord coordTarget, IGeneratorSquareInfo info)
        {
            Util.Assert(!room.IsConnected);
            bool found = false;
            AStarOptions options = new AStarOptions(true, null, true, level.Squares)
            {
                NoDiagonal = true,
                ConnectToLevel = true,
                AvoidRoom = room,                
            };

            var search = new SpatialAStar<AStarOptions>(level.Squares);

            LinkedList<IPos> results = search.Search(coordStart, coordTarget, options);
            // The path is expected to contain at least two positions.
            Util.Assert(results != null && results.Count > 1);
            foreach (IPos pos in results)
            {

                Square sq = level.GetSquareCreateIfNeeded(pos.X, pos.Y);
                level.Squares.MakeNonEmpty(sq);

                bool wasWall = sq.IsWall;


                sq.MakeCorridor();
                sq.Tile = ETile.Corridor;

                // A wall crossed by the corridor gets a doorway tile when an open room square is
                // orthogonally next to it.
                if(wasWall)
                {
                    // Add in a doorway before the room
                    Coord coord = new Coord(pos.X, pos.Y);
                    foreach (Direction dir in Util.AllNonDiagonalDirections)
                    {
                        var coordInDir = coord.GetCoordInDir(dir);
                        var squareInDir = level.Squares.GetExistingSquare(coordInDir.X, coordInDir.Y);
                        if (squareInDir.IsRoom && !squareInDir.IsWall)
                        {
                            //Room reached
                            sq.Tile = RoomUtils.DoorwayTileFromDir(Util.OpositeDir(dir));
                        }
                    }
                }

                // IsConnected is read before it is set. The loop stops right after marking the
                // first square that was already connected, so only the part of the path up to the
                // existing network is carved.
                found = sq.IsConnected;
                sq.IsConnected = true;

                //Mark these squares as used for generation to make sure its not written into later
                info.MarkUsedByLevelGen(sq.Coord.X, sq.Coord.Y);

                // Already connected if its not in the room and its connected
                if (found)
                    break;
            }
            room.IsConnected = true;
        }

        /// <summary>
        /// Put a wall around a rectangular area, using wall tiles
        /// </summary>
        /// <param name="level"></param>
        /// <param name="coord"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public static void WallRect(Level level, Coord coord, int width, int height, IGeneratorSquareInfo info)
        {
            // Top and bottom rows are drawn first and claim their corners.
            DrawWall(level, coord.X, coord.Y, Direction.Right, width, info);
            DrawWall(level, coord.X, coord.Y + height - 1, Direction.Right, width, info);

            // Sides start below the top row and use the default onlyIfNotUsed. They stop when they
            // reach the already claimed bottom corner; for example height 4 at y=0 draws side
            // squares only at y=1 and y=2.
            DrawWall(level, coord.X, coord.Y+1, Direction.Up, height, info);
            DrawWall(level, coord.X + width - 1, coord.Y+1, Direction.Up, height, info);
        }

        /// <summary>
        /// Draw a wall (using wall tiles) in the direction specified
        /// </summary>
        /// <param name="level">The level to draw on</param>
        /// <param name="startx">Starting point X coordinate</param>
        /// <param name="starty">Startintpoint Y coordinate</param>
        /// <param name="direction">Direction to draw</param>
        /// <param name="length">Length of the wall</param>
        public static void DrawWall(Level level, int startx, int starty, Direction direction, int length, IGeneratorSquareInfo info, bool onlyIfNotUsed = true, Action<Square> additionalAction = null)
        {
            int xDiff;
            int yDiff;

            // Up steps toward larger Y and Down toward smaller Y.
            switch (direction)
            {
                case Direction.Up:
                    xDiff = 0;
                    yDiff = 1;
                    break;
                case Direction.Left:
                    xDiff = -1;
                    yDiff = 0;
                    break;
                case Direction.Right:
                    xDiff = 1;
                    yDiff = 0;
                    break;
                case Direction.Down:
                    xDiff = 0;
                    yDiff = -1;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("direction");
            }


            int curX = startx;
            int curY = starty;
            for (int i = 0; i < length; i++)
            {
                // Reaching a claimed square ends the whole wall rather than skipping that square.
                if (onlyIfNotUsed && info.IsUsedByLevelGen(curX, curY))
                    // don't set wall somewhere that has already been set
                {
                    return;
                }
                Square sq = level.GetSquareCreateIfNeeded(curX, curY);
                level.Squares.MakeNonEmpty(sq);
                sq.MakeWall();

                info.MarkUsedByLevelGen(curX, curY);

                curX += xDiff;
                curY += yDiff;

                // The callback gets each square after it has been walled and claimed.
                if (additionalAction != null)
                    additionalAction(sq);
            }
        }
    }
}
