/*
 * Defines a monster that explodes at most once, when it takes damage, dies or lands its explode
 * attack, and then kills itself. The m_fExploded flag guards this: Explode sets it before anything
 * else, so re-entry through Kill or DieInternal returns at once, and NoExplodeKill sets it so the
 * monster dies without a blast. The blast plays a sound, can raise a loud noise, alters the
 * level's tile and applies DoExplodeEffect to each square of Pattern_Range1.
 */
using System.Runtime.Serialization;
using System;
using Dungeon.Attacks;

namespace Dungeon.Monsters
{
    [DataContract]
    [KnownType(typeof(YellowLight))]
    public class ExplodingEnemy : Enemy
    {
        /// <summary>
        /// Not a data member, so it is false again after loading a save.
        /// </summary>
        private bool m_fExploded;
        [DataMember]
        public ETile m_tile;
        [DataMember(EmitDefaultValue = false, Name = "Noisy")]
        public bool m_noisy;

        public ExplodingEnemy(MonsterInfo info, ETile tile, MonsterId id, Level level, bool noisy)
            : base(info, id, level)
        {
            m_tile = tile;
            m_fExploded = false;
            m_noisy = noisy;
        }

        protected override AI.MonsterAI CreateAI()
        {
            return new AI.ExplodingAI(this);
        }

        protected override void OnTookDamage(Monster source)
        {
            base.OnTookDamage(source);
            Explode(source);
        }

        public void NoExplodeKill(string cause, Monster killedBy)
        {
            m_fExploded = true;
            Kill(cause, killedBy);
        }

        protected override void DieInternal(string cause, Monster killedBy)
        {
            // If the explosion's own Kill already ended this monster, IsAlive is false and the
            // base death does not run a second time.
            Explode(killedBy);

            if (IsAlive) {
                base.DieInternal(cause, killedBy);
            }
        }

        public void Explode(Monster source, Monster target)
        {
            // Requires source to be an ExplodingEnemy; the call explodes source, with target
            // passed on as the cause.
            Util.Assert(!(source as ExplodingEnemy == null));
            (source as ExplodingEnemy).Explode(target);
        }

        private void Explode(Monster causedMonster)
        {
            if (m_fExploded) return;
            m_fExploded = true;
            Platform.Platform.PlayRandomSound(ESoundSet.GasSporeExplosion, Coord, Level.World.Player);
            if (m_noisy) {
                Level.World.Player.InteruptAutoMove();
                Affects.Awaken.LoudNoise(Square, Level.World.Player.CanSee(Coord) ? String.Format("The {0} explodes with a loud bang.", Description) : "You hear a loud explosion");
            }
            Level.Explosion(Coord, m_tile);

            Patterns.PerformOnSquares(Square, Patterns.Pattern_Range1, sq => {
                this.DoExplodeEffect(sq);
            });
            Kill(String.Format("were killed by an exploding {0}.", Description), null);
        }

        protected virtual void DoExplodeEffect(Square sq)
        {
            if (sq.Monster != null) {
                // Each ExplodeAttack in the passive attacks deals its own rolled damage, so
                // several such entries hit the same monster several times.
                foreach (var he in Info.PassiveAttacks) {
                    var ea = he as ExplodeAttack;
                    if (ea != null) {
                        sq.Monster.TakeDamage(new Damage(ea.DmgFunc.Func(),
                            ea.Type, AttackType.Explosion, this, null,
                            String.Format("an exploding {0}", Description), ea.MagicResLevel));
                    }
                }
            }
        }

        public class ExplodeAttack : Attack
        {
            public DamageType Type { get; private set; }
            public DmgFunc DmgFunc { get; private set; }
            public MagicResLevel MagicResLevel { get; private set; }

            public ExplodeAttack(DamageType type, DmgFunc dmgFunc, MagicResLevel magicResLevel)
            {
                Type = type;
                DmgFunc = dmgFunc;
                MagicResLevel = magicResLevel;
            }

            /// <summary>
            /// Always hits; Hit then sets off the attacker's explosion, and that explosion deals
            /// the damage through DoExplodeEffect.
            /// </summary>
            public override bool HitRoll(Monster target)
            {
                return true;
            }

            public override void Hit(Monster target)
            {
                ExplodingEnemy e = (ExplodingEnemy) Attacker;
                e.Explode(target);
            }

            override public String ToString()
            {
                return "Exploding Attack";
            }
        }
    }
}
