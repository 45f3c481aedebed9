/*
 * Holds one row of the world-map display: a level's name, its points of interest as tiles, free
 * user text, and whether the row is indented. InterestToTile maps each recorded interest to the
 * tile drawn for it.
 */
using System.Collections.Generic;


namespace Dungeon
{
    public class LevelMapVM
    {
        public string Name { get; set; }
        public List<ETile> Interests { get; set; }
        public string UserInfo { get; set; }
        public bool Indent { get; set; }

        public static ETile InterestToTile(WorldMap.Interest interest)
        {
            switch(interest)
            {
            case WorldMap.Interest.Fountain:
                return ETile.Fountain;

            case WorldMap.Interest.Orb:
                return ETile.OrbColumn;

            case WorldMap.Interest.Shop:
                return ETile.ShopMarker;

            // Interest.None and any unlisted value land here, raise an assert, and yield
            // ETile.None.
            default:
                Util.Assert(false, "Unknown interest, InterestToTile");
                return ETile.None;
            }
        }
    }
}
