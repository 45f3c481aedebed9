/*
 * Classifies materials: iron, gold, copper, silver and bronze count as metallic, and every other
 * value returns false.
 */
namespace Dungeon
{
    public static class MaterialExtensions
    {
        public static bool IsMetallic(this Material mat)
        {
            switch (mat)
            {
            case Material.Iron:
            case Material.Gold:
            case Material.Copper:
            case Material.Silver:
            case Material.Bronze:
                return true;

            default:
                return false;
            }
        }
    }
}
