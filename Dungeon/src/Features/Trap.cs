/*
 * Abstract base for hidden traps. A trap starts with no visible tile and shows its subclass's
 * TrapTile only once the player knows about it. That knowledge is saved under the member name
 * Known, and Web is registered as a known serializable subtype.
 */
using System.Runtime.Serialization;

namespace Dungeon.Features
{
   [DataContract]
   [KnownType(typeof(Web))]
   public abstract class Trap : Feature
   {
      private bool _playerKnown;

      [DataMember(Name = "Known", EmitDefaultValue = false)]
      public bool SerializePlayerKnown { get { return _playerKnown; } set { _playerKnown = value; } }
      public bool PlayerKnown
      {
         get
         {
            return _playerKnown;
         }
         set
         {
            // Returning early when the value is unchanged avoids rewriting Tile on every repeated
            // reveal.
            if (_playerKnown == value)
            {
               return;
            }

            _playerKnown = value;
            // Until the player knows the trap it shows as ETile.None (nothing drawn), not its real tile.
            this.Tile = value ? TrapTile : ETile.None;
         }
      }

      protected abstract ETile TrapTile { get; }

      protected override WorldMap.Interest Interest
      {
         get { return WorldMap.Interest.None; }
      }

      #region Implementation details
      /// <summary>
      /// Pathfinding cost factor for this trap's square. It is 15 when the player knows the trap or
      /// the mover is not the player, and 1 otherwise. As a result, the player's routes never steer
      /// around traps the player has not found.
      /// </summary>
      public double GetAStarCostModifier(Monster monster)
      {
         return PlayerKnown || monster.IsPlayer != true ? 15.0 : 1.0;
      }
      #endregion

      public Trap(Square sq, Level level)
         : base(ETile.None, sq, level) { }
   }
}
