/*
 * Defines the final boss: it gains extra resistances on init, uses its own AI, and records whether
 * it has changed level. Its death switches the world into the end game and completes the current
 * player's class-specific kill achievement.
 */
using Dungeon.Monsters;
using System.Runtime.Serialization;
using Dungeon.Items;
using Dungeon.Monsters.Attachments;
using Dungeon.Monsters.AI;
using Dungeon.Items.Books;
using Dungeon.Monsters.Spells;
using Dungeon.Items.Armor;

namespace Dungeon.Monsters
{
    [DataContract]
    public class Solsavex : Enemy
    {
        public Solsavex(MonsterInfo info, MonsterId id, Level level) : base(info, id, level) { }

        public override void Init()
        {
            base.Init();

            // Each adds 45 on top of any innate level, with the sum capped at 100. The gains are
            // silent because Solsavex is not the player.
            Resistances.Increase(Resistances.ERes.Cold, 45, false);
            Resistances.Increase(Resistances.ERes.Fire, 45, false);
            Resistances.Increase(Resistances.ERes.Magic, 45, false);
            Resistances.Increase(Resistances.ERes.Poison, 45, false);
            Resistances.Increase(Resistances.ERes.Shock, 45, false);
            Resistances.Increase(Resistances.ERes.Sleep, 45, false);
        }

        /// <summary>
        /// Omitted from saved data while false, so it reads back as false unless it was set.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool FollowedPlayerOnStairs { get; set; }

        /// <summary>
        /// Set on every level change, before base handling runs, and never cleared here.
        /// </summary>
        public override void OnLevelChanged(Level level, Square sq)
        {
            FollowedPlayerOnStairs = true;
            base.OnLevelChanged(level, sq);
        }

        protected override MonsterAI CreateAI()
        {
            return new SolsavexAI(this);
        }

        protected override void DieInternal(string cause, Monster killedBy)
        {
            base.DieInternal(cause, killedBy);
            // The flag is set first, then the message is shown, then the player class picks which
            // achievement completes.
            this.Level.World.IsInEndGame = true;
            Util.ShowMessage("Solsavex has been Slain!  Now you just need to get back out of this place. (Return to the top of the dungeon)");
            this.Level.World.Player.KillSolsavexAchievement().Complete();
        }
    }
}
