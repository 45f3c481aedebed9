/*
 * Decides one turn for an enemy by running a fixed priority list of possible actions and returning
 * the first result that did not fail. Think sets per-turn state first: the level, the player,
 * where the monster believes the player stands, its distance to that spot, and whether the player
 * lies along a straight throwing line. It clears the level and player again after the actions have
 * run. Each Try step checks its own gates (flags, distance, health, random chance) and returns
 * CommandCompletedArgs.Failed to pass control to the next step. AIData holds state that lasts
 * across turns, such as the believed player coordinate and a wander target, and it is stored on
 * the monster itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dungeon.Items;
using Dungeon.Items.Wands;
using Dungeon.Items.Equipment.Weapons;
using Dungeon.Items.Scrolls;
using Dungeon.Items.Potions;
using Dungeon.Items.Armor;
using Dungeon.Monsters;
using Dungeon.Affects;

namespace Dungeon.Monsters.AI {
    /// <summary>
    /// Each instance is bound to one Enemy. Level and Player are only valid while Think is running,
    /// so the protected members that read them must be called from inside ThinkCore.
    /// </summary>
    public class MonsterAI {
        /// <summary>
        /// Set once in the constructor. Every decision reads this monster's flags, health, items
        /// and position.
        /// </summary>
        protected Enemy Monster { get; private set; }

        public MonsterAI(Enemy monster) {
            Monster = monster;
        }

        /// <summary>
        /// Assigned in BeginThink and reset to null in EndThink. Outside a Think call, any member
        /// that reads Level will hit null.
        /// </summary>
        protected Level Level { get; private set; }
        /// <summary>
        /// Same lifetime as Level. ThinkPlayerCoord falls back to Player.Coord, so reading it
        /// outside Think with no stored coordinate would dereference a null Player.
        /// </summary>
        protected Player Player { get; private set; }

        /// <summary>
        /// Seven squares is the cutoff used throughout. Throwing lines and spells only happen below
        /// it, and walking toward nearby items only happens at or beyond it.
        /// </summary>
        const int distancePlayerNotUrgent = 7;

        /// <summary>
        /// Returns the spot the monster believes the player occupies, not necessarily the real one.
        /// UpdateThinkPlayerPos may have stored a nearby random square instead. A nil stored
        /// coordinate falls back to the live player position.
        /// </summary>
        public Coord ThinkPlayerCoord {
            get {
                return AIData.ThinkPlayerCoord.IsNil() ? Player.Coord : AIData.ThinkPlayerCoord;
            }
        }

        /// <summary>
        /// Below six squares a monster pathfinds toward the player or stays near. At six or more,
        /// TryWander may send it off on its own.
        /// </summary>
        const int distanceCanWander = 6;
        /// <summary>
        /// Item use for escape, defence, self-targeted wands and scrolls only happens within three
        /// squares of the believed player spot.
        /// </summary>
        const int distanceMonsterDoesOffensiveActions = 3;

        /// <summary>
        /// Computed once per turn in BeginThink from ThinkPlayerCoord and Monster.Coord. All the
        /// gates in the Try methods read this cached value rather than recomputing it.
        /// </summary>
        public int DumbDistance { get; private set; }
        
        /// <summary>
        /// Besides the wander cutoff of twenty squares, the same value is also used as the health
        /// percentage that triggers escaping and as the percent chance for several offensive item
        /// checks.
        /// </summary>
        const int distanceAlwaysWander = 20;

        /// <summary>
        /// Reset in every BeginThink. It can only become true when the player is nearer than seven
        /// squares and a straight direction exists. TryOffensiveItems requires it for every ranged
        /// attack.
        /// </summary>
        public bool IsInThrowableLineOfSight { get; private set; }
        /// <summary>
        /// Stays Direction.None unless Util.IsDirectionFromPos finds a direction. Ranged commands
        /// target the square one step from the monster in this direction, not the player's square.
        /// </summary>
        public Direction ThrowableDirection { get; private set; }

        /// <summary>
        /// Order matters. Escape and defence come before offence, and movement comes last. A step
        /// that returns anything other than a failed result ends the turn, so an earlier successful
        /// step keeps every later one from being tried. A step whose command itself fails lets the
        /// chain continue.
        /// </summary>
        virtual protected async Task<CommandCompletedArgs> ThinkCore() {
            // Try to teleport from current position
            var ret = await TryTeleportAsync();
            if (!ret.CommandFailed)
                return ret;

            // Try to escape with use items
            ret = await TryEscapeItems();
            if (!ret.CommandFailed)
                return ret;

            // Try defensive items
            ret = await TryDefensiveItems();
            if (!ret.CommandFailed)
                return ret;

            // Try Running away
            ret = await TryRunAway();
            if (!ret.CommandFailed)
                return ret;

            // Try to cast a spell
            ret = await TrySpellCasting();
            if (!ret.CommandFailed)
                return ret;

            // Try other offensive items
            ret = await TryOffensiveItems();
            if (!ret.CommandFailed)
                return ret;

            // Try to pickup usefull stuff
            ret = await TryPickUpUsefulStuff();
            if (!ret.CommandFailed)
                return ret;

            // Just walk around
            ret = await TryWander();
            if (!ret.CommandFailed)
                return ret;

            // Wandering done, continue on streight towards player or attack if next to him
            if (DumbDistance > 1) {
                ret = await MoveTowardsPlayerAsync();
                if (!ret.CommandFailed)
                    return ret;
            }

            // give up on running towards the player (probably being stopped by a wall) and attack if next to him
            ret = await MeleeAttackAsync();
            if (!ret.CommandFailed)
                return ret;

            // Every option failed. The caller receives Failed and no action was taken this turn.
            return CommandCompletedArgs.Failed;
        }

        /// <summary>
        /// BeginThink must run first because every step reads Level, Player and the cached distance
        /// fields.
        /// </summary>
        public async Task<CommandCompletedArgs> Think() {
            BeginThink();
            // ThinkCore is awaited before EndThink clears Player and Level, so every step reads
            // them while they are still set.
            CommandCompletedArgs ret = await ThinkCore();
            EndThink();
            return ret;
        }
        
        /// <summary>
        /// Order matters here. Level and Player must be set before UpdateThinkPlayerPos reads
        /// Player. ThinkPlayerCoord must be refreshed before DumbDistance and the line-of-sight
        /// check use it.
        /// </summary>
        private void BeginThink() {
            Level = Monster.Level;
            Player = Level.World.Player;
            UpdateThinkPlayerPos();
            DumbDistance = ThinkPlayerCoord.DumbDistance(Monster.Coord);


            // Reset so a throwing line found on an earlier turn cannot leak into this one when no
            // direction applies.
            IsInThrowableLineOfSight = false;
            ThrowableDirection = Direction.None;
            Direction d;
            // The line check only runs when the player is close and lies along a direction. For
            // example, a monster at (2,2) with the believed player at (5,5) may get a diagonal
            // direction, and the squares between them are then tested.
            if (DumbDistance < distancePlayerNotUrgent && 
                Util.IsDirectionFromPos(Monster.Coord, ThinkPlayerCoord, out d)) {
                    ThrowableDirection = d;
                    IsInThrowableLineOfSight = Util.IsInThrowableLineOfSight(
                        Monster.Square, Level.GetExistingSquare(ThinkPlayerCoord), ThrowableDirection);
            }
            
            // A weapon-using monster that is at least as fast as the player, not already escaping,
            // and below 20 percent health starts escaping. For example, 9 of 50 health gives
            // 9*100/50 = 18, which is below 20, so it escapes. The value from Util.Random.Next(30)
            // is passed to Activate.
            if (Monster.MoveSpeed >= Player.MoveSpeed &&
                (Monster.Info.Flags & MonsterFlags.UsesWeapons) == MonsterFlags.UsesWeapons &&
                !Monster.IsEscaping && Monster.Health.Current*100/Monster.Health.Max < distanceAlwaysWander)
            {
                Monster.Buffs.Escaping.Activate(Util.Random.Next(30));
            }
        }

        void EndThink() {
            Player = null;
            Level = null;
        }

        /// <summary>
        /// Created lazily and stored on the Enemy, not on this AI object. The wander target and
        /// believed player spot therefore survive between turns and between AI instances for the
        /// same monster.
        /// </summary>
        Enemy.AIDataBase AIData {
            get {
                if (Monster.AIData == null)
                    Monster.AIData = new Enemy.AIDataBase();
                return Monster.AIData;
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the stored spot becomes the real player
        /// coordinate if it already equals it, or if the player is not displaced, or if the 75
        /// percent check passes. Only otherwise is a random square around the player chosen.
        /// </summary>
        void UpdateThinkPlayerPos() {
            var p = Player;
            if (!AIData.ThinkPlayerCoord.IsNil() && AIData.ThinkPlayerCoord == p.Coord || !p.IsDisplaced || Util.PercentChance(75)) {
                AIData.ThinkPlayerCoord = p.Coord;
            }
            else
            {
                // randomly move around the player
                Square sqPlayer = p.Square;
                // Candidates come from Pattern_Range2 around the player. The predicate keeps
                // squares a creature could move into, plus the player's own square, so the
                // believed spot can still be correct by chance.
                Square sqNew = Patterns.RandomSquareInPattern(
                    sqPlayer,
                    Patterns.Pattern_Range2,
                    Patterns.Options.Default,
                    (sq2) => sq2.CanMoveInto || sq2 == sqPlayer);
                AIData.ThinkPlayerCoord = sqNew.Coord;
            }
        }
        /// <summary>
        /// True when health is not full and below 2, or below a third of max. With max 30, any
        /// value under 10 qualifies. With max 1 and current 1 it is false, because health is full
        /// and 1 is not below 1/3 = 0.
        /// </summary>
        protected bool WantsToUseDefensiveItems {
            get {
                var h = Monster.Health;
                return (h.Current < 2 && h.Max != h.Current || h.Current < h.Max/3);
            }
        }

        /// <summary>
        /// The distance is recomputed from the current coordinate here instead of using
        /// DumbDistance, because earlier steps in the same turn may have moved the monster.
        /// </summary>
        protected async Task<CommandCompletedArgs> MoveTowardsPlayerAsync() {
            var p = Player;
            var dumbDistance = Monster.Coord.DumbDistance(ThinkPlayerCoord);
            CommandCompletedArgs ret;

            // A blind monster facing a stealthy player tries a random step first and only falls
            // through to the normal approach if that step fails.
            if (Monster.IsBlind && p.IsStealthy) {
                ret = await MoveCommand.MoveRandomlyAsync(Monster);
                if (!ret.CommandFailed)
                    return ret;
            }
        
            
            // Pathfinding is used for monsters flagged FollowStairs or for players within six
            // squares. Farther monsters without the flag use the simple greedy step below.
            if ((Monster.Info.Flags & MonsterFlags.FollowStairs) == MonsterFlags.FollowStairs ||
                dumbDistance < distanceCanWander) {
                ret = await Monster.MoveCommand.MoveTowardsAsync(ThinkPlayerCoord);
                if (!ret.CommandFailed)
                    return ret;

                // When adjacent, random steps would only lead the monster away, so nothing more is
                // tried and Failed lets ThinkCore fall through to the melee attack.
                if (dumbDistance == 1) {
                    // default failed

                }
                else {
                    // Up to ten random moves are tried when the path toward the player is blocked,
                    // stopping at the first one that succeeds.
                    for (int i = 0; i < 10; i++) {
                        ret = await MoveCommand.MoveRandomlyAsync(Monster);
                        if (!ret.CommandFailed)
                            return ret;
                    }
                }

                // Failed is returned even though a path was attempted, so the greedy step below
                // never runs for these monsters.
                return CommandCompletedArgs.Failed; // swallow it up, not applicable
            }

            // path was shorter, advance in that direction
            int x = p.Coord.X - Monster.Coord.X;
            int y = p.Coord.Y - Monster.Coord.Y;
            if (x != 0)
                x /= Math.Abs(x);
            if (y != 0)
                y /= Math.Abs(y);

            ret = await Monster.MoveCommand.TryMoveOneSquareAsync(Level.GetExistingSquare(Monster.Coord.X + x, Monster.Coord.Y + y));
            if (!ret.CommandFailed)
                return ret;

            ret = await Monster.MoveCommand.TryMoveOneSquareAsync(Level.GetExistingSquare(Monster.Coord.X + x, Monster.Coord.Y));
            if (!ret.CommandFailed)
                return ret;

            ret = await Monster.MoveCommand.TryMoveOneSquareAsync(Level.GetExistingSquare(Monster.Coord.X, Monster.Coord.Y + y));
            if (!ret.CommandFailed)
                return ret;

            // All three greedy steps were blocked, so up to ten random moves are tried before
            // giving up.
            for (int i = 0; i < 10; i++) {
                ret = await MoveCommand.MoveRandomlyAsync(Monster);
                if (!ret.CommandFailed)
                    return ret;
            }

            return CommandCompletedArgs.Failed; 

        }


        /// <summary>
        /// The attack targets the believed player square. If the player is not there, for example
        /// because the believed spot was a random square near a displaced player, Level.Miss is
        /// shown at that spot and the turn is not spent.
        /// </summary>
        protected async Task<CommandCompletedArgs> MeleeAttackAsync() {
            var sq = Level.GetExistingSquare(ThinkPlayerCoord);
            if (sq.Monster == null || !sq.Monster.IsPlayer) {
                Level.Miss(ThinkPlayerCoord);
                return CommandCompletedArgs.Failed;
            }

            // IsValidTarget is checked before activating, so an invalid square gives Failed
            // instead of running the attack.
            var cmd = new AttackCommand(Monster, 1);
            if (cmd.IsValidTarget(sq))
                return await cmd.ActivateAsync(sq);
            else
                return CommandCompletedArgs.Failed;
        }

        /// <summary>
        /// Gated on the UsesWeapons flag, being within three squares, and low health. Wands with
        /// charges are checked first, then scrolls, then potions. Only the first matching item is
        /// used, on the monster's own square, and its command result is returned even if that
        /// command fails.
        /// </summary>
        protected async Task<CommandCompletedArgs> TryDefensiveItems() {
            int dist = DumbDistance;

            if ((Monster.Info.Flags & MonsterFlags.UsesWeapons) != MonsterFlags.UsesWeapons)
                return CommandCompletedArgs.Failed;

            if (dist > distanceMonsterDoesOffensiveActions)
                return CommandCompletedArgs.Failed;

            if (!WantsToUseDefensiveItems)
                return CommandCompletedArgs.Failed;

            // Wands need Charges above zero. Scrolls and potions below are taken by their flag
            // alone.
            foreach (var item in Monster.Items.FlatList) {
                var wand = item as Wand;
                if (wand != null &&
                    wand.Charges > 0 &&
                    (wand.Info.Flags & ItemFlags.EnemyUsesDefensivelyOnSelf) == ItemFlags.EnemyUsesDefensivelyOnSelf) {
                        var cmd = new ZapCommand(item, Monster);
                        return await cmd.ActivateAsync(Monster.Square);
                }
            }

            foreach (var item in Monster.Items.FlatList) {
                    var scroll = item as Scroll;
                    if (scroll != null && (scroll.Info.Flags & ItemFlags.EnemyUsesDefensivelyOnSelf) == ItemFlags.EnemyUsesDefensivelyOnSelf) {
                        var cmd = new ReadCommand(item, Monster);
                        return await cmd.ActivateAsync(Monster.Square);
                    }
            }
            foreach (var item in Monster.Items.FlatList) {
                var potion = item as Potion;
                if (potion != null &&
                    (potion.Info.Flags & ItemFlags.EnemyUsesDefensivelyOnSelf) == ItemFlags.EnemyUsesDefensivelyOnSelf)
                {
                    var cmd = new DrinkCommand(item, Monster);
                    return await cmd.ActivateAsync(Monster.Square);
                }
            }

            return CommandCompletedArgs.Failed;
        }

        /// <summary>
        /// Requires the monster to be adjacent to, or on, the believed player spot, to be escaping
        /// or badly hurt, and to be able to teleport. The teleport command is activated with a null
        /// target.
        /// </summary>
        protected async Task<CommandCompletedArgs> TryTeleportAsync() {
            int dist = DumbDistance;

            if (dist <= 1 &&
                (Monster.IsEscaping || WantsToUseDefensiveItems) &&
                Monster.CanTeleport)
            {
                var cmd = new TeleportCommand(Monster);
                return await cmd.ActivateAsync(null);
            }
            
            return CommandCompletedArgs.Failed;
        }

        /// <summary>
        /// Only used by an escaping weapon user within three squares. It follows the same wand,
        /// then scroll, then potion order as TryDefensiveItems, but selects items flagged
        /// EscapeItem.
        /// </summary>
        protected async Task<CommandCompletedArgs> TryEscapeItems() {
            int dist = DumbDistance;

            if (Monster.IsEscaping &&
                dist <= distanceMonsterDoesOffensiveActions &&
				Monster.Info.Flags.HasFlag(MonsterFlags.UsesWeapons)) {

                foreach (var item in Monster.Items.FlatList) {
                    var wand = item as Wand;
                    if (wand != null &&
                        wand.Charges > 0 &&
                        (wand.Info.Flags & ItemFlags.EscapeItem) == ItemFlags.EscapeItem) {
                        var cmd = new ZapCommand(item, Monster);
                        return await cmd.ActivateAsync(Monster.Square);
                    }
                }
                foreach (var item in Monster.Items.FlatList) {
                    var scroll = item as Scroll;
                    if (scroll != null && (scroll.Info.Flags & ItemFlags.EscapeItem) == ItemFlags.EscapeItem) {
                        var cmd = new ReadCommand(item, Monster);
                        return await cmd.ActivateAsync(Monster.Square);
                    }
                }
                foreach (var item in Monster.Items.FlatList) {
                    var potion = item as Potion;
                    if (potion != null &&
                        (potion.Info.Flags & ItemFlags.EscapeItem) == ItemFlags.EscapeItem) {
                        var cmd = new DrinkCommand(item, Monster);
                        return await cmd.ActivateAsync(Monster.Square);
                    }
                }
            }

            return CommandCompletedArgs.Failed;
        }
        /// <summary>
        /// Only escaping monsters run. The first pass takes the first neighbouring square, in
        /// Util.AllDirections order, that is strictly farther from the believed player spot and is
        /// a valid move target.
        /// </summary>
        protected async Task<CommandCompletedArgs> TryRunAway() {
            if (Monster.IsEscaping) {
                var dist = DumbDistance;

                // first, any space they can run to that isn't where the player is
                foreach (var dir in Util.AllDirections) {
                    var coord = Monster.Coord.GetCoordInDir(dir);
                    if (coord.DumbDistance(ThinkPlayerCoord) > dist) {
                        var sq = Level.GetExistingSquare(coord);
                        var cmd = Monster.MoveCommand;
                        if (cmd.IsValidTarget(sq))
                            return await cmd.ActivateAsync(sq);
                    }
                }

                // escape in a general direction
                if (dist > 1) {
                    foreach (var dir in Util.AllDirections) {
                        var coord = Monster.Coord.GetCoordInDir(dir);
                        if (coord.DumbDistance(ThinkPlayerCoord) >= dist) {
                            var sq = Level.GetExistingSquare(coord);
                            var cmd = Monster.MoveCommand;
                            if (cmd.IsValidTarget(sq))
                                return await cmd.ActivateAsync(sq);
                        }
                    }
                }
            }

            return CommandCompletedArgs.Failed;
        }
        /// <summary>
        /// Requires the SpellCaster flag and a cooldown at exactly zero. Anything else returns
        /// Failed so the next step in ThinkCore can run.
        /// </summary>
        protected async Task<CommandCompletedArgs> TrySpellCasting() {
            if ((Monster.Info.Flags & MonsterFlags.SpellCaster) != MonsterFlags.SpellCaster) {
                return CommandCompletedArgs.Failed;
            }

            if (Monster.TurnsTillSpell != 0) {
                return CommandCompletedArgs.Failed;
            }

            int dist = DumbDistance;
            // A spell is attempted only when the player is nearer than seven squares and the
            // monster is not blind.
            if (dist < distancePlayerNotUrgent && !Monster.IsBlind) {
                // A named monster counts at double level for cooldown and fizzle purposes. Spell
                // selection below still uses the plain ExperienceLevel.
                int level = Monster.NamedMobInfo == null ? Monster.ExperienceLevel : Monster.ExperienceLevel * 2;
                // The cooldown is set before the fizzle check and before any branch that returns
                // Failed, so those outcomes still start the wait. Level 3 gives 7 turns. Level 9
                // gives max(2, 1) = 2.
                Monster.TurnsTillSpell = Math.Max(2,10 - level);

                // A fizzle still returns Completed, which uses up the turn. If Next returns a
                // value below its argument, a caster at level 2 or lower always fizzles, and
                // higher levels fizzle less often.
                if (Util.Random.Next(level) < 2) {
                    if (Player.CanSee(Monster.Coord)) {
                        Util.ShowMessage("{0} points at you, then curses. [Failed to cast spell]",
                            Monster.Description);
                    }
                    return CommandCompletedArgs.Completed;
                }

                // The value is between 1 and ExperienceLevel when Next returns values below its
                // argument. Higher-level casters can therefore reach the later cases, and anything
                // above 18 falls to the default psi bolt.
                int spellType = Util.Random.Next(Monster.ExperienceLevel) + 1;
                // nothing to heal or already fast: cast a psi bolt instead
                if (spellType == 2 && Monster.Health.Current == Monster.Health.Max)
                    spellType = 1;
                if (spellType == 3 && Monster.IsFast)
                    spellType = 1;

                switch (spellType) {
                    case 1: // psi bolt
                    case 5:
                    case 6:
                    default:
                        // Every targeted spell needs the monster to see the player. Otherwise it
                        // returns Failed, with the cooldown already reset.
                        if (Monster.CanSee(Player.Coord)) {
                            if (Player.CanSee(Monster.Coord)) {
                                Util.ShowMessage("{0} casts a Psi Bolt at you!", Monster.Description);
                            }
                            Level.SpellEffect(Monster.Coord, Player.Coord);

                            // Magic immunity cancels the bolt after the effect is shown, and the
                            // turn still counts as completed.
                            if (Player.IsMagicImmune) {
                                Level.TriggerImmune(Player.Coord);
                                return CommandCompletedArgs.Completed;
                            }

                            // The ExperienceLevel is halved with integer division before the roll,
                            // so levels 4 and 5 give the same first argument to XDX. The golden
                            // naga adds a second roll on top.
                            int damage = Util.XDX(Monster.ExperienceLevel / 2, 6);
                            if (Monster.Info == Constants.Monsters.GoldenNaga)
                                damage += Util.XDX(4, 6);

                            // Outside the end game the damage is halved, rounding up. For example,
                            // 7 becomes (7+1)/2 = 4.
                            if (!Level.World.IsInEndGame)
                                damage = (damage + 1) / 2;

                            // The message wording depends on the final damage, in bands of up to
                            // 5, up to 10, up to 20, and above 20.
                            if (damage <= 5)
                                Util.ShowMessage("You get a slight headache. [{0} damage]", damage);
                            else if (damage <= 10)
                                Util.ShowMessage("Your brain is on fire! [{0} damage]", damage);
                            else if (damage <= 20)
                                Util.ShowMessage("Your head suddenly aches painfully! [{0} damage]", damage);
                            else
                               Util.ShowMessage("Your head suddenly aches very painfully! [{0} damage]", damage);

                            // The damage is dealt as magic spell damage from this monster, with
                            // the magic resistance level taken from MagicResLevel.ForSpell.
                            Player.TakeDamage(new Damage(
                                damage,
                                DamageType.Magic,
                                AttackType.MagicSpell,
                                Monster,
                                null,
                                $"{Monster.aMonster()}'s psi bolt",
                                MagicResLevel.ForSpell(Monster)));
                        }
                        else {
                            return CommandCompletedArgs.Failed;
                        }
                    break;

                    // A cure self heals the monster and needs no sight of the player. It is
                    // replaced by a psi bolt earlier whenever health is already full.
                    case 2: // heal self
                        if (Player.CanSee(Monster.Coord)) {
                            Util.ShowMessage("{0} casts a cure self!", Monster.Description);
                        }
                        Level.SpellEffect(Monster.Coord, Monster.Coord);

                        Monster.Health.GainHealth(Util.XDX(3, 6));
                    break;

                    case 3: // speed self
                        if (Player.CanSee(Monster.Coord)) {
                            Util.ShowMessage("{0} casts haste self!", Monster.Description);
                        }
                        Level.SpellEffect(Monster.Coord, Monster.Coord);

                        // Speed is added as an intrinsic. A monster that is already fast gets a
                        // psi bolt instead, swapped before the switch.
                        Monster.Buffs.Speed.AddIntrinsic();
                    break;

                    case 4: // stun player
                        if (Monster.CanSee(Player.Coord)) {

                            if (Player.CanSee(Monster.Coord)) {
                                Util.ShowMessage("{0} casts stun!", Monster.Description);
                            }
                            Level.SpellEffect(Monster.Coord, Player.Coord);

                            // The stun length depends on Dexterity: a value below 12 uses the
                            // larger 6,6 roll. Passing the resistance check halves it, and
                            // immunity forces it down to 1 turn.
                            int turns = Util.XDX(4, 4);
                            if (Player.Attributes.Dexterity.Current < 12)
                                turns = Util.XDX(6, 6);
                            if (Player.CheckMagicResistance(MagicResLevel.ForSpell(Monster)))
                                turns /= 2;
                            if (Player.IsMagicImmune)
                                turns = 1;
                            Player.Buffs.Stunned.Activate(turns);
                        }
                        else {
                            return CommandCompletedArgs.Failed;
                        }
                    break;

                    case 7:
                    case 8: // drain strenght
                        if (Monster.CanSee(Player.Coord)) {
                            if (Player.CanSee(Monster.Coord)) {
                                Util.ShowMessage("{0} casts drain strength!", Monster.Description);
                            }
                            Level.SpellEffect(Monster.Coord, Player.Coord);

                            // Either immunity or a passed resistance check cancels the drain
                            // entirely, after the message and the immune effect have been shown.
                            if (Player.IsMagicImmune || Player.CheckMagicResistance(MagicResLevel.ForSpell(Monster))) {
                                Util.ShowMessage("You feel momentarily weakened.");
                                Level.TriggerImmune(Player.Coord);
                                return CommandCompletedArgs.Completed;
                            }
                            else {
                                int extraLevels = Util.DX(Monster.ExperienceLevel - 6);
                                // For example, with Strength 3 and extraLevels 2, dam is 2, so the
                                // player takes 12 damage and loses 12 max health. With Strength 10
                                // and extraLevels 4, dam is -3, so no damage is dealt.
                                int dam = 3 - Player.Attributes.Strength.Current + extraLevels;
                                if (dam > 0) {
                                    Player.TakeDamage(
                                        new Damage(dam*6, DamageType.Magic, AttackType.MagicSpell,
                                        Monster, null, $"{Monster.Description}'s drain strength spell",
                                        MagicResLevel.ForSpell(Monster)));
                                    Player.Health.IncreaseMax(-dam * 6);
                                }
                                // Levels already paid as damage are removed. In the first example
                                // above this leaves 0, which breaks out before any Strength loss.
                                // In the second it leaves 4, so Strength drops by 4.
                                extraLevels -= dam > 0 ? dam : 0;
                                if (extraLevels == 0) {
                                    break;
                                }
                                Player.Attributes.Strength.DecreaseIntrinsic(extraLevels, "You suddenly feel weaker!");
                            }
                        }
                        else {
                            return CommandCompletedArgs.Failed;
                        }
                    break;

                    case 9:
                    case 10://destroy armor
                        if (Monster.CanSee(Player.Coord)) {
                            if (Player.CanSee(Monster.Coord)) {
                                Util.ShowMessage("{0} casts destroy armor!", Monster.Description);
                            }
                            Level.SpellEffect(Monster.Coord, Player.Coord);

                            if (Player.IsMagicImmune) {
                                Util.ShowMessage("A field of force surrounds you!");
                                Level.TriggerImmune(Player.Coord);
                                return CommandCompletedArgs.Completed;
                            }

                            DamageArmor.DoAffect(Player.Square);
                        }
                        else {
                            return CommandCompletedArgs.Failed;
                        }
                    break;

                    case 11:
                    case 12:
                    case 13: // curse items
                        if (Monster.CanSee(Player.Coord)) {
                            if (Player.CanSee(Monster.Coord)) {
                                Util.ShowMessage("{0} casts curse items!", Monster.Description);
                            }
                            Level.SpellEffect(Monster.Coord, Player.Coord);

                            // An immune player uses D3 instead of D6 for the count. The count is
                            // then capped at the number of items not already cursed, so it can
                            // fall to zero and the loop then does nothing.
                            int count = Player.IsMagicImmune ? Util.D3() : Util.D6();

                            var itemsForConsideration = Player.Items.FlatList.Where(
                                item => item.BUC != BUC.Cursed
                                ).ToList();
                            count = Math.Min(count, itemsForConsideration.Count);

                            Util.ShowMessage("You feel as if you need some help.");

                            // A wielded Magicbane absorbs the whole spell, so no item is cursed.
                            // The turn still counts as completed.
                            if (Player.MainWeapon != null && Player.MainWeapon.Info == Constants.Items.Weapons.Magicbane) {
                                Util.ShowMessage("You feel a malignant aura surround the magic-absorbing blade. [The curse was absorbed by MagicBane]");
                                return CommandCompletedArgs.Completed;
                            }
                            else {
                                Util.ShowMessage("You feel a malignant aura surround you. [{0} random inventory items were cursed.]", count);
                                // Items are picked at random and removed from the candidate list
                                // after each pick, so no item is chosen twice.
                                for (; count != 0; --count) {
                                    int itemIndex = Util.Random.Next(itemsForConsideration.Count);
                                    Item item = itemsForConsideration[itemIndex];
                                    itemsForConsideration.RemoveAt(itemIndex);
                                    item.Curse();
                                }
                            }
                        }
                        else {
                            return CommandCompletedArgs.Failed;
                        }
                    break;

                    case 14:
                    case 15:// aggrevate mosnsters
                        if (Monster.CanSee(Player.Coord)) {
                            if (Player.CanSee(Monster.Coord)) {
                                Util.ShowMessage("{0} casts aggravate monsters!", Monster.Description);
                            }
                            // The spell effect is drawn on the caster's own square because the
                            // spell acts around the caster rather than on the player.
                            Level.SpellEffect(Monster.Coord, Monster.Coord);

                            Awaken.AggravateMonsters(Monster);
                        }
                        else {
                            return CommandCompletedArgs.Failed;
                        }
                    break;

                    case 16:
                    case 17:
                    case 18:// create monsters
                        if (Monster.CanSee(Player.Coord)) {
                            if (Player.CanSee(Monster.Coord)) {
                                Util.ShowMessage("{0} casts summon nasties!", Monster.Description);
                            }
                            Level.SpellEffect(Monster.Coord, Monster.Coord);

                            // The number of monsters comes from the player's level divided by 3
                            // with integer division, and they are placed around the player's
                            // square.
                            Affects.CreateMonster.CreateMonsters(Util.DX(Player.ExperienceLevel/3), Player.Square, null);

                        }
                        else {
                            return CommandCompletedArgs.Failed;
                        }
                    break;
                }

                // Reaching the end means a spell was cast, so this step ends the turn.
                return CommandCompletedArgs.Completed;
            }

            // The player is seven or more squares away, or the monster is blind. This path is
            // reached without touching the cooldown.
            return CommandCompletedArgs.Failed;
        }

        /// <summary>
        /// The rules are checked in order. Unpaid items are always refused. Gold is wanted by a
        /// LovesGold monster even without UsesWeapons. Every other item needs UsesWeapons.
        /// </summary>
        bool WantItem(Item item) {
            if (item.IsUnpaid)
                return false;

            if ((Monster.Info.Flags & MonsterFlags.LovesGold) == MonsterFlags.LovesGold && item.Info == Constants.Items.Gold)
                return true;

            bool useWeapons = (Monster.Info.Flags & MonsterFlags.UsesWeapons) == MonsterFlags.UsesWeapons;
            if (!useWeapons)
                return false;

            // A weapon is wanted only when nothing is wielded, whatever its quality.
            if (item is Weapon) {
                return Monster.MainWeapon == null;
            }

            // Armor is always taken for an empty slot. With the slot filled, it is refused if its
            // worth is negative, and taken only if it is strictly better than what is worn.
            if (item is Armor) {
                Armor a = (Armor) item;
                Armor currentArmor = (Armor)Monster.GetEquipmentForSlot(a.Slot);
                if (currentArmor == null)
                    return true;

                if (a.EmenyArmorWorth < 0)
                    return false;

                if (a.EmenyArmorWorth > currentArmor.EmenyArmorWorth)
                    return true;
                return false;
            }

            // Potions, scrolls and wands are wanted when they carry any one of the four enemy-use
            // flags that the Try methods look for.
            if (item is Potion)
                return (item.Info.Flags & (ItemFlags.EnemyUsesOnPlayer|ItemFlags.EnemyUsesOnSelf|
                        ItemFlags.EnemyUsesDefensivelyOnSelf|ItemFlags.EnemyUsesDefensivelyOnPlayer)) != 0;
            if (item is Scroll)
                return (item.Info.Flags & (ItemFlags.EnemyUsesOnPlayer|ItemFlags.EnemyUsesOnSelf|
                        ItemFlags.EnemyUsesDefensivelyOnSelf|ItemFlags.EnemyUsesDefensivelyOnPlayer)) != 0;
            if (item is Wand)
                return (item.Info.Flags & (ItemFlags.EnemyUsesOnPlayer|ItemFlags.EnemyUsesOnSelf|
                        ItemFlags.EnemyUsesDefensivelyOnSelf|ItemFlags.EnemyUsesDefensivelyOnPlayer)) != 0;

            return false;
        }

        /// <summary>
        /// Pickup and equipping on the current square do not return a result, so the turn goes on
        /// to the later steps. A result only comes back when the monster moves toward a wanted
        /// item.
        /// </summary>
        protected async Task<CommandCompletedArgs> TryPickUpUsefulStuff() {
            var onSquare = Monster.Square;
            if (onSquare.HasItems) {
                // Wanted items are gathered first, so Pickup does not change the item collection
                // while it is being enumerated.
                var itemsToPickUp = new List<Item>();
                foreach (var item in onSquare.Items) {
                    if (WantItem(item))
                        itemsToPickUp.Add(item);
                }
                foreach (var item in itemsToPickUp) {
                    Monster.Pickup(item);
                    // Called after every pickup, so a weapon picked up by a monster holding no
                    // main weapon is wielded at once.
                    WieldOptimumWeapon();
                    var a = item as Armor;
                    if (a != null)
                        Monster.Equip(a);
                }
            }

            // Detours to items only happen when the player is seven or more squares away. It takes
            // the first neighbouring square, in Util.AllDirections order, holding something wanted
            // whose move succeeds.
            if (DumbDistance >= distancePlayerNotUrgent) {
                foreach (var dir in Util.AllDirections) {
                    if (WantsAnyItemInSquare(Level.GetExistingSquare(Monster.Coord.GetCoordInDir(dir)))) {
                        var cmd = await Monster.MoveCommand.MoveTowardsAsync(Monster.Coord.GetCoordInDir(dir));
                        if (!cmd.CommandFailed)
                            return cmd;
                    }
                }
            }

            return CommandCompletedArgs.Failed;
        }

        /// <summary>
        /// Reports whether at least one item on the square passes WantItem. It stops at the first
        /// match.
        /// </summary>
        bool WantsAnyItemInSquare(Square sq) {
            foreach (var item in sq.Items) {
                if (WantItem(item))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Restricted to weapon users. There are four tiers, each with its own range and percent
        /// chance, tried in order. Within a tier, the first matching item in FlatList is used and
        /// its command result is returned.
        /// </summary>
        protected async Task<CommandCompletedArgs> TryOffensiveItems() {

            if ((Monster.Info.Flags & MonsterFlags.UsesWeapons) != MonsterFlags.UsesWeapons)
                return CommandCompletedArgs.Failed;


            int dist = DumbDistance;
            // A self-targeted wand can be used within three squares, with the 20 percent chance.
            if (dist <= distanceMonsterDoesOffensiveActions && Util.PercentChance(distanceAlwaysWander)) {
                foreach (var item in Monster.Items.FlatList) {
                    var wand = item as Wand;
                    if (wand != null &&
                        wand.Charges > 0 &&
                        (wand.Info.Flags & ItemFlags.EnemyUsesOnSelf) == ItemFlags.EnemyUsesOnSelf) {
                        var cmd = new ZapCommand(item, Monster);
                        return await cmd.ActivateAsync(Monster.Square);
                    }
                }
            }

            // Zapping at the player needs a clear throwing line, the player between two and six
            // squares away, sight, and the 20 percent chance. The zap is aimed at the first square
            // in ThrowableDirection.
            if (dist < distancePlayerNotUrgent && 
                !Monster.IsBlind && 
                IsInThrowableLineOfSight && 
                dist > 1 && Util.PercentChance(distanceAlwaysWander)) 
            {
                foreach (var item in Monster.Items.FlatList) {
                    var wand = item as Wand;
                    if (wand != null &&
                        wand.Charges > 0 &&
                        (wand.Info.Flags & ItemFlags.EnemyUsesOnPlayer) == ItemFlags.EnemyUsesOnPlayer) {
                        
                        var cmd = new ZapCommand(item, Monster);
                        return await cmd.ActivateAsync(Level.GetExistingSquare(Monster.Coord.GetCoordInDir(ThrowableDirection)));
                    }
                }
            }


            // A scroll aimed at the player is read on the monster's own square within three
            // squares, with a 20 percent chance.
            if (dist <= distanceMonsterDoesOffensiveActions && 
                !Monster.IsBlind &&
                Util.PercentChance(distanceAlwaysWander)) {
                foreach (var item in Monster.Items.FlatList) {
                    var scroll = item as Scroll;
                    if (scroll != null && (scroll.Info.Flags & ItemFlags.EnemyUsesOnPlayer) == ItemFlags.EnemyUsesOnPlayer) {
                        var cmd = new ReadCommand(item, Monster);
                        return await cmd.ActivateAsync(Monster.Square);
                    }
                }
            }

            // Harmful potions are thrown on a 40 percent chance, and only when the distance is
            // within the potion's ThrowRange for this monster.
            if (dist < distancePlayerNotUrgent && 
                !Monster.IsBlind && 
                IsInThrowableLineOfSight && 
                dist > 1 && Util.PercentChance(40))
            {
                foreach (var item in Monster.Items.FlatList) {
                    var potion = item as Potion;
                    if (potion != null &&
                        (potion.Info.Flags & ItemFlags.EnemyUsesOnPlayer) == ItemFlags.EnemyUsesOnPlayer &&
                        dist <= potion.ThrowRange(Monster)) {
                        var cmd = new ThrowCommand(item, Monster);
                        return await cmd.ActivateAsync(Level.GetExistingSquare(Monster.Coord.GetCoordInDir(ThrowableDirection)));
                    }
                }
            }

            // Throwing items are tried on an 80 percent chance. A stack of exactly one that is
            // also the wielded main weapon is kept, so the monster does not throw away its only
            // weapon.
            if (dist < distancePlayerNotUrgent && 
                !Monster.IsBlind && 
                IsInThrowableLineOfSight && 
                dist > 1 && Util.PercentChance(80)) 
            {
                foreach (var item in Monster.Items.FlatList) {
                    if ((item.Info.Flags & ItemFlags.ThrowingItem) == ItemFlags.ThrowingItem &&
                        (item.Count != 1 || Monster.MainWeapon != item) && 
                        dist <= item.ThrowRange(Monster)) {
                        var cmd = new ThrowCommand(item, Monster);
                        return await cmd.ActivateAsync(Level.GetExistingSquare(Monster.Coord.GetCoordInDir(ThrowableDirection)));
                    }
                }
            }

            return CommandCompletedArgs.Failed;
        }

        /// <summary>
        /// The negated condition makes the monster move randomly when it is a wanderer six or more
        /// squares away, or when it is twenty or more squares away and does not follow up stairs.
        /// The result of that move is returned even if it failed.
        /// </summary>
        protected async Task<CommandCompletedArgs> TryWander() {
            if (!((!Monster.Wanders || DumbDistance < distanceCanWander) && 
                 (DumbDistance < distanceAlwaysWander || Monster.FollowsUpStairs))) {
                return await MoveCommand.MoveRandomlyAsync(Monster);
            }

            // A non-wandering monster with no group that is six or more squares away heads for a
            // remembered target square. The target is chosen once from squares a creature could
            // enter, and is stored in AIData so it lasts across turns.
            if (!Monster.Wanders && Monster.Info.Group == Groups.None && DumbDistance >= distanceCanWander) {
                if (AIData.TargetWanderCoord.IsNil()) {
                    Square sq = Monster.Level.RandomNonEmptySquareWithConditions((a) => a.CanMoveIntoIfNoMonster);
                    AIData.TargetWanderCoord = sq.Coord;
                }

                CommandCompletedArgs cc = await Monster.MoveCommand.MoveTowardsAsync(AIData.TargetWanderCoord);
                // Any result other than Completed clears the target, so a new square is chosen on
                // a later turn, and this step returns Failed.
                if (cc != CommandCompletedArgs.Completed)
                    AIData.TargetWanderCoord = Coord.Nil;
                else
                    return cc;
            }

            return CommandCompletedArgs.Failed;
        }

        /// <summary>
        /// Does nothing when a main weapon is already wielded. Otherwise it calls Wield on every
        /// Weapon in FlatList order, without checking MainWeapon again between calls.
        /// </summary>
        protected void WieldOptimumWeapon() {
            if (Monster.MainWeapon != null)
                return;
            
            foreach (var item in Monster.Items.FlatList) {
                if (item is Weapon) {
                    Monster.Wield(item, false);
                }
            }
        }
    }
}
