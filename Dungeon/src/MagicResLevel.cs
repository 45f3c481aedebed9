/*
 * Builds magic-resistance levels. The item categories get fixed values, spells get a value taken
 * from the caster, and Unblockable gets a large fixed value. Each member returns a new instance
 * whose value can't be changed from outside the class.
 */
namespace Dungeon
{
    public class MagicResLevel
    {
        public int value { get; private set; }
        /// <summary>
        /// Returns a fresh instance on every read, holding 1000, far above every other fixed value
        /// here.
        /// </summary>
        public static MagicResLevel Unblockable
        {
            get
            {
                return new MagicResLevel { value = 1000 };
            }
        }
        public static MagicResLevel ForWand()
        {
            return new MagicResLevel { value = 12 };
        }
        public static MagicResLevel ForTrap()
        {
            return new MagicResLevel { value = 12 };
        }
        public static MagicResLevel ForTool()
        {
            return new MagicResLevel { value = 10 };
        }
        public static MagicResLevel ForWeapon()
        {
            return new MagicResLevel { value = 10 };
        }
        public static MagicResLevel ForScroll()
        {
            return new MagicResLevel { value = 9 };
        }
        public static MagicResLevel ForPotion()
        {
            return new MagicResLevel { value = 6 };
        }
        public static MagicResLevel ForRing()
        {
            return new MagicResLevel { value = 5 };
        }
        /// <summary>
        /// Takes the caster's ExperienceLevel, so a spell's level rises with the monster that casts
        /// it; monster is dereferenced, so it must not be null.
        /// </summary>
        public static MagicResLevel ForSpell(Monster monster)
        {
            return new MagicResLevel { value = monster.ExperienceLevel };
        }
    }
}
