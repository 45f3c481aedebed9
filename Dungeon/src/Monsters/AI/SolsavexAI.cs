/*
 * Chooses each turn's action for Lord Solsavex. On the turn after he follows the player down
 * stairs, he cures teleport fatigue, triggers an invigorate square effect and drinks a freshly
 * made full healing potion. Otherwise, at mid range with a clear throwing line, he may fire a
 * fire, cold or lightning beam. Within close range he may cast a random wand or spell effect. If
 * none of these is chosen, the base MonsterAI turn logic runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


using Dungeon.Items.Potions;

namespace Dungeon.Monsters.AI
{
    class SolsavexAI : MonsterAI
    {
        #region Fields

        /// <summary>
        /// Same object as the base Monster, kept with its Solsavex type so the stairs flag can be
        /// read and cleared.
        /// </summary>
        Solsavex Solsavex;

        #endregion

        #region Constructors

        public SolsavexAI(Solsavex monster)
            : base(monster)
        {
            Solsavex = monster;
        }

        #endregion

        #region Methods

        protected async override Task<CommandCompletedArgs> ThinkCore()
        {
            // If we just followed the player down the stairs, reset our flag and get a free potion.
            if(this.Solsavex.FollowedPlayerOnStairs)
            {
                // Clearing the flag first limits the bonus to one turn per stair follow; left set,
                // he would drink a new potion every turn.
                this.Solsavex.FollowedPlayerOnStairs = false;
                if(this.Player.CanSee(this.Monster.Coord))
                {
                    Util.ShowMessage("Lord Solsavex is invigorated by his new surroundings.");
                }
                if(this.Monster.HasTeleportFatigue)
                {
					this.Monster.Buffs.TeleportFatigue.Cure();
                }
				Affects.CreateMonster.SquareAffect( Affects.CreateMonster.CreateMonsterType.SolsavexInvigorate, 
                                                    this.Monster.Square, 
                                                    this.Monster.IsPlayer);

                // The potion is created uncursed with zero enchantment and put in his inventory,
                // then drunk through an ordinary DrinkCommand, so drinking uses his turn and its
                // result is what the turn returns.
                var potion = (Potion)Item.CreateItem(Constants.Items.Potions.FullHealing, this.Monster.Level, Item.ItemGenerationType.UncursedZeroEnchant);
                this.Monster.Items.AddItem(potion);
                var dc = new DrinkCommand(potion, this.Monster);
                return await dc.ActivateAsync(null);
			}
			else
			{
                // Beams are tried only at distances 2 to 4 with the player in a throwable line;
                // ThrowableDirection then gives the beam's heading.
                if( this.DumbDistance < 5 && this.DumbDistance > 1
                    && this.IsInThrowableLineOfSight)
                {
                    // The three 10% rolls are chained, so fire comes 10% of the time, cold 9% (0.9
                    // × 0.1), lightning 8.1% (0.9 × 0.9 × 0.1), and about 72.9% falls through to
                    // the spell check below.
                    if(Util.PercentChance(10))
                    {
                        // The beam starts one square out from him and runs DumbDistance squares,
                        // so at distance 3 it covers three squares; DoBeam fills tiles, which
                        // Level.Beam then draws.
                        var tiles = new List<CoordDirPair>(this.DumbDistance);
                        var startCoord = CoordExtensions.GetCoordInDir(this.Monster.Coord, this.ThrowableDirection);
                        Util.DoBeam(this.Monster,
                                    startCoord,
                                    this.ThrowableDirection,
                                    this.DumbDistance,
                                    false,
                                    delegate(Monster onMonster, Square square)
                                    {
                                        if(square.Monster != null)
                                        {
                                            // Each square the beam passes damages any monster on
                                            // it for D6_x2 fire damage with spell-level
                                            // resistance, and the fire square effect is applied
                                            // whether or not a monster is there.
                                            square.Monster.TakeDamage(new Damage(Util.D6_x2(), DamageType.Fire, AttackType.MagicSpell, Monster, null, "Lord Solsavex's fireball", MagicResLevel.ForSpell(Monster)));
                                        }
                                        Affects.Fire.SquareAffect(square, MagicResLevel.ForSpell(Monster));
                                    },
                                    tiles);
                        Monster.Level.Beam(tiles, ETile.Fire);
                        return CommandCompletedArgs.Completed;
                    }
                    else if(Util.PercentChance(10))
                    {
                        var tiles = new List<CoordDirPair>(this.DumbDistance);
                        var startCoord = CoordExtensions.GetCoordInDir(this.Monster.Coord, this.ThrowableDirection);
                        Util.DoBeam(this.Monster,
                                    startCoord,
                                    this.ThrowableDirection,
                                    this.DumbDistance,
                                    false,
                                    delegate(Monster onMonster, Square square)
                                    {
                                        if(square.Monster != null)
                                        {
                                            square.Monster.TakeDamage(new Damage(Util.D6_x2(), DamageType.Cold, AttackType.MagicSpell, Monster, null, "Lord Solsavex's bolt of cold", MagicResLevel.ForSpell(Monster)));
                                        }
                                        // As with fire, the freeze effect is applied to every beam
                                        // square, occupied or not.
                                        Affects.Freeze.SquareAffect(square, MagicResLevel.ForSpell(Monster));
                                    },
                                    tiles);
                        Monster.Level.Beam(tiles, ETile.Cold);
                        return CommandCompletedArgs.Completed;
                    }
                    else if(Util.PercentChance(10))
                    {
                        var tiles = new List<CoordDirPair>(this.DumbDistance);
                        var startCoord = CoordExtensions.GetCoordInDir(this.Monster.Coord, this.ThrowableDirection);
                        Util.DoBeam(this.Monster,
                                    startCoord,
                                    this.ThrowableDirection,
                                    this.DumbDistance,
                                    false,
                                    delegate(Monster onMonster, Square square)
                                    {
                                        if(square.Monster != null)
                                        {
                                            // Lightning only damages monsters; unlike fire and
                                            // cold it applies no square effect.
                                            square.Monster.TakeDamage(new Damage(Util.D6_x2(), DamageType.Shock, AttackType.MagicSpell, Monster, null, "Lord Solsavex's bolt of lightning", MagicResLevel.ForSpell(Monster)));
                                        }
                                    },
                                    tiles);
                        Monster.Level.Beam(tiles, ETile.Lightning);
                        return CommandCompletedArgs.Completed;
                    }
                }

                // Random wand or spell effect
                if(Util.PercentChance(10) && this.DumbDistance < 5)
                {
                    // Reached when every beam roll misses or no beam was possible; only
                    // DumbDistance below 5 is checked, so this can happen even when adjacent.
                    if(this.Player.CanSee(this.Monster.Coord))
                    {
                        Util.ShowMessage(Strings.YouVerb(this.Monster, "cast") + " a spell!");
                    }
                    Affects.CreateMonster.SquareAffect( Affects.CreateMonster.CreateMonsterType.WandOrSpell, 
                                                        this.Monster.Square, 
                                                        this.Monster.IsPlayer);
                    return CommandCompletedArgs.Completed;
                }

                // No special action was chosen, so the standard MonsterAI turn logic decides.
                return await base.ThinkCore();
            }
        }

        #endregion
    }
}
