/*
 * Damages one randomly chosen damageable piece of equipment on the monster in a square, telling
 * the player when there was no armor to damage or when every piece resisted.
 */
using System.Linq;

namespace Dungeon.Affects
{
    public static class DamageArmor
    {
        // Only damage one piece by default - need a 2 parameter if something like acid needs to damage multiple pieces
        public static void DoAffect(Square sq)
        {
            var mon = sq.Monster;

            if (mon == null)
            {
                return;
            }

            // Returning here when the monster has no equipment also keeps First() in the else
            // branch below from running on an empty list.
            if (mon.Equipment.Count == 0)
            {
                if (mon.IsPlayer)
                {
                    Util.ShowMessage("Your skin itches. [No armor to damage]");
                }

                return;
            }

            var equipment = mon.Equipment.Where(a => a.IsDamageable).ToList();

            if (equipment.Count != 0)
            {
                var a = equipment[Util.Random.Next(equipment.Count)];

                a.Damage(mon.Square);
            }
            else
            {
                // The message appears if the player is the one affected or can see the square.
                if (mon.IsPlayer || mon.Level.World.Player.CanSee(sq.Coord))
                {
                    Util.ShowMessage("{1} {0} vibrates. [armor resisted damage]", mon.Equipment.First().ItemName, Util.Your(mon));
                }
            }
        }
    }
}
