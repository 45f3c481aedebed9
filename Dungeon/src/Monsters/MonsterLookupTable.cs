using System;
using System.Linq;
using Dungeon.Items;
using Dungeon.Items.Tools;

namespace Dungeon.Monsters
{
	public class MonsterLookupTable : LookupTable<Monster, MonsterId>
	{
		/// <summary>
        /// Construct an empty MonsterLookupTable
		/// </summary>
		public MonsterLookupTable()
		{
		}

		/// <summary>
		/// Constructs a MonsterLookupTable based on data from a Level.
		/// </summary>
		public MonsterLookupTable(Level level)
			: base(level)
		{
		}

		protected override Boolean ShouldRemoveOnClean(Monster monster)
		{
			// Currently, this method just checks for dead monsters
			return !monster.IsAlive;
		}

		public MonsterId CreateMonster(MonsterInfo info, Level level)
		{
			// Ids come from the world so they stay unique across levels.
			int id = level.World.GetNextMonsterId();

			MonsterId entityId = new MonsterId(id);
			Monster monster = info.Constructor(info, entityId, level);
            // Init runs through AddToLevel, once the monster is in the table.
            AddToLevel(monster, (m) => m.Init());

			return entityId;
		}

        public MonsterId CreatePlayer(Level level)
        {
            // World can only have one player
            if (!level.World.PlayerId.IsEmpty)
                return this[level.World.PlayerId].Id;

			
            int id = level.World.GetNextMonsterId();
            level.World.PlayerId = new MonsterId(id);
			int playerClass = GlobalSettings.PlayerClass;
			// -1 selects the first player class.
			if (playerClass == -1)
				playerClass = 0;
			Monster player = Constants.Monsters.PlayerClassTable[playerClass].Constructor(Constants.Monsters.PlayerClassTable[playerClass], level.World.PlayerId, level);
            AddToLevel(player, (m) => m.Init());

            return level.World.PlayerId;
        }

		/// <summary>
		/// Removes monster from level, including monster items
		/// </summary>
		/// <param name="monster"></param>
		public void BeginMoveToLevel(Monster monster)
		{
			if (monster.IsPlayer)
				Logging.Log(Logging.Component.LevelLoadSave, "BeginMoveToLevel {0}", monster.LevelId);

			// The monster leaves the old level's table before its items are detached.
			RemoveFromLevel(monster);

			// Read after RemoveFromLevel; the items are taken off this level.
			Level oldLevel = monster.Level;
			// Remove items (and their lookups) from old level
			foreach (Item item in monster.Items.FlatList)
			{
				BeginMoveItemToLevel(item, oldLevel);
			}
		}

		private void BeginMoveItemToLevel(Item item, Level level)
		{
			// Container contents go first, recursing, before the container itself.
			Container container = item as Container;
			if (container != null)
			{
				foreach (Item subItem in container.Items.FlatList)
				{
					BeginMoveItemToLevel(subItem, level);
				}
			}

			Util.Assert(item.Count != 0, string.Format("BeginMoveToLevel item count = 0 {0}", item.FullItemNameIdentified));
			// Zero-count items are skipped, since they were never added to a lookup.
			if (item.Count != 0)
				level.ItemLookup.RemoveFromLevel(item);
		}

		/// <summary>
		/// Adds monster to a level, including its items.
		/// </summary>
		/// <param name="monster"></param>
		public void EndMoveToLevel(Monster monster, Level level)
		{
			if (monster.IsPlayer)
				Logging.Log(Logging.Component.LevelLoadSave, "EndMoveToLevel {0}", monster.LevelId);

			// Passes null because the monster is already initialised.
			AddToLevel(monster, null);

			// Add items (and their lookups) to new level
			foreach (Item item in monster.Items.FlatList)
			{
				EndMoveItemToLevel(item, level);
			}
		}

		private void EndMoveItemToLevel(Item item, Level level)
		{
			Container container = item as Container;
			if (container != null)
			{
				foreach (Item subItem in container.Items.FlatList)
				{
					EndMoveItemToLevel(subItem, level);
				}
			}

			// ChangeLevel precedes registration so the item points at the new level first.
			item.ChangeLevel(level);
			level.ItemLookup.AddToLevel(item, null);
		}
	}
}
