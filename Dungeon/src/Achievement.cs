/*
 * Holds one achievement's display text, bit id and completion flag; Complete passes the object to
 * Achievements.Complete to unlock it.
 */
namespace Dungeon
{
    public class Achievement
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public bool Completed { get; set; }

        public int Id { get; set; }

        public void Complete() { Achievements.Complete(this); }
    }
}
