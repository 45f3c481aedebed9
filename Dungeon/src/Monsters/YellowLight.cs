/*
 * A silent ExplodingEnemy whose blast blinds instead of damaging. Each monster in range that is
 * not already blind is blinded for Util.XDX(10, 20). A player in range gets a message and has
 * auto-move interrupted, whether blind or not.
 */
using System.Runtime.Serialization;
using Dungeon.Monsters.AI;

namespace Dungeon.Monsters
{
    [DataContract]
    public class YellowLight : ExplodingEnemy
    {
        public YellowLight(MonsterInfo info, ETile tile, MonsterId id, Level level)
            : base(info, tile, id, level, false)
        {
        }

        protected override void DoExplodeEffect(Square sq)
        {
            if (sq.Monster != null) {
                if (sq.Monster.IsBlind) {
                    if (sq.Monster.IsPlayer) {
                        Util.ShowMessage("Something explodes, but you get the feeling it wasn't very bright.");
                        sq.Monster.InteruptAutoMove();
                    }
                } else {
                    if (sq.Monster.IsPlayer) {
                        Util.ShowMessage("The {0} explodes in a flash of light.  You are temporarily blinded.", Description);
                        sq.Monster.InteruptAutoMove();
                    }
                    sq.Monster.Buffs.Blind.Activate(Util.XDX(10, 20));
                }
            }
        }
    }
}
