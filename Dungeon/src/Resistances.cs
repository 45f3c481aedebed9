/*
 * Stores one resistance level per resistance type for a monster and combines it with bonuses from
 * the monster's attachments. The constructor seeds innate levels at 100 from the monster's info
 * flags. Increase changes a level with clamping to 0–100, completes achievements and shows player
 * messages, while SetLevel overwrites directly. Only the level array is serialized, so
 * PostSerializeFixUp must restore the owning monster after loading, before any method that reads
 * Monster is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dungeon.Monsters;
using System.Runtime.Serialization;
using Dungeon.Monsters.Attachments;

namespace Dungeon
{
    [DataContract]
    public class Resistances
    {
        /// <summary>
        /// Values index ResLevels directly. CONST_MAX sizes the array and None is rejected by every
        /// level method.
        /// </summary>
        public enum ERes
        {
            None,
            Fire,
            Cold,
            Poison,
            Sleep,
            Shock,
            Acid,
            Petrification,
            Stoning,
            Disintegration,
            Electricity,
            Magic,
            CONST_MAX
        }

        /// <summary>
        /// Stored levels without attachment bonuses, indexed by (int)ERes.
        /// </summary>
        private int[] ResLevels;

        /// <summary>
        /// Has no DataMember, so it is empty after deserialization until PostSerializeFixUp sets
        /// it.
        /// </summary>
        private Monster Monster;

        /// <summary>
        /// Yields Fire through Magic in enum order, skipping None and stopping before CONST_MAX.
        /// </summary>
        public static IEnumerable<ERes> AllResistances()
        {
            for (var r = ERes.Fire; r < ERes.CONST_MAX; r++)
            {
                yield return r;
            }
        }

        [DataMember(Name="Levels")]
        public int[] SerializeResLevels
        {
            get { return ResLevels; }
            set { ResLevels = value; }
        }

        /// <summary>
        /// Attachment bonuses are summed and added to the stored level with no upper clamp, so the
        /// result can exceed 100.
        /// </summary>
        public int GetLevel(ERes res)
        {
            Util.Assert(res != ERes.None, "Resistances GetLevel none?");
            var attachResistances = Monster.AllAttachments().OfType<IResistenceBonus>().Sum(a => a.GetResistanceBonus(res));
            return attachResistances + ResLevels[(int)res];
        }

        /// <summary>
        /// Lists one line per nonzero resistance, such as "45% Fire Resistance". A resistance is
        /// left out while a resistance buff for it is active.
        /// </summary>
        public string MonsterInfoScreenString
        {
            get
            {
                return string.Join("\n",
                    from r in AllResistances()
                    let amount = GetLevel(r)
                    where amount != 0 && !Monster.Buffs.IsResistanceBuffActive(r)
                    select string.Format("{0}% {1} Resistance", amount, r.ToString())
                );
            }
        }

        /// <summary>
        /// Clamps amount so the stored level stays within 0–100. With 80 stored and +45 requested,
        /// amount becomes 20 and the level becomes 100; with 30 stored and −50 requested, amount
        /// becomes −30. Returns false with no effect when the clamped amount is 0.
        /// </summary>
        public bool Increase(ERes res, int amount, bool showMessage)
        {
            Util.Assert(res != ERes.None, "Resistances Increase none?");

            if (ResLevels[(int)res] + amount > 100)
            {
                amount = 100 - ResLevels[(int)res];
            }

            if (ResLevels[(int)res] + amount < 0)
            {
                amount = -ResLevels[(int)res];
            }

            if (amount == 0)
            {
                return false;
            }

            ResLevels[(int)res] += amount;

            // Only reached when the level actually changed, so the achievement is checked on the
            // step that lands on exactly 100. It runs for any monster, before the player check.
            if (ResLevels[(int)res] == 100)
            {
                Achievement achievement = GetAchievement(res);
                if (achievement != null)
                {
                    achievement.Complete();
                }
            }

            if (Monster.IsPlayer)
            {
                if (showMessage)
                {
                    // The clamped amount is what gets reported, not the requested one.
                    Util.ShowMessage(StatusChangeMessage(res, amount, Monster.IsHallucinating));
                }
            }
            return true;
        }

        /// <summary>
        /// Only Fire, Cold, Poison and Shock have achievements; every other type gives null.
        /// </summary>
        private static Achievement GetAchievement(ERes res)
        {
            switch (res)
            {
                case ERes.Fire:
                    return Achievements.FireResistant;
                case ERes.Cold:
                    return Achievements.ColdResistant;
                case ERes.Poison:
                    return Achievements.PoisonResistant;
                case ERes.Shock:
                    return Achievements.ShockResistant;
            }
            return null;
        }

        /// <summary>
        /// 100 gives "[+Fire resistance]" and 20 gives "[+20% Fire resistance]". A negative value
        /// prints its own sign, so −30 gives "[-30% Fire resistance]". 0 gives null.
        /// </summary>
        public static string StatusChangeMessage(ERes res, int amount, bool hallu)
        {
            if (amount == 100)
            {
                return string.Format("{0} [+{1} resistance]", hallu ? ActivateHalluMessage(res) : ActivateNonHalluMessage(res), res.ToString());
            }
            else if (amount > 0)
            {
                return string.Format("{0} [+{1}% {2} resistance]", hallu ? ActivateHalluMessage(res) : ActivateNonHalluMessage(res), amount, res.ToString());
            }
            if (amount == -100)
            {
                return string.Format("{0} [-{1} resistance]", DeactivateMessage(res), res.ToString());
            }
            else if (amount < 0)
            {
                return string.Format("{0} [{1}% {2} resistance]", DeactivateMessage(res), amount, res.ToString());
            }
            return null;
        }

        private static string ActivateNonHalluMessage(ERes res)
        {
            switch (res)
            {
                case ERes.None:
                    return null;
                case ERes.Acid:
                    return "You gain acid resistance.";
                case ERes.Cold:
                    return "You feel warm!";
                case ERes.Disintegration:
                    return "You feel very firm.";
                case ERes.Electricity:
                    return "You feel grounded.";
                case ERes.Fire:
                    return "You feel cool.";
                case ERes.Magic:
                    return "You gain magic resistance";
                case ERes.Petrification:
                    return "You gain petrification resistance";
                case ERes.Poison:
                    return "You feel healthy.";
                case ERes.Shock:
                    return "Your health feels amplified.";
                case ERes.Sleep:
                    return "You feel alert.";
                case ERes.Stoning:
                    return "You feel flexible.";
                default:
                    throw new Exception(string.Format("NYI: Resistance type in Resistances.ActivateMessage, {0}", res.ToString()));
            }
        }

        /// <summary>
        /// Only Disintegration, Fire and Shock have distinct hallucination text. The others fall
        /// back to the normal message.
        /// </summary>
        private static string ActivateHalluMessage(ERes res)
        {
            switch (res)
            {
                case ERes.None:
                case ERes.Cold:
                case ERes.Poison:
                case ERes.Sleep:
                case ERes.Acid:
                case ERes.Petrification:
                case ERes.Stoning:
                case ERes.Electricity:
                case ERes.Magic:
                    return ActivateNonHalluMessage(res);
                case ERes.Disintegration:
                    return "You feel totally together, man.";
                case ERes.Fire:
                    return "You be chillin'";
                case ERes.Shock:
                    return "You feel grounded in reality.";
                default:
                    throw new Exception(string.Format("NYI: Resistance type in Buffs.Resistance.ActivateHalluMessage, {0}", res.ToString()));
            }
        }

        /// <summary>
        /// Has no hallucination variant and no case for None, so None throws here.
        /// </summary>
        public static string DeactivateMessage(ERes res)
        {
            switch (res)
            {
                case ERes.Acid:
                    return "You lose acid resistance.";
                case ERes.Cold:
                    return "You feel cooler!";
                case ERes.Disintegration:
                    return "You lose disintegration resistance.";
                case ERes.Electricity:
                    return "You lose electricity resistance.";
                case ERes.Fire:
                    return "You feel warmer.";
                case ERes.Magic:
                    return "You lose magic resistance.";
                case ERes.Petrification:
                    return "You lose petrification resistance.";
                case ERes.Poison:
                    return "You lose poison resistance.";
                case ERes.Shock:
                    return "You feel conductive.";
                case ERes.Sleep:
                    return "You lose sleep resistance.";
                case ERes.Stoning:
                    return "You lose stoning resistance.";
                default:
                    throw new Exception(string.Format("NYI: Resistance type in Buffs.Resistance.DeactivateMessage, {0}", res.ToString()));
            }
        }

        /// <summary>
        /// Only the flags tested below start at 100. Every other entry starts at 0. Acid is tested
        /// twice, and setting it to 100 again changes nothing.
        /// </summary>
        public Resistances(Monster monster)
        {
            Monster = monster;
            ResLevels = new int[(int)ERes.CONST_MAX];

            if ((monster.Info.Resistances & Util.Resistance.Acid) == Util.Resistance.Acid)
            {
                SetLevel(ERes.Acid, 100);
            }

            if ((monster.Info.Resistances & Util.Resistance.Fire) == Util.Resistance.Fire)
            {
                SetLevel(ERes.Fire, 100);
            }

            if ((monster.Info.Resistances & Util.Resistance.Cold) == Util.Resistance.Cold)
            {
                SetLevel(ERes.Cold, 100);
            }

            if ((monster.Info.Resistances & Util.Resistance.Poison) == Util.Resistance.Poison)
            {
                SetLevel(ERes.Poison, 100);
            }

            if ((monster.Info.Resistances & Util.Resistance.Sleep) == Util.Resistance.Sleep)
            {
                SetLevel(ERes.Sleep, 100);
            }

            if ((monster.Info.Resistances & Util.Resistance.Shock) == Util.Resistance.Shock)
            {
                SetLevel(ERes.Shock, 100);
            }

            if ((monster.Info.Resistances & Util.Resistance.Acid) == Util.Resistance.Acid)
            {
                SetLevel(ERes.Acid, 100);
            }

            if ((monster.Info.Resistances & Util.Resistance.Petrification) == Util.Resistance.Petrification)
            {
                SetLevel(ERes.Petrification, 100);
            }

            if ((monster.Info.Resistances & Util.Resistance.Stoning) == Util.Resistance.Stoning)
            {
                SetLevel(ERes.Stoning, 100);
            }

            if ((monster.Info.Resistances & Util.Resistance.Disintegration) == Util.Resistance.Disintegration)
            {
                SetLevel(ERes.Disintegration, 100);
            }

            if ((monster.Info.Resistances & Util.Resistance.Magic) == Util.Resistance.Magic)
            {
                SetLevel(ERes.Magic, 100);
            }
        }

        /// <summary>
        /// Must run after loading, before GetLevel, Increase or MonsterInfoScreenString, since they
        /// read Monster.
        /// </summary>
        public void PostSerializeFixUp(Monster monster)
        {
            Monster = monster;
        }

        /// <summary>
        /// Overwrites the stored level without clamping, messages or achievements, unlike Increase.
        /// </summary>
        public void SetLevel(ERes res, int level)
        {
            Util.Assert(res != ERes.None, "Resistances SetLevel none?");
            ResLevels[(int)res] = level;
        }

        /// <summary>
        /// Passes the combined level, including attachment bonuses, to the percent roll.
        /// </summary>
        public bool ResistanceRoll(ERes res)
        {
            Util.Assert(res != ERes.None, "Resistances ResistanceRoll none?");
            return Util.PercentChance(GetLevel(res));
        }
    }
}
