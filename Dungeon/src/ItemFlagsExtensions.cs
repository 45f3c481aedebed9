/*
 * Reports whether every bit of flag is set in val; a zero flag always yields true.
 */
namespace Dungeon
{
    public static class ItemFlagsExtensions
    {
        public static bool HasFlag(
            this ItemFlags val, ItemFlags flag)
        {
            return (val & flag) == flag;
        }
    }
}
