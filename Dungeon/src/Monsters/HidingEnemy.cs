/*
 * Lets a monster hide, which makes CanBeSeenBy false for every viewer, until the player bumps into
 * it or hits it. Changing Hiding through its property recomputes IsVisibleToPlayer, while the
 * data-contract property restores the flag without that step. HidingAI drives the monster's turns.
 */
using System.Collections.Generic;
using System.Linq;
using Dungeon.Attacks;
using Dungeon.Monsters.AI;
using Dungeon.Monsters.Attachments;
using System.Runtime.Serialization;

namespace Dungeon.Monsters {
    [DataContract]
    public class HidingEnemy : Enemy {

        private bool _hiding;

        public HidingEnemy(MonsterInfo info, MonsterId id, Level level)
            : base(info, id, level) {
        }

        protected override MonsterAI CreateAI() {
            return new HidingAI(this);
        }

        [DataMember(Name = "Hiding", EmitDefaultValue = false)]
        public bool SerializeHiding {
            get { return _hiding; }
            set { _hiding = value; }
        }

        public bool Hiding {
            get { return _hiding; }
            set {
                if (_hiding != value) {
                    _hiding = value;
                    // Visible only when the player can see the square and CanBeSeenBy now allows
                    // it, so a monster that stops hiding in view appears at once.
                    IsVisibleToPlayer = Level.World.Player.CanSee(Coord) && this.CanBeSeenBy(Level.World.Player);
                }
            }
        }

        public override bool CanBeSeenBy(Monster monster) {
            if (Hiding) {
                return false;
            }
            return base.CanBeSeenBy(monster);
        }

        private void DiscoveredBy(Monster monster) {
            // Other monsters never uncover it; the message appears only when it was hiding on a
            // square with items.
            if (!monster.IsPlayer) return;
            if (Hiding && Square.HasItems) {
                Util.ShowMessage("You stop. There was a {0} hiding under the {1}.", Description, Square.TopItem.ItemName);
            }
            this.Hiding = false;
        }

        public override bool OnBumpedIntoBy(Monster monster) {
            this.DiscoveredBy(monster);
            return base.OnBumpedIntoBy(monster);
        }

        public override bool OnBeforeAttackedBy(Monster monster, IEnumerable<Attack> hitAttacks) {
            var wasHiding = this.Hiding;

            if (hitAttacks != null && hitAttacks.Any() && this.Hiding) {
                this.DiscoveredBy(monster);
            }

            bool stillAlive = base.OnBeforeAttackedBy(monster, hitAttacks);

            // Returns false whenever the monster was hiding before the attack, even if the base
            // call returned true.
            if (!wasHiding) {
                return stillAlive;
            } else {
                return false;
            } //if has hiding the player actually should not know if he has hit an invisible monster thus returning neutral
        }
    }
}
