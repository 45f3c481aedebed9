/*
 * Keeps a friendly shopkeeper on or next to its home square inside its shop, and returns it to
 * home while it is blocking the player. Hostile shopkeepers are handed to the base monster AI.
 * Blocking state and theft are refreshed at the start of every turn.
 */
using Dungeon;
using Dungeon.Monsters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace Dungeon.Monsters.AI
{
	internal class ShopkeeperAI : MonsterAI
	{
		private ShopKeeper ShopKeeper;
		private Coord HomeCoord
		{
			get
			{
				return this.ShopKeeper.HomeCoord;
			}
		}
		public ShopkeeperAI(ShopKeeper monster)
			: base(monster)
		{
			this.ShopKeeper = monster;
		}
		protected override async Task<CommandCompletedArgs> ThinkCore()
		{
			this.ShopKeeper.UpdateIsBlockingPlayer();
			this.ShopKeeper.CheckForTheft();
			// The first think records the current position as home, so the distance from home is 0
			// on that turn.
			if (this.ShopKeeper.HomeCoord.IsNil())
			{
				this.ShopKeeper.HomeCoord = this.Monster.Coord;
			}
			if (!this.ShopKeeper.IsFriendly)
			{
				return await base.ThinkCore();
			}
			int distanceFromHome = CoordExtensions.DumbDistance(this.Monster.Coord, this.HomeCoord);
			if (this.HomeCoord != this.Monster.Coord && !this.Monster.Square.IsShop)
			{
				return await this.Monster.MoveCommand.MoveTowardsAsync(this.HomeCoord);
			}
			if (distanceFromHome > 1)
			{
				return await this.Monster.MoveCommand.MoveTowardsAsync(this.HomeCoord);
			}
			if (this.ShopKeeper.BlockingPlayer && distanceFromHome > 0)
			{
				return await this.Monster.MoveCommand.MoveTowardsAsync(this.HomeCoord);
			}
			if (this.ShopKeeper.BlockingPlayer)
			{
				return CommandCompletedArgs.Completed;
			}
			// Idle movement has a 75% chance when the keeper is at home and a 35% chance when it
			// is one step away.
			if (Util.PercentChance((distanceFromHome == 0) ? 75 : 35))
			{
				List<Direction> availDirs = new List<Direction>(Util.AllDirections.Where(delegate(Direction dir)
				{
					Coord coordInDir = CoordExtensions.GetCoordInDir(this.Monster.Coord, dir);
					// Only neighbours exactly one step from home qualify, so home itself (distance
					// 0) is never picked here. The keeper gets back onto home only through the
					// blocking branches.
					if (CoordExtensions.DumbDistance(coordInDir, this.HomeCoord) != 1)
					{
						return false;
					}
					Square existingSquare = this.Monster.Level.GetExistingSquare(coordInDir);
					if (!existingSquare.IsShopOwner(this.ShopKeeper))
					{
						return false;
					}
					if (!existingSquare.CanMoveInto)
					{
						return false;
					}
					return true;
				}));
				if (availDirs.Count > 0)
				{
					return await this.Monster.MoveCommand.MoveTowardsAsync(CoordExtensions.GetCoordInDir(this.Monster.Coord, availDirs[Util.Random.Next(availDirs.Count)]));
				}
			}
			return CommandCompletedArgs.Completed;
		}
	}
}
