using System;
using System.Collections.Generic;

using Dungeon;

namespace DungeonModel
{
    /// <summary>
    /// Line of sight for one monster: caches the squares it can see and recalculates when the
    /// monster or level changes.
    /// </summary>
    public class Vision
    {
        /// <summary>
        /// Squares at Chebyshev distance 7 or more are never visible; the scan radius uses the same
        /// value.
        /// </summary>
        private const int MAX_VISION_RANGE = 7;

        private Dictionary<Coord, Square> canSeeSqs = new Dictionary<Coord, Square>();

        private Monster _monster;
        public Monster Monster
        {
            get
            {
                return _monster;
            }
            set
            {
                // Unhooks the old monster first so a replaced monster no longer triggers
                // recalculation.
                if (_monster != null)
                    _monster.Moved -= _monster_Moved;
                _monster = value;
                // Needs Level as well; until both are set RecalcCanSee returns early.
                RecalcCanSee();
                if (_monster != null)
                    _monster.Moved += _monster_Moved;
            }
        }

        private void _monster_Moved(Coord pos)
        {
            RecalcCanSee();
        }

        public Coord Coord { get { return Monster.Coord; } }


        private Level _level;

        public Level Level
        {
            get
            {
                return _level;
            }
            set
            {
                _level = value;
                RecalcCanSee();
            }
        }

        public bool CanSee(int x, int y)
        {
            Coord coord = Coord;
            // Chebyshev distance, so diagonal neighbours count as distance 1.
            int dist = Math.Max(Math.Abs(coord.X - x), Math.Abs(Coord.Y - y));

            // The monster's own square is visible even when blind.
            if (dist == 0)
                return true;
            if (Monster.IsBlind)
                return false;
            // Adjacent squares are always visible to a sighted monster, whatever walls or darkness
            // lie between.
            if (dist == 1)
                return true;
            if (dist >= MAX_VISION_RANGE)
                return false;

            return canSeeSqs.ContainsKey(new Coord(x, y));
        }

        public IEnumerable<Square> GetCanSeeSquares()
        {
            return canSeeSqs.Values;
        }

        public void RecalcCanSee()
        {
            // Leaves the previous cache in place when there is no level or no position.
            if (Level == null || Monster == null || Coord.IsNil())
                return;
            canSeeSqs.Clear();
            if (!Monster.IsBlind)
                CalcVisibleCellsFrom(Coord, MAX_VISION_RANGE);
            // Own square is always added last, so a blind monster sees only itself.
            canSeeSqs.Add(Coord, Level.GetExistingSquare(Coord));
        }

        /// <summary>
        /// The four quadrants, each split into two octants, cover all directions.
        /// </summary>
        private void CalcVisibleCellsFrom(Coord coord, int radius)
        {
            VisibleSquaresInQuadrantFrom(coord, 1, 1, radius);
            VisibleSquaresInQuadrantFrom(coord, 1, -1, radius);
            VisibleSquaresInQuadrantFrom(coord, -1, -1, radius);
            VisibleSquaresInQuadrantFrom(coord, -1, 1, radius);
        }

        private void VisibleSquaresInQuadrantFrom(Coord coord, int quad_x, int quad_y, int radius)
        {
            VisibleSquaresInOctantFrom(coord, quad_x, quad_y, radius, true);
            VisibleSquaresInOctantFrom(coord, quad_x, quad_y, radius, false);
        }

        private struct Angles
        {
            public double Near;
            public double Center;
            public double Far;
        }

        struct Obstruction
        {
            public double Near;
            public double Far;
        }

        /// <summary>
        /// Keeps track of the angle range that ground is observable from.
        /// </summary>
        private class Obstructions
        {
            /// <summary>
            /// Fixed capacity of 10 angle ranges; an eleventh range that merges with none would
            /// overflow the array.
            /// </summary>
            private double[,] m_obs = new double[10, 2];
            private int m_size;

            public void Add(Obstruction obs)
            {
                for (int i = 0; i < m_size; i++)
                {
                    // Overlapping ranges are merged so the list stays short.
                    if (CombineWith(i, obs.Near, obs.Far))
                        return;
                }
                m_obs[m_size, 0] = obs.Near;
                m_obs[m_size, 1] = obs.Far;
                m_size++;
            }

            private bool CombineWith(int index, double obsNear, double obsFar)
            {
                double near;
                double far;
                double obsNear2;
                double obsFar2;

                if (m_obs[index, 0] < obsNear)
                {
                    near = m_obs[index, 0];
                    far = m_obs[index, 1];
                    obsNear2 = obsNear;
                    obsFar2 = obsFar;
                }
                else if (obsNear < m_obs[index, 0])
                {
                    near = obsNear;
                    far = obsFar;
                    obsNear2 = m_obs[index, 0];
                    obsFar2 = m_obs[index, 1];
                }
                else
                {
                    // Similar near points; combine with any existing far point.
                    m_obs[index, 1] = Math.Max(m_obs[index, 1], obsFar);
                    return true;
                }

                // Ranges merge when touching or overlapping: [0.2,0.4] and [0.4,0.6] become
                // [0.2,0.6].
                if (far >= obsNear2)
                {
                    m_obs[index, 0] = Math.Min(near, obsNear2);
                    m_obs[index, 1] = Math.Max(far, obsFar2);
                    return true;
                }
                return false;
            }

