using System;
using System.Collections.Generic;
using System.Linq;
using Dungeon;
using Dungeon.Monsters.Attachments;
using Xunit;

namespace Dungeon.Tests
{
    public class CoreRulesTests
    {
        // A real level with room squares over x 1..12, y 1..12.
        static Level OpenLevel()
        {
            var level = new Level(new World(), LevelId.GenerateNewLevelId(1, WorldMap.DungeonBranch.MainDungeon, 1));
            for (int x = 1; x <= 12; x++)
                for (int y = 1; y <= 12; y++)
                    Set(level, x, y, false);
            return level;
        }

        static void Set(Level level, int x, int y, bool wall)
        {
            var sq = level.GetSquareCreateIfNeeded(x, y);
            level.Squares.MakeNonEmpty(sq);
            sq.MakeRoom();
            if (wall)
                sq.MakeWall();
        }

        static AStarOptions Options(Level level)
        {
            return new AStarOptions(true, null, true, level.Squares);
        }

        [Fact]
        public void PathGoesAroundAWall()
        {
            var level = OpenLevel();
            for (int y = 1; y <= 11; y++)
                Set(level, 5, y, true);

            // Straight across would be 7 squares; the wall forces a detour down through the gap at
            // y 12: 10 steps down, 10 back up.
            Assert.Equal(3, level.GetPath(new Coord(2, 2), new Coord(8, 2), Options(level)).Y);
            Assert.Equal(21, level.GetDistanceBetween(new Coord(2, 2), new Coord(8, 2), Options(level)));
        }

        [Fact]
        public void NoPathIntoAClosedRoom()
        {
            var level = OpenLevel();
            for (int x = 7; x <= 11; x++)
                for (int y = 7; y <= 11; y++)
                    Set(level, x, y, x == 7 || x == 11 || y == 7 || y == 11);

            Assert.Equal(Coord.Nil, level.GetPath(new Coord(2, 2), new Coord(9, 9), Options(level)));
            Assert.Equal(int.MaxValue, level.GetDistanceBetween(new Coord(2, 2), new Coord(9, 9), Options(level)));
        }

        [Fact]
        public void MaskVisitsExactlyItsSquares()
        {
            var level = OpenLevel();
            var visited = new List<Coord>();
            Patterns.PerformOnSquares(level.GetExistingSquare(1, 1), Patterns.Pattern_Range1, sq => visited.Add(sq.Coord));

            // Only the in-level part of the 3x3 block around (1, 1): row and column 0 were never
            // made, so they are skipped.
            Assert.Equal(new[] { new Coord(1, 1), new Coord(2, 1), new Coord(1, 2), new Coord(2, 2) }, visited);
        }

        [Fact]
        public void HitRollAddsABlessedWeaponOnTheUndeadAndAccuracyOnWornArmour()
        {
            var level = OpenLevel();
            var attacker = Monster.CreateMonster(Constants.Monsters.Jackal, level);
            var zombie = Monster.CreateMonster(Constants.Monsters.KoboldZombie, level);
            var dagger = Item.CreateItem(Constants.Items.Weapons.Dagger, level, Item.ItemGenerationType.UncursedZeroEnchant);
            // The same d20 rolls each time, so a higher modifier can only add hits.
            int Hits()
            {
                Util.SeedRandom(1);
                int hits = Enumerable.Range(0, 100).Count(_ => Combat.HitRoll(attacker, zombie, dagger, true));
                Util.SeedRandom(Environment.TickCount);
                return hits;
            }
            int plain = Hits();

            dagger.BUC = BUC.Blessed;
            Assert.True(Hits() > plain);

            dagger.BUC = BUC.Uncursed;
            var helm = (Equipment)Item.CreateItem(Constants.Items.Armor.Helm.Fedora, level, Item.ItemGenerationType.UncursedZeroEnchant);
            helm.AddAttachment(new Accuracy { Amount = 2 });
            attacker.Equip((Equipment)attacker.Items.AddItem(helm));
            Assert.True(Hits() > plain);
        }
    }
}
