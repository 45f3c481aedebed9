/*
 * Describes an enemy that breathes. The extra info bundles the breath attack, whether the breath
 * can bounce, its range, its tile, a percent chance and a square affect. The enemy reads that
 * bundle by casting its MonsterInfo.ExtraInfo, is driven by a BreathingAI, and adds its breath
 * attack to its description.
 */
using System;
using System.Runtime.Serialization;
using Dungeon.Affects;
using Dungeon.Attacks;
using Dungeon.Monsters.AI;

namespace Dungeon.Monsters
{
    public class BreathingEnemyExtraInfo : ExtraMonsterInfo
    {
        private delegate void BeamEffect(Square sq);

        public Attack BreathAttack;
        public bool CanBounce;
        public int Range;
        public ETile Tile;
        public int PercentChance;
        public SquareAffect SquareAffect;

        public BreathingEnemyExtraInfo(Attack breathAttack, bool canBounce, int range, ETile tile, int percentChance, SquareAffect affect)
        {
            BreathAttack = breathAttack;
            CanBounce = canBounce;
            Range = range;
            Tile = tile;
            PercentChance = percentChance;
            SquareAffect = affect;
        }
    }

    [DataContract]
    public class BreathingEnemy : Enemy
    {
        public BreathingEnemy(MonsterInfo info, MonsterId id, Level level)
            :base(info, id, level)
        {
        }

        protected override MonsterAI CreateAI()
        {
            return new BreathingAI(this);
        }

        /// <summary>
        /// This is a plain cast, so it throws InvalidCastException if the monster's info holds some
        /// other ExtraMonsterInfo type. It returns null if no extra info is set, and then
        /// FullDescription throws when it reads BreathAttack.
        /// </summary>
        public BreathingEnemyExtraInfo BreathingInfo { get { return (BreathingEnemyExtraInfo)Info.ExtraInfo; } }

        public override string FullDescription
        {
            get
            {
                string def = base.FullDescription;
                string breath = "Breath: " + BreathingInfo.BreathAttack;
                // If the base description is empty, only the "Breath: " line is returned.
                // Otherwise the breath line goes on a new line after the base text.
                if (String.IsNullOrEmpty(def))
                    return breath;
                else
                    return def + "\n" + breath;
            }
        }
    }
}