            public void Reset()
            {
                m_size = 0;
            }

            private bool AngleVisible(double angle)
            {
                for (int i = 0; i < m_size; i++)
                {
                    // Strict bounds, so an angle exactly on a range's edge still counts as
                    // visible.
                    if (m_obs[i, 0] < angle && m_obs[i, 1] > angle)
                        return false;
                }
                return true;
            }

            public bool IsVisible(Angles angles)
            {
                // The center must be visible.
                if (!AngleVisible(angles.Center))
                    return false;

                // A tile is visible if any of its edges are showing.
                return AngleVisible(angles.Near) || AngleVisible(angles.Far);
            }

            /// <summary>
            /// True only after the ranges have merged into one covering the whole octant from 0 to
            /// 1, which ends the scan early.
            /// </summary>
            public bool IsAllBlocked { get { return m_size == 1 && m_obs[0, 0] == 0.0 && m_obs[0, 1] == 1.0; } }
        }

        /// <summary>
        /// Calculates visibility for one octant. The real work starts here.
        /// </summary>
        /// <param name="coordCenter"></param>
        /// <param name="quad_x"></param>
        /// <param name="quad_y"></param>
        /// <param name="radius"></param>
        /// <param name="is_vertical">If true, explore vertically, else horzontally</param>
        private void VisibleSquaresInOctantFrom(Coord coordCenter, int quad_x, int quad_y, int radius, bool is_vertical)
        {
            // Each octant starts with no obstructions.
            m_obs.Reset();

            /* We're scanning outwards from the source. This outer loop executes
            * once for each "distance" we are away from the source. */
            for (int iteration = 1;
                 iteration <= radius && !m_obs.IsAllBlocked;
                 iteration++)
            {
                /* The top and left edges of the possible tiles */
                int step_count = iteration + 1;
                // Row n has n+1 squares splitting the octant into equal slices; at iteration 3
                // each is 0.25 wide.
                double stepSize = 1.0 / step_count;

                /* This inner loop sweeps across potential targets at our current
                * distance by changing our step at each iteration. At one
                * extreme, we swing to the left and sweep across the top of the
                * tiles at a fixed distance away, hitting each tile there. At
                * the other, we swing down and sweep along the left of the
                * tiles, again hitting each tile along the way.
                *
                * This inner loop executes once for each tile away we step at
                * each position of our swing */
                for (int step = 0; step < step_count; step++)
                {
                    // Calculate our step; figure out where we are looking.
                    Coord coord = GetCoord(coordCenter, quad_x, quad_y, step, iteration, is_vertical);
                    // Cuts the square corners off the scan at the radius.
                    if (coordCenter.DumbDistance(coord) > radius)
                        continue;

                    /* Calculate the angles of this square. */
                    Angles angles = new Angles
                    {
                        Far = (step + 1) * stepSize,
                        Near = step * stepSize,
                        Center = (step + 0.5) * stepSize
                    };
                    /* If we haven't seen anything obscuring the angle of our flashlight, then
                     * if the source sees it, that means we can */
                    if (m_obs.IsVisible(angles))
                    {
                        var sq = Level.GetExistingSquare(coord);
                        // Darkness blinds except in next to
                        if (!sq.IsDark || coord.DumbDistance(Coord) <= 1)
                            canSeeSqs[new Coord(coord.X, coord.Y)] = sq;

                        /* If there's an obstruction here, keep track of it. */
                        if (sq.IsBlockingSight)
                        {
                            // Reduce length of walls. N_ Direct horizontal/vertical
                            // view is not blocked at the corners.
                            if (!is_vertical && sq.Tile == ETile.WallLR ||
                                is_vertical && sq.Tile == ETile.WallUD)
                            {
                                // Walls running along the scan direction block only the middle 40%
                                // of their slice, so squares beside them stay visible.
                                m_obs.Add(new Obstruction
                                {
                                    Near = (step + 0.3) * stepSize,
                                    Far = (step + 0.7) * stepSize,
                                });
                            }
                            else
                            {
                                m_obs.Add(new Obstruction
                                {
                                    Near = angles.Near,
                                    Far = angles.Far,
                                });
                            }
                        }
                    }
                    else {
                        // A hidden square also shadows its slice, so anything behind it stays
                        // hidden.
                        m_obs.Add(new Obstruction
                        {
                            Near = angles.Near,
                            Far = angles.Far,
                        });
                    }
                }
            }
        }


        /// <summary>
        /// Step runs across the row and iteration runs outward; the vertical flag swaps the axes.
        /// </summary>
        Coord GetCoord(Coord coord, int quadX, int quadY, int step, int iteration, bool is_vertical)
        {
            if (is_vertical)
                return new Coord(coord.X + step * quadX, coord.Y + iteration * quadY);

            return new Coord(coord.X + iteration * quadX, coord.Y + step * quadY);
        }

        /// <summary>
        /// These are the scratchpad obstructions, as we calculate line of
        /// sight. Currently the max is 10; I believe that in the worst case,
        /// 9 is the max number possible.
        /// </summary>
        private Obstructions m_obs = new Obstructions();
    }
}
