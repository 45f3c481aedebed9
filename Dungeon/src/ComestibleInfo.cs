/*
 * Describes a food item on the Food material with no item flags. Its nutrition amount, comestible
 * flags and eating-event handlers are bundled into one NutritionInfo when the object is built.
 */
using System;
using System.Collections.Generic;
using Dungeon.Monsters;
using Dungeon.Items;

namespace Dungeon
{
    public class ComestibleInfo : ItemInfo
    {
        public NutritionInfo NutritionInfo;

        public ComestibleInfo(ETile tile, string name, int weight, int baseCost, int nutrition, ComestibleFlags comestibleFlags, EventHandler<EatingEventArgs>[] effects, ItemCon constructor)
            : base(name, tile, Material.Food, weight, baseCost, ItemFlags.None, constructor)
        {
            NutritionInfo = new NutritionInfo(nutrition, comestibleFlags, effects);
        }
    }
}
