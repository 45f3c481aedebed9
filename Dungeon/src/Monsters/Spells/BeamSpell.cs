using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace Dungeon.Monsters.Spells
{
	/// <summary>
	/// These KnownType attributes let DataContract serialize the listed concrete beams through this
	/// base type.
	/// </summary>
	[DataContract]
	[KnownType(typeof(Dungeon.Monsters.Spells.MagicMissile))]
	[KnownType(typeof(Dungeon.Monsters.Spells.ForceBolt))]
	[KnownType(typeof(Dungeon.Monsters.Spells.Cold))]
	[KnownType(typeof(Dungeon.Monsters.Spells.Fire))]
	public abstract class BeamSpell : Spell
	{
		protected abstract bool CanBounce { get; }

		protected abstract ETile Tile { get; }

		protected abstract void DoBeamEffect(Monster monster, Square sq);

		public override bool NeedsTarget
		{
			get
			{
				return true;
			}
		}

		protected virtual bool IsSpreading(Monster caster)
		{
			return caster.GetSkillLevel(this.Skill) >= Dungeon.Skill.ESkillLevel.Skilled;
		}

		public BeamSpell(Monster monster) : base(monster)
		{
		}

		// after asking for a direction, this method is then called.
		public async override Task DoSpell(Square sq)
		{
			Util.Assert(sq != null);
			// Targeting the caster's own square applies the effect to the caster without firing a
			// beam.
			if (CoordExtensions.DumbDistance(sq.Coord, Monster.Coord) == 0)
			{
				this.DoBeamEffect(this.Monster, Monster.Square);
				return;
			}

			Direction dir;
			bool result = Util.IsDirectionFromPos(Monster.Coord, sq.Coord, out dir);
			Util.Assert(result, "Trying to cast spell not in a direction");

			// Each cast travels a random 7 to 13 squares.
			int range = Util.RandomBetween(7, 13);
			List<CoordDirPair> beamPath = new List<CoordDirPair>(range);

			Util.DoBeam(this.Monster, sq.Coord, dir, range, this.CanBounce, this.DoBeamEffect, beamPath);

			// turn our beam path into a temporary graphical beam if visible
			if (this.Tile != ETile.None)
			{
				sq.Level.Beam(beamPath, this.Tile);
			}

			if (this.IsSpreading(this.Monster))
			{
				// All directions are removed so that each sub-beam can set only its own last step.
				var beamStackableCast = beamPath.Select(a => new CoordDirPair(a.Coord, Direction.None));

				// this is beginning at beamPath.Length - 2, because the beam
				// includes the caster. caster is .Length - 1
				for (int i = beamPath.ToArray().Length - 2; i > 0; i--)
				{
					// find the two directions adjacent to the current
					// direction from beamPath
					Direction dir1, dir2;
					Util.AdjacentDirections(beamPath[i].Dir, out dir1, out dir2);

					// new list containing first i beam coordinates
					List<CoordDirPair> newList = new List<CoordDirPair>();
					// Take(i) yields the first i path entries, so newList[i-1] always exists
					// because i is at least 1.
					newList.InsertRange(0, beamStackableCast.Take(i));

					// set the direction of the last element in the new
					// set to the first adjacent element
					newList[i - 1] = new CoordDirPair(newList[i - 1].Coord, dir1);
					// Each branch spreads by a single square, with the effect applied to that
					// square.
					SpreadingBeamHelper(sq.Level, newList, beamPath[i].Coord, dir1);

					// refresh the tile if this caused changes
					if (newList.Count > i)
					{
						if (this.Tile != ETile.None)
						{
							sq.Level.Beam(newList, this.Tile);
						}
					}

					// create a new list for the second adjacent direction
					newList = new List<CoordDirPair>();
					newList.InsertRange(0, beamStackableCast.Take(i));

					// set the direction of the last element in the new set 
					// to the second adjacent element
					newList[i - 1] = new CoordDirPair(newList[i - 1].Coord, dir2);
					SpreadingBeamHelper(sq.Level, newList, beamPath[i].Coord, dir2);

					// refresh the tile if this caused changes
					if (newList.Count > i)
					{
						if (this.Tile != ETile.None)
						{
							sq.Level.Beam(newList, this.Tile);
						}
					}
				}
			}

		}

		/// <summary>
		/// Adds one square beside coordOrig in the given direction when it exists and can be zapped
		/// into, and applies the effect there.
		/// </summary>
		void SpreadingBeamHelper(Level level, List<CoordDirPair> coordDirs, Coord coordOrig, Direction dir)
		{
			// the caller will sometimes set us to null dir
			if (dir != Direction.None)
			{
				Coord coord = CoordExtensions.GetCoordInDir(coordOrig, dir);

				Square sq = level.GetExistingSquare(coord);

				if (sq != null && sq.CanZapInto)
				{
					Dungeon.CoordDirPair coordDir = new CoordDirPair(coord, dir);
					coordDirs.Add(coordDir);

					// we apply the magical effect too
					DoBeamEffect(this.Monster, sq);
				}
			}
		}
	}
}
