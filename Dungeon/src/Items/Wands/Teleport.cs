/*
 * A ray wand that cannot bounce and sends every monster and item it touches to a random square on
 * the same level. Firing alone does not identify it. It becomes known only when an affected square
 * in the player's line of sight holds a monster or items. Snapping it moves everything in the
 * range-1 pattern in the same way and blames the monster standing at the snap point.
 */
namespace Dungeon.Items.Wands
{
    [System.Runtime.Serialization.DataContract]
    public class Teleport : Wand
    {
        /// <summary>
        /// Left false so that DoTeleport alone decides when the wand becomes known.
        /// </summary>
        protected override bool IdentifiesTypeOnFire { get { return false; } }
        protected override bool IsRay { get { return true; } }
        protected override bool CanBounce { get { return false; } }

        protected override ETile EffectTile
        { get { return ETile.None; } }

        protected override string KnownName { get { return "Wand of Teleportation"; } }

        protected override string WandDescription
        { get { return "Teleports items and monsters to a random location on the current level."; } }

        public Teleport(ItemInfo info, ItemId id, Level level)
            : base(info, id, level)
        {
        }

        private void DoTeleport(Monster causedBy, Square sq)
        {
            if (sq.IsInPlayerLineOfSight)
            {
                if (sq.Monster != null || sq.HasItems)
                {
                    // Set only for visible squares that actually had something to move, so firing
                    // at an empty or unseen square leaves the wand unidentified.
                    WandInfo.Known = true;
                }
            }

            if (sq.Monster != null)
            {
                // The target is told who teleported it before it is moved.
                sq.Monster.TargetedByTeleport(causedBy);
                sq.Monster.TeleportToRandomSquareOnLevel();
            }

            // The items are copied out first so the loop does not walk sq.Items while items are
            // being moved off the square.
            var contents = new System.Collections.Generic.List<Item>();
            foreach (var item in sq.Items)
            {
                contents.Add(item);
            }

            foreach (var item in contents)
            {
                item.TeleportToRandomSquareOnLevel();
            }
        }

        protected override void DoBeamEffect(Monster causedBy, Square sq)
        {
            DoTeleport(causedBy, sq);
        }

        protected override void OnSnapped(Square sq)
        {
            // Unlike the other wands, snapping does not mark this one known; identification still
            // goes only through DoTeleport.
            sq.Level.Explosion(sq.Coord, ETile.Smoke);
            // The monster is read once before any teleports run, because the pattern may move it
            // away from sq before later squares are handled.
            var monster = sq.Monster;
            Patterns.PerformOnSquares(sq, Patterns.Pattern_Range1, (sq2) =>
            {
                DoTeleport(monster, sq2);
            });
        }
    }
}
