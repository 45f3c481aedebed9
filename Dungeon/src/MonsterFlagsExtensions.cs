/*
 * Reports whether all bits of flag are set in val; a zero flag yields true.
 */
namespace Dungeon
{
    public static class MonsterFlagsExtensions
    {
        public static bool HasFlag(
            this MonsterFlags val, MonsterFlags flag)
        {
            return (val & flag) == flag;
        }
    }
    
}
