/*
 * Blessed and uncursed potions raise the drinker's experience to a point past the threshold in
 * Constants.ExperienceChart for its current level. A cursed potion moves the player to a linked
 * level one depth up, if such a link exists. Identification happens before the effect, for the
 * player or a monster the player can see. Breathing the vapor does nothing at all.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.Serialization;

namespace Dungeon.Items.Potions
{
    [DataContract]
    public class GainLevel : Potion
    {
        protected override string KnownName
        {
            get {  return "Potion of Gain Level"; }
        }

        public GainLevel(ItemInfo info, ItemId id, Level level)
            : base(info, id, level)
        { }

        protected override string PotionDescription
        {
            get
            {
                return "Blessed: Gain a XP level, and a random percentage of the next level.\r\n"+
                        "Uncursed: Gain a XP level.\r\n"+
                        "Cursed: Gain a dungeon level."; 
            }
        }

        public override async Task OnDrinkAsync(Monster monster)
        {
            // This starting value is never read, because each experience branch assigns expAmt
            // before using it.
            int expAmt = monster.ExperiencePoints;

            if (monster.IsPlayer || Level.World.Player.CanSee(monster.Coord))
            {
                PotionInfo.Known = true;
            }

            switch (BUC)
            {
                case Dungeon.BUC.Blessed:
                    // The target is a random point from one past the chart entry at
                    // ExperienceLevel up to the entry at ExperienceLevel + 1. The difference from
                    // current experience is then added. For example, entries 20 and 40 with 10
                    // current points give a target of 21-40, so 11-30 points are added.
                    expAmt = Util.RandomBetween(Constants.ExperienceChart[monster.ExperienceLevel] + 1, Constants.ExperienceChart[monster.ExperienceLevel + 1]); 
                    monster.AddExperience(expAmt - monster.ExperiencePoints);
                    break;
                case Dungeon.BUC.Uncursed:
                    // This sets experience to exactly one past the chart entry at ExperienceLevel,
                    // by adding the difference from current experience.
                    expAmt = Constants.ExperienceChart[monster.ExperienceLevel] + 1;
                    monster.AddExperience(expAmt - monster.ExperiencePoints);
                    break;
                case Dungeon.BUC.Cursed:
                    bool traveled = false;

                    foreach (LevelLink ll in Level.World.WorldMap.GetLinkedLevels(monster.LevelId))
                    {
                        // Only the player travels, and only through a link whose ToLevel is
                        // exactly one less deep. The first matching link is used.
                        if(monster.IsPlayer && ll.ToLevel != null && ll.ToLevel.Depth == monster.LevelId.Depth-1)
                        {
                            traveled = true;
                            // Changes the world's current level; only the player travels this way.
                            await Level.World.SetCurrentLevelAsync(ll.ToLevel);
                            break;
                        }
                    }

                    // With no suitable link nothing moves. Only the player gets the message, so a
                    // cursed drink by a monster passes silently.
                    if( !traveled && monster.IsPlayer)
                    {
                        Util.ShowMessage("You have an uneasy feeling.");
                    }
                    break;
                default:
                    throw new Exception("Unknown BUC");
            }
        }

        public override void OnVapor(Monster monster)
        {
        }
    }
}
