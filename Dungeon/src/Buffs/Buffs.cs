/*
 * Keeps one monster's buffs in a fixed array with one slot per EBuff value, so each enum value is
 * also that buff's array index. Typed properties create a buff the first time it is asked for and
 * hook its events. The monster's TurnDone event drives OnTurnDone, which ticks active buffs and
 * drops inactive ones. Activation changes turn into player messages and a re-raised ActiveChanged
 * event carrying the slot's EBuff. After data-contract deserialization, PostSerializeFixUp must
 * run to attach the monster and re-hook every loaded buff's events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Dungeon.Buffs
{
    [DataContract]
    public class Buffs
    {
        /// <summary>
        /// Indexed by (int)EBuff; null means the buff was never created or was dropped after going
        /// inactive.
        /// </summary>
        private Buff[] _buffs;
        private Monster _monster;

        /// <summary>
        /// The setter accepts only one non-null assignment (asserted) and subscribes OnTurnDone to
        /// the monster, so per-turn ticking starts as soon as the owner is attached.
        /// </summary>
        private Monster Monster
        {
            get { return _monster; }
            set
            {
                Util.Assert(value != null);
                Util.Assert(_monster == null);
                _monster = value;
                _monster.TurnDone += OnTurnDone;
            }
        }


        /// <summary>
        /// The getter always returns null, so with EmitDefaultValue false this member is never
        /// written; it only loads data saved as a plain list.
        /// </summary>
        [DataMember(Name = "Buffs", EmitDefaultValue = false, IsRequired=false)]
        public List<Buff> SerializeBuffs
        {
            get
            {
                return null;
            }
            set
            {
                if (value != null)
                {
                    // Math.Max keeps the array at least EBuff.Count long even if the saved list is
                    // shorter, so every EBuff index stays valid; a list of 5 buffs still gives a
                    // Count-sized array with slots 5 and up null.
                    _buffs = new Buff[Math.Max(value.Count, (int)EBuff.Count)];
                    value.CopyTo(_buffs);
                }

            }
        }

        /// <summary>
        /// Saves only active buffs, keyed by their array index (the EBuff value); null when none
        /// are active, so nothing is emitted.
        /// </summary>
        [DataMember(Name = "Buffs2", EmitDefaultValue = false)]
        public Dictionary<int, Buff> SerializeBuffs2
        {
            get
            {
                if (!ActiveBuffs().Any())
                {
                    return null;
                }

                var dict = new Dictionary<int, Buff>();

                for (int i = 0; i < _buffs.Length; ++i)
                {
                    var b = _buffs[i];

                    if (b != null && b.IsActive)
                    {
                        dict.Add(i, b);
                    }
                }

                return dict;
            }
            set
            {
                // Data-contract deserialization does not run the constructor, so the array may
                // still be null here.
                EnsureBuffs();

                if (value != null)
                {
                    foreach (var v in value)
                    {
                        // The key is written straight into the slot of that index, overwriting any
                        // buff already loaded there from the list form.
                        _buffs[v.Key] = v.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Lazy filter over the live array; null slots and inactive buffs are skipped.
        /// </summary>
        public IEnumerable<Buff> ActiveBuffs()
        {
            return _buffs.Where(a => a != null && a.IsActive);
        }
        public IEnumerable<Buff> InfoScreenBuffs
        {
            get
            {
                return ActiveBuffs().Where(a => a.ShowOnInfoScreen);
            }
        }






        /// <summary>
        /// Subscribes this object to a buff's events; illness and food poisoning also get expiry
        /// handlers that kill the monster.
        /// </summary>
        private void EnsureEvents(Buff b)
        {
            b.ActiveChanged += buff_ActiveChanged;
            b.Cured += buff_Cured;

            if (b is Illness)
            {
                b.Expired += Illness_Expired;
            }
            else if (b is FoodPoision)
            {
                // Subscribes through the FoodPoision property, which returns the buff in the
                // FoodPoison slot.
                this.FoodPoision.Expired += FoodPoision_Expired;
            }
        }

        /// <summary>
        /// Undoes EnsureEvents so a dropped buff no longer calls back into this object.
        /// </summary>
        private void ClearEvents(Buff b)
        {
            b.ActiveChanged -= buff_ActiveChanged;
            b.Cured -= buff_Cured;

            if (b is Illness)
            {
                b.Expired -= Illness_Expired;
            }
            else if (b is FoodPoision)
            {
                b.Expired -= FoodPoision_Expired;
            }
        }

        /// <summary>
        /// Returns the buff in the slot, creating it with ctor and hooking its events only if the
        /// slot is empty, so the typed properties never return null.
        /// </summary>
        private Buff EnsureBuff(EBuff buff, Func<Buff> ctor)
        {
            var b = _buffs[(int)buff];
            if (b == null)
            {
                b = ctor();

                _buffs[(int)buff] = b;
                EnsureEvents(b);
            }
            return b;
        }

        public Levitation Levitation
        {
            get { return (Levitation)EnsureBuff(EBuff.Levitation, () => new Levitation()); }
        }
        public Paralysis Paralysis
        {
            get { return (Paralysis)EnsureBuff(EBuff.Paralysis, () => new Paralysis()); }
        }
        public Confused Confused
        {
            get { return (Confused)EnsureBuff(EBuff.Confused, () => new Confused()); }
        }
        public Blindness Blind
        {
            get { return (Blindness)EnsureBuff(EBuff.Blind, () => new Blindness()); }
        }
        public Sleep Sleep
        {
            get { return (Sleep)EnsureBuff(EBuff.Sleep, () => new Sleep()); }
        }
        public Hallucinating Hallucinating
        {
            get { return (Hallucinating)EnsureBuff(EBuff.Hallucinating, () => new Hallucinating()); }
        }
        public Stunned Stunned
        {
            get { return (Stunned)EnsureBuff(EBuff.Stunned, () => new Stunned()); }
        }
        public FoodPoision FoodPoision
        {
            get { return (FoodPoision)EnsureBuff(EBuff.FoodPoison, () => new FoodPoision()); }
        }
        public Illness Illness
        {
            get { return (Illness)EnsureBuff(EBuff.Illness, () => new Illness()); }
        }
        public Speed Speed
        {
            get { return (Speed)EnsureBuff(EBuff.Speed, () => new Speed()); }
        }
        public Slow Slow
        {
            get { return (Slow)EnsureBuff(EBuff.Slow, () => new Slow()); }
        }

        public Protection Protection
        {
            get { return (Protection)EnsureBuff(EBuff.Protection, () => new Protection()); }
        }



        public InternalBuff TeleportFatigue
        {
            // The InternalBuff properties below differ only by slot and the name passed to the
            // constructor.
            get { return (InternalBuff)EnsureBuff(EBuff.TeleportFatigue, () => new InternalBuff("Teleport Fatigue")); }
        }
        public InternalBuff Escaping
        {
            get { return (InternalBuff)EnsureBuff(EBuff.Escaping, () => new InternalBuff("Escaping")); }
        }
        public InternalBuff MagicImmune
        {
            get { return (InternalBuff)EnsureBuff(EBuff.MagicImmune, () => new InternalBuff("Magic Immune")); }
        }

        public InternalBuff Displacement
        {
            get { return (InternalBuff)EnsureBuff(EBuff.Displacement, () => new InternalBuff("Displacement")); }
        }




        public InfoScreenBuff IntrinsicTelepathy
        {
            get { return (InfoScreenBuff)EnsureBuff(EBuff.IntrinsicTelepathy, () => new InfoScreenBuff("Telepathy")); }
        }

        public InternalBuff Telepathy
        {
            get { return (InternalBuff)EnsureBuff(EBuff.Telepathy, () => new InternalBuff("Telepathy")); }
        }



        #region Resistances
        /// <summary>
        /// Unlike the typed properties this never creates a buff: an empty slot simply reads as
        /// inactive.
        /// </summary>
        public bool IsResistanceBuffActive(Resistances.ERes res)
        {
            var b = GetResistanceBuff(res);
            return b != null && b.IsActive;
        }

        /// <summary>
        /// Returns the slot contents as-is, which may be null; ERes.None and any unlisted value
        /// throw.
        /// </summary>
        private ResistanceBuff GetResistanceBuff(Resistances.ERes res)
        {
            switch (res)
            {
                case Resistances.ERes.Acid:
                    return (ResistanceBuff)_buffs[(int)EBuff.AcidResistance];
                case Resistances.ERes.Cold:
                    return (ResistanceBuff)_buffs[(int)EBuff.ColdResistance];
                case Resistances.ERes.Disintegration:
                    return (ResistanceBuff)_buffs[(int)EBuff.DisintegrationResistance];
                case Resistances.ERes.Electricity:
                    return (ResistanceBuff)_buffs[(int)EBuff.ElectricityResistance];
                case Resistances.ERes.Fire:
                    return (ResistanceBuff)_buffs[(int)EBuff.FireResistance];
                case Resistances.ERes.Magic:
                    return (ResistanceBuff)_buffs[(int)EBuff.MagicResistance];
                case Resistances.ERes.Petrification:
                    return (ResistanceBuff)_buffs[(int)EBuff.PetrificationResistance];
                case Resistances.ERes.Poison:
                    return (ResistanceBuff)_buffs[(int)EBuff.PoisonResistance];
                case Resistances.ERes.Shock:
                    return (ResistanceBuff)_buffs[(int)EBuff.ShockResistance];
                case Resistances.ERes.Sleep:
                    return (ResistanceBuff)_buffs[(int)EBuff.SleepResistance];
                case Resistances.ERes.Stoning:
                    return (ResistanceBuff)_buffs[(int)EBuff.StoningResistance];
                case Resistances.ERes.None:
                default:
                    throw new Exception(string.Format("NYI: Resistance type in Buffs.Buffs.GetResistanceBuff, {0}", res.ToString()));

            }
        }
        #endregion

        /// <summary>
        /// Direct slot lookup by enum value, without creating the buff.
        /// </summary>
        public bool IsActive(EBuff buff)
        {
            var b = _buffs[(int)buff];
            return b != null && b.IsActive;
        }

        public class BuffActiveChangedEventArgs : EventArgs
        {
            public Buff Buff { get; private set; }
            public EBuff EBuff { get; private set; }

            public BuffActiveChangedEventArgs(Buff buff, EBuff ebuff)
            {
                Buff = buff;
                EBuff = ebuff;
            }
        }

        /// <summary>
        /// Values are array indexes and the saved keys of Buffs2, so reordering or inserting
        /// changes what loaded data maps to. Count must stay last because it sizes the array.
        /// </summary>
        public enum EBuff
        {
            Levitation,
            Paralysis,
            Confused,
            Blind,
            Sleep,
            Hallucinating,
            Stunned,
            FoodPoison,
            Illness,
            Speed,
            Slow,

            Protection,

            AcidResistance,
            ColdResistance,
            DisintegrationResistance,
            ElectricityResistance,
            FireResistance,
            MagicResistance,
            PetrificationResistance,
            PoisonResistance,
            ShockResistance,
            SleepResistance,
            StoningResistance,

            TeleportFatigue,

            Escaping,

            MagicImmune,

            Displacement,

            IntrinsicTelepathy,

            Telepathy,

            Count
        }
        public event EventHandler<BuffActiveChangedEventArgs> ActiveChanged;




        private void EnsureBuffs()
        {
            if (_buffs == null)
            {
                _buffs = new Buff[(int)EBuff.Count];
            }
        }


        /// <summary>
        /// Allocates all slots before attaching the monster, so OnTurnDone never sees a null array.
        /// </summary>
        public Buffs(Monster monster)
        {
            if (monster == null)
            {
                throw new ArgumentNullException("monster");
            }
            EnsureBuffs();
            Monster = monster;
        }


        /// <summary>
        /// Restores what deserialization skips: attaches the monster (allowed once) and
        /// re-subscribes to every loaded buff, since event subscriptions are not serialized.
        /// </summary>
        public void PostSerializeFixUp(Monster monster)
        {
            if (monster == null)
            {
                throw new ArgumentNullException("monster");
            }
            EnsureBuffs();

            this.Monster = monster;

            foreach (var b in _buffs)
            {
                if (b != null)
                {
                    EnsureEvents(b);
                }
            }
            
        }


        /// <summary>
        /// Cure messages are shown only for the player, and only when the buff defines one.
        /// </summary>
        void buff_Cured(Buff buff)
        {
            if (Monster.IsPlayer)
            {
                var cureMessage = buff.CureMessage;

                if (cureMessage != null)
                {
                    Util.ShowMessage(cureMessage);
                }
            }
        }
        /// <summary>
        /// Messages go only to an active player; activation picks the hallucination variant of the
        /// text while hallucinating, and deactivation can break a long rest before its message.
        /// </summary>
        void buff_ActiveChanged(Buff buff)
        {
            if (Monster.IsPlayer && Monster.IsActive)
            {
                if (buff.IsActive)
                {
                    var msg = Monster.IsHallucinating ? buff.ActivateHalluMessage : buff.ActivateMessage;

                    if (msg != null)
                    {
                        Util.ShowMessage(msg);
                    }
                }
                else
                {
                    if (buff.InteruptWaitOnCure)
                    {
                        Monster.InteruptLongRest();
                    }
                    if (buff.DeactivateMessage != null)
                    {
                        Util.ShowMessage(buff.DeactivateMessage);
                    }
                }
            }


            // The buff's EBuff is recovered by a reference search through the slots, so the buff
            // must still be in the array when this fires.
            if (ActiveChanged != null)
            {
                int idx = 0;
                for (; idx < _buffs.Length; ++idx)
                {
                    if (_buffs[idx] == buff)
                    {
                        break;
                    }
                }
                Util.Assert(idx < _buffs.Length);

                ActiveChanged(buff, new BuffActiveChangedEventArgs(buff, (EBuff)idx));
            }
        }

        /// <summary>
        /// Expiry of illness is fatal; the assert flags a missing monster in debug, the null check
        /// guards otherwise.
        /// </summary>
        private void Illness_Expired(Buff buff)
        {
            Util.Assert(Monster != null);
            if (Monster != null)
            {
                Monster.Kill("illness.", null);
            }
        }

        /// <summary>
        /// Same as illness expiry, and a player's death also completes the BadMeat achievement.
        /// </summary>
        private void FoodPoision_Expired(Buff buff)
        {
            Util.Assert(Monster != null);
            if (Monster != null)
            {
                Monster.Kill("food poisioning", null);
                if (Monster.IsPlayer)
                {
                    Achievements.BadMeat.Complete();
                }
            }
        }
        
        /// <summary>
        /// Runs after each of the monster's turns: an inactive buff is removed from its slot and
        /// unhooked, so the next property access creates a fresh one; an active buff gets its
        /// per-turn check.
        /// </summary>
        public void OnTurnDone()
        {
            for (int i = 0; i < _buffs.Length; ++i)
            {
                var buff = _buffs[i];
                if (buff != null)
                {
                    if (!buff.IsActive)
                    {
                        _buffs[i] = null;
                        ClearEvents(buff); 
                    }
                    else
                    {
                        buff.TurnCheck(Monster);
                    }
                }
            }
        }
    }
}
