/*
 * Marks a shop entrance square: a Feature drawn with the ShopMarker tile, described as a shop
 * entrance and reported to the world map as a Shop interest.
 */
using System.Runtime.Serialization;

namespace Dungeon.Features
{
   [DataContract]
   public class ShopMarker : Feature
   {
      public ShopMarker(Square sq, Level level)
         : base(ETile.ShopMarker, sq, level)
      {
      }

      public override string Description
      {
         get { return "a shop entrance"; }
      }

      protected override WorldMap.Interest Interest
      {
         get { return WorldMap.Interest.Shop; }
      }
   }
}
