/*
 * Base type for spells, plus the Blink spell. Each spell is bound once to the monster that owns
 * it. For a player, it listens to equipment, experience-level and casting-attribute changes so
 * that SuccessRate change notifications fire. Level, name and skill are looked up from Type, while
 * CastingCost and SuccessRate combine those with equipment and attributes. Cast checks power,
 * drains nutrition, rolls against SuccessRate, then spends the full cost and runs the subclass's
 * DoSpell, or spends half the cost on failure. The KnownType list lets the data contract
 * serializer handle the listed subclasses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Runtime.Serialization;

using Dungeon.Items.Equipment.Weapons;
using Dungeon.Model;

namespace Dungeon.Monsters.Spells
{
    [KnownType(typeof(Light))]
    [KnownType(typeof(MagicMissile))]
    [KnownType(typeof(BeamSpell))]
    [KnownType(typeof(Blink))]
    [KnownType(typeof(CureBlindness))]
    [KnownType(typeof(CureSickness))]
    [KnownType(typeof(Identify))]
    [KnownType(typeof(RemoveCurse))]
    [KnownType(typeof(Healing))]
    [KnownType(typeof(ExtraHealing))]
    [KnownType(typeof(Fire))]
    [KnownType(typeof(Dark))]
    [KnownType(typeof(ForceBolt))]
    [KnownType(typeof(Cold))]
    [KnownType(typeof(Protection))]
    [KnownType(typeof(SelfHaste))]
    [KnownType(typeof(CreateMonster))]
    [DataContract]
    
    public abstract class Spell : INotifyPropertyChanged
    {
        public abstract SpellType Type { get; }

        public const int MinRange = 7;
        public const int MaxRange = 13;

        public abstract bool NeedsTarget { get; }
        public abstract bool IsEmergencySpell { get; }
        public abstract string DetailedDescription { get; }

        /// <summary>
        /// By default a targeted spell counts as a beam and so needs no monster on the square.
        /// Subclasses can override both flags, as Blink does.
        /// </summary>
        public virtual bool NeedsMonsterTarget
        {
            get { return NeedsTarget && IsBeam==false; }
        }
        public virtual bool IsBeam
        {
            get { return NeedsTarget; }
        }

        public int SpellLevel
        {
            get { return Spells.GetSpellLevel(Type); }
        }
        
        public string Name
        {
            get { return Spells.GetSpellDescription(Type); }
        }

        /// <summary>
        /// The cost is 5 per spell level, scaled by 0.8 with a matching staff and truncated. Level
        /// 3 costs 15, or 12 with a matching staff.
        /// </summary>
        public int CastingCost
        {
            get
            {
                return (int)(5 * SpellLevel * (MatchingStaff(Monster) ? .8 : 1));
            }
        }
        
        public Skills.ESkill Skill
        {
            get { return Spells.GetSpellSkill(Type); }
        }

        public string SpellCategory
        {
            get { return Dungeon.Skill.GetSkillDescription(Skill); }
        }

        /// <summary>
        /// The command is created on first access and cached, capturing the world's player at that
        /// moment. Untargeted spells are queued with a null target right away. Targeted spells only
        /// become the player's active command here.
        /// </summary>
        public ICommand CastCommand
        {
            get
            {
                if (_castCommand == null)
                {
                    var player = Monster.Level.World.Player;
                    _castCommand = new DelgateCommand<Square>((sq) =>
                                                              {
                                                                  player.ActiveCommand = new SpellCommand(player, this);
                                                                  if (!NeedsTarget)
                                                                  {
                                                                      player.AddMove(player.ActiveCommand, null);
                                                                  }
                                                              });
                }
                return _castCommand;
            }
        }

        public ICommand MoveToTopOfSpellListCommand
        {
            get
            {
                if (_MoveToTopOfSpellListCommand == null)
                {
                    var player = Monster.Level.World.Player;
                    _MoveToTopOfSpellListCommand = new DelgateCommand<Square>((sq) =>
                    {
                        // Removing and then inserting at index 0 moves this spell to the front of
                        // the player's list.
                        player.Spells.Remove(this);
                        player.Spells.Insert(0, this);
                    });
                }
                return _MoveToTopOfSpellListCommand;
            }
        }

        public ICommand ReadySpellCommand
        {
            get
            {
                if (_ReadySpellCommand == null)
                {
                    var player = Monster.Level.World.Player;
                    _ReadySpellCommand = new DelgateCommand<Square>((sq) =>
                    {
                        player.FireSpell = Type;
                    });
                }
                return _ReadySpellCommand;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        Monster _monster = null;
        /// <summary>
        /// Which casting attribute gets hooked, wisdom or intelligence, is decided by
        /// SpellCastingUsesWisdom at the moment the monster is attached.
        /// </summary>
        protected Monster Monster
        {
            get { return _monster; }
            private set
            {
                Util.Assert(_monster == null && value != null);
                _monster = value;
                _monster.TurnDone += TurnCheck;
                if (_monster.IsPlayer)
                {
                    _monster.Equipped += monster_EquipChange;
                    _monster.TookOff += monster_EquipChange;
                    _monster.ExperienceLevelChanged += monster_ExperienceLevelChanged;
                    var player = (Player)_monster;
                    if (player.SpellCastingUsesWisdom)
                        _monster.Attributes.Wisdom.CurrentChanged +=
                            monster_SpellCastingAttributeChanged;
                    else
                        _monster.Attributes.Intelligence.CurrentChanged +=
                            monster_SpellCastingAttributeChanged;
                }
            }
        }

        protected Spell(Monster monster)
        {
            if (monster == null) throw new ArgumentNullException("monster");
            Monster = monster;
        }

        /// <summary>
        /// This rebinds the owner after deserialization. The setter's assert allows it only once
        /// per object.
        /// </summary>
        public void PostSerializeFixUp(Monster monster)
        {
            if (monster == null) throw new ArgumentNullException("monster");
            Monster = monster;
        }

        public void TurnCheck()
        {

        }

        /// <summary>
        /// These handlers only raise notifications. SuccessRate is recomputed on each read.
        /// </summary>
        void monster_ExperienceLevelChanged(int old, int current) { NotifyPropertyChanged("SuccessRate"); }
        void monster_SpellCastingAttributeChanged(int old, int current) { NotifyPropertyChanged("SuccessRate"); }
        void monster_EquipChange(Equipment eq) { NotifyPropertyChanged("SuccessRate"); }

        static bool MaterialBlocksSpellcasting(Material material)
        {
            switch (material)
            {
                case Material.Copper:
                case Material.Bronze:
                case Material.Gold:
                case Material.Iron:
                case Material.Mithril:
                case Material.Silver:
                    return true;
                default:
                    return false;
            }
        }

        private ICommand _castCommand=null;
        private ICommand _MoveToTopOfSpellListCommand = null;
        private ICommand _ReadySpellCommand = null;

        private bool MatchingStaff(Monster monster)
        {
            var staff = monster.MainWeapon as Staff;
            return staff != null && staff.SkillType == Skill;
        }

        /// <summary>
        /// This casts Monster to Player, so it requires a player owner. It works in two steps.
        /// First it builds a failure penalty from gear and modifiers, capped above at 20 but not
        /// below. Then it combines that penalty with a base success from the casting attribute.
        /// Example: intelligence 16 gives 88, and a level 1 spell, unskilled, at experience level 1
        /// gives need -1 and a bonus of 15, so the base is 103. With penalty 0 the result is
        /// 2060/15 = 137, clamped to 100. With penalty 10 it is 1030/15 - 10 = 58.
        /// </summary>
        public int SuccessRate
        {
            get
            {
                int chance = 0;
                var player = (Player)Monster;
                chance += player.SpellFailureRateBase;

                if (IsEmergencySpell)
                    chance += player.SpellFailureRateEmergencyModifier;

                if (MatchingStaff(Monster))
                    chance -= 5;

                // A robe halves the metallic suit penalty if the armor is metal. Without metal
                // armor, the robe subtracts the full suit modifier instead.
                bool robe = false;
                var cloak = player.GetEquipmentForSlot(EquipmentSlot.Cloak);
                if (cloak != null && cloak.Info == Constants.Items.Armor.Cloak.Robe)
                    robe = true;

                var armor = player.GetEquipmentForSlot(EquipmentSlot.Armor);
                if (armor != null && MaterialBlocksSpellcasting(armor.Material))
                {
                    chance += robe
                                  ? player.SpellFailureMetallicSuitModifier/2
                                  : player.SpellFailureMetallicSuitModifier;
                }
                else if (robe)
                    chance -= player.SpellFailureMetallicSuitModifier;

                var shield = player.GetEquipmentForSlot(EquipmentSlot.Shield);
                if (shield != null)
                    chance += player.SpellFailureShieldModifier;

                // The Helm of Brilliance is exempt even when it is made of a listed metal.
                var helm = player.GetEquipmentForSlot(EquipmentSlot.Helm);
                if (helm != null
                    && MaterialBlocksSpellcasting(helm.Material)
                    && helm.Info != Constants.Items.Armor.Helm.HelmOfBrilliance)
                {
                    chance += player.SpellFailureMetallicHelmModifier;
                }

                var gloves = player.GetEquipmentForSlot(EquipmentSlot.Gloves);
                if (gloves != null && MaterialBlocksSpellcasting(gloves.Material))
                    chance += player.SpellFailureMetallicGlovesModifier;

                var boots = player.GetEquipmentForSlot(EquipmentSlot.Boots);
                if (boots != null && MaterialBlocksSpellcasting(boots.Material))
                    chance += player.SpellFailureMetallicBootsModifier;

                if (Type == player.SpellTypeSpecial)
                    chance -= 4;

                if (chance > 20)
                    chance = 20;

                int chanceOfSuccess = 0;
                int stat = 0;
                if (player.SpellCastingUsesWisdom) {
                    stat = (int)(player.Attributes.Wisdom.Current * 5.5);
                } else {
                    stat = (int)(player.Attributes.Intelligence.Current * 5.5);
                }
                
                int spellSkillAdj = 0; // skill level adjistment
                switch (player.Skills.GetLevel(Skill)) {
                    case Dungeon.Skill.ESkillLevel.Unskilled: spellSkillAdj = 0; break;
                    case Dungeon.Skill.ESkillLevel.Basic    : spellSkillAdj = 1; break;
                    case Dungeon.Skill.ESkillLevel.Skilled  : spellSkillAdj = 2; break;
                    case Dungeon.Skill.ESkillLevel.Expert   : spellSkillAdj = 3; break;
                    default:
                        Util.Assert(false, "Spell level > expert?");
                        spellSkillAdj= 3;
                        break;
                }
                
                // Example: a level 3 spell, unskilled, at experience level 3 gives 8 - (0 + 1 + 1)
                // = 6. With stat 88 the base is then 88 - sqrt(7400), which is 88 - 86 = 2.
                int need = ((SpellLevel - 1) * 4) - (spellSkillAdj * 6 + player.ExperienceLevel / 3 + 1);
                
                if (need>0) {
                    chanceOfSuccess = stat - (int)Math.Sqrt(900 * need + 2000);
                } else {
                    // 15 / SpellLevel is integer division, so level 4 gives 3 per point and level
                    // 7 gives 2.
                    int bonus = -need * (15 / SpellLevel);
                    if (bonus > 20) bonus = 20;
                    chanceOfSuccess = stat + bonus;
                }
                
                if (chanceOfSuccess < 0) chanceOfSuccess = 0;
                if (chanceOfSuccess > 120) chanceOfSuccess = 120;
                // A penalty below zero raises the multiplier. For example, -5 gives 25 * base / 15
                // + 5.
                chanceOfSuccess = ((20 - chance) * chanceOfSuccess / 15) - chance;

                if (chanceOfSuccess < 0) chanceOfSuccess = 0;
                if (chanceOfSuccess > 100) chanceOfSuccess = 100;
                return chanceOfSuccess;
            }
        }

        /// <summary>
        /// A null target means the caster's own square. The AlwaysSucceedSpells setting skips the
        /// power check, the roll and the energy cost.
        /// </summary>
        public async Task Cast(Square sq)
        {
            if (sq == null)
                sq = Monster.Square;

            if (Monster.Power.Current < CastingCost && !GlobalSettings.AlwaysSucceedSpells)
            {
                Util.Assert(Monster.IsPlayer);
                Util.ShowMessage("You don't have enough energy to cast that spell.");
                return;
            }

            // The nutrition cost is 8 per spell level. A Mage with intelligence 17 or more pays
            // nothing, with 16 pays a quarter (24 becomes 6), and with 15 pays half (24 becomes
            // 12). It is charged before the roll, so failed casts cost nutrition too.
            int stealth = this.SpellLevel * 8;
            if (Monster.Info == Constants.Monsters.Mage)
            {
                if (Monster.Attributes.Intelligence.Current >= 17)
                    stealth = 0;
                else if (Monster.Attributes.Intelligence.Current >= 16)
                    stealth = (int)(stealth * .25);
                else if (Monster.Attributes.Intelligence.Current >= 15)
                    stealth = stealth / 2;
            }
            if (Monster.Nutrition != null)
                Monster.Nutrition.ModifyNutrition(-stealth, true);

            if (Util.PercentChance(SuccessRate) || GlobalSettings.AlwaysSucceedSpells)
            {
                if (!GlobalSettings.AlwaysSucceedSpells)
                    Monster.Power.UseEnergy(CastingCost);

                if (Monster.IsPlayer)
                    ((Player)Monster).Skills.Excersise(Skill, SpellLevel);
                Monster.Attributes.Wisdom.Exercise();
                // The visual effect from caster to target is triggered before DoSpell is awaited.
                Monster.Level.SpellEffect(Monster.Coord, sq.Coord);
                await DoSpell(sq);
            }
            else
            {
                Util.ShowMessage("You fail to cast the spell correctly.");
                // Failure spends half the cost using integer division, so a cost of 15 spends 7.
                Monster.Power.UseEnergy(CastingCost / 2);
            }
        }

        /// <summary>
        /// Null is always rejected, and the caster's own square is always accepted. Beams need a
        /// throwable direction within MaxRange. Monster-target spells need a monster that the
        /// caster can see and that can be seen by the caster. Any other square passes.
        /// </summary>
        public virtual bool IsValidTarget(Square sq)
        {
            if (sq == null)
                return false;

            if (Monster.Coord.DumbDistance(sq.Coord) == 0)
                return true;

            if (IsBeam)
            {
                Direction dir;
                return Util.ThrowableDirectionFromPos(Monster.Square, sq, MaxRange, out dir);
            }

            if (NeedsMonsterTarget)
            {
                // check that we can "see" the square
                if (sq.Monster == null || !Monster.CanSee(sq.Coord) || !sq.Monster.CanBeSeenBy(Monster))
                    return false;
            }

            return true;
        }

        public abstract Task DoSpell(Square sq);
    }

    [DataContract]
    public class Blink : Spell
    {
        public override bool NeedsTarget
        {
            get { return true; }
        }

        public override bool IsEmergencySpell
        {
            get { return true; }
        }

        public override SpellType Type
        {
            get { return SpellType.Blink; }
        }

        public override bool IsBeam
        {
            get { return false; }
        }

        public override bool NeedsMonsterTarget
        {
            get { return false; }
        }

        public Blink(Monster monster)
            : base(monster)
        {
        }

        public override string DetailedDescription
        {
            get
            {
                return 
                    "Allows you to teleport a short disance. (Distance increases as skill increases)";
            }
        }

        /// <summary>
        /// The maximum distance grows by one per skill level, from 2 when Unskilled to 7 at
        /// GrandMaster.
        /// </summary>
        int MaxDistance()
        {
            switch (Monster.GetSkillLevel(Skill))
            {
                case Dungeon.Skill.ESkillLevel.Unskilled:
                    return 2;
                case Dungeon.Skill.ESkillLevel.Basic:
                    return 3;
                case Dungeon.Skill.ESkillLevel.Skilled:
                    return 4;
                case Dungeon.Skill.ESkillLevel.Expert:
                    return 5;
                case Dungeon.Skill.ESkillLevel.Master:
                    return 6;
                case Dungeon.Skill.ESkillLevel.GrandMaster:
                    return 7;
                default:
                    Util.Assert(false, "Blink distance > GrandMaster?");
                    return 1;
            }
        }

        /// <summary>
        /// With both flags off, the base check accepts any non-null square. Blink then adds that
        /// the square must be enterable and within MaxDistance by DumbDistance.
        /// </summary>
        public override bool IsValidTarget(Square sq)
        {
            if (!base.IsValidTarget(sq))
                return false;

            if (!sq.CanMoveInto)
                return false;

            if (Monster.Square.Coord.DumbDistance(sq.Coord) > MaxDistance())
                return false;

            return true;
        }

        /// <summary>
        /// Validity is checked again here. An invalid square makes the spell do nothing.
        /// </summary>
        public override async Task DoSpell(Square sq)
        {
            if (IsValidTarget(sq))
                Monster.TeleportToSquare(sq);
        }
    }
}
