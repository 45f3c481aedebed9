/*
 * Returns every known description from the world's unknown-description table, grouped by random
 * group, with no further processing.
 */
using System.Collections.Generic;
using System.Linq;


namespace Dungeon.ViewModels
{
    public static class Discoveries
    {
        public static IEnumerable<IGrouping<Items.UnknownDescriptionTable.RandomGroup, Items.RandomDescriptionInfo>> GetGroupedDiscoveries(World world)
        {
            return world.UnknownDescriptionTable.GetAllKnownDescriptions();
        }
    }
}
