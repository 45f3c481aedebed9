/*
 * Tracks how overloaded a monster is. It compares the total weight of the monster's items with a
 * capacity taken from its strength and constitution, and maps the result onto six states.
 * Attaching the monster, in the constructor or after deserialization, subscribes to its turn-done
 * and before-attack events and works out the state at once. Each finished turn recomputes the
 * state and shows a heavier or lighter message when it changes. Every tenth turn it exercises or
 * abuses attributes, and on some turns it deals one point of unblockable damage when the load is
 * heavy. Changes to Current, Capacity and Weight raise PropertyChanged for bound views.
 */
using System;
using System.ComponentModel;

using System.Runtime.Serialization;
using Dungeon.Monsters.AI;
using Dungeon.Attacks;
using Dungeon.Affects;

namespace Dungeon.Monsters
{
    [DataContract(Name = "Encumbrance")]
    public class Encumbrance : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        public enum State
        {
            Unencumbered=0,
            Burdened,
            Stressed,
            Strained,
            Overtaxed,
            Overloaded,
        }

        /// <summary>
        /// Current is the only data member here. Capacity and Weight are recomputed from the
        /// monster when it is reattached.
        /// </summary>
        [DataMember]
        public State Current { 
            get { return _current; } 
            // This setter raises the notification on every assignment. Capacity and Weight only
            // notify when their value actually changes.
            set {
                _current = value;
                NotifyPropertyChanged("Current");
            }
        }
            
        public int Capacity {
            get { return _capacity; }
            set 
            {
                // CheckEncumbranceChanged reassigns this every turn, so the equality check keeps
                // listeners from being notified on turns when nothing changed.
                if (_capacity == value) return;
                _capacity = value;
                NotifyPropertyChanged("Capacity");
            }
        }
        
        public int Weight { 
            get { return _weight; } 
            set
            {
                if (_weight == value) return;
                _weight = value;
                NotifyPropertyChanged("Weight");
            }
        }

        State _current;
        int _capacity;
        int _weight;

        /// <summary>
        /// Holds one row of per-state effects: a capacity multiplier, a speed multiplier, a to-hit
        /// adjustment, and messages for becoming heavier, becoming lighter, and warning. A null
        /// message means nothing is shown.
        /// </summary>
        struct StateInfo
        {
            internal readonly double CapacityMultipler;
            internal readonly double SpeedMultipler;
            internal readonly int ToHit;
            internal readonly String HeavierMsg;
            internal readonly String LighterMsg;
            internal readonly String WarningMsg;

            internal StateInfo(double cap, double speed, int tohit, string heavier, string lighter, string warning)
            {
                CapacityMultipler = cap;
                SpeedMultipler = speed;
                ToHit = tohit;
                HeavierMsg = heavier;
                LighterMsg = lighter;
                WarningMsg = warning;
            }
        }

        /// <summary>
        /// This table is indexed by the State enum's integer value, so its rows must stay in the
        /// enum's order. The warning texts take the item as {0}. Overtaxed and Overloaded have no
        /// lighter message, so dropping into them shows nothing.
        /// </summary>
        static readonly StateInfo[] Table = new[] {
			// Unencumbered
			new StateInfo(1.0, 1.0, 0, null, "Your movements are now unencumbered.", null),

			// Burdened
			new StateInfo(1.5, 3/4.0, -1,
				"Your movements are slowed slightly because of your load.",
				"Your movements are only slowed slightly because of your load.",
				"You have a little trouble lifting {0}."),

			// Stressed
			new StateInfo(2.0, 1/2.0, -3,
				"You rebalance your load. Movement is difficult.",
				"You rebalance your load. Movement is still difficult.",
				"You have a little trouble lifting {0}. "),

			// Strained
			new StateInfo(2.5, 1/4.0, -5,
				"You stagger under your load. Movement is very hard.", 
				"You stagger under your load. Movement is still very hard.",
				"You have much trouble lifting {0}."),

			// Overtaxed
			new StateInfo(3.0, 1/8.0, -7,
				"You can barely move a handspan with this load!", 
				null,
				"You have extreme difficulty lifting {0}."),

			// Overloaded
			new StateInfo(10.0, 1.0, -9,
				"You collapse under your load.",
				null,
				"There is {0} here, but you cannot lift any more."),
		};

        Monster _monster;
        /// <summary>
        /// The monster can be set only once, which the asserts check. Setting it hooks both events
        /// and recomputes immediately. A new object starts Unencumbered, so a monster that is
        /// already loaded gets the heavier message as soon as it is attached.
        /// </summary>
        Monster Monster
        {
            get { return _monster; }
            set
            {
                Util.Assert(_monster == null);
                Util.Assert(value != null);
                _monster = value;
                _monster.TurnDone += monster_TurnDone;
                _monster.BeforeAttack += monster_BeforeAttack;
                CheckEncumbranceChanged();
            }
        }

        /// <summary>
        /// These three read the row for Current. They reflect the last check, not the live weight.
        /// </summary>
        public int ToHitBonus { get { return InfoForState(Current).ToHit; } }
        public double MoveMultiplier { get { return InfoForState(Current).SpeedMultipler; } }
        public string WarningMessage { get { return InfoForState(Current).WarningMsg; } }

        public Encumbrance(Monster monster)
        {
            if (monster == null) throw new ArgumentNullException("monster");
            Monster = monster;
        }

        /// <summary>
        /// Data contract deserialization leaves _monster null, so this reattaches the monster and
        /// its event handlers. Because of the setter's assert it must be called exactly once per
        /// deserialized object.
        /// </summary>
        public void PostSerializeFixUp(Monster monster)
        {
            if (monster == null) throw new ArgumentNullException("monster");
            Monster = monster;
        }

        StateInfo InfoForState(State state)
        {
            // No range check is done here. A State value outside 0 to 5 throws
            // IndexOutOfRangeException.
            return Table[(int)state];
        }

        int CalculateCurrentCapacity()
        {
            // Example: strength 16 and constitution 14 give 25 * 30 + 50 = 800. Levitating
            // replaces the value with 1000.
            int cap = 25 * (Monster.Attributes.Strength.Current + Monster.Attributes.Constitution.Current) + 50;
            if (Monster.IsLevitating)
                cap = 1000;

            // This is the maximum capacity - no matter how strong you are.
            cap = Math.Min(cap, 1000);

            return cap;
        }

        int CalculateCurrentWeight()
        {
            int weight = 0;
            foreach (Item item in Monster.Items.FlatList)
            {
                weight += item.Weight;
            }
            return weight;
        }

        /// <summary>
        /// Thresholds are multiples of capacity, and weight equal to capacity is still
        /// unencumbered. Example with capacity 800: 800 is Unencumbered, 1199 is Burdened, 1200 to
        /// 1599 is Stressed, 1600 to 1999 is Strained, 2000 to 2399 is Overtaxed, and 2400 or more
        /// is Overloaded.
        /// </summary>
        static State StateForWeightCapacity(int weight, int capacity)
        {
            // Integer division is used here, so a weight of 100 is compared as 33.
            if (GlobalSettings.CreateExtraItems)
                weight /= 3;

            if (weight <= capacity)
                return State.Unencumbered;
            if (weight < 1.5 * capacity)
                return State.Burdened;
            if (weight < 2 * capacity)
                return State.Stressed;
            if (weight < 2.5 * capacity)
                return State.Strained;
            if (weight < 3 * capacity)
                return State.Overtaxed;
            return State.Overloaded;
        }

        /// <summary>
        /// Uses the Capacity stored by the last check, so any weight can be tested against the
        /// current capacity without recomputing.
        /// </summary>
        public State StateForWeight(int weight)
        {
            return StateForWeightCapacity(weight, Capacity);
        }

        Encumbrance.State CalculateCurrentState()
        {
            // Capacity is assigned first because StateForWeight reads the property rather than a
            // fresh value.
            Capacity = CalculateCurrentCapacity();
            Weight = CalculateCurrentWeight();
            return StateForWeight(Weight);
        }

        public void CheckEncumbranceChanged()
        {
            State newState = CalculateCurrentState();
            // The direction is judged by enum order, and the message comes from the new state's
            // row. Example: going from Strained to Overtaxed shows the Overtaxed heavier text, and
            // going from Burdened to Unencumbered shows the Unencumbered lighter text.
            if (newState != Current)
            {
                if (newState < Current)
                {
                    if (InfoForState(newState).LighterMsg != null)
                        Util.ShowMessage(InfoForState(newState).LighterMsg);
                }
                else
                {
                    if (InfoForState(newState).HeavierMsg != null)
                        Util.ShowMessage(InfoForState(newState).HeavierMsg);
                }

                Current = newState;
            }
        }

        // occasionally makes use & abuse checks
        void monster_TurnDone()
        {
            // The state is recomputed first so that the checks below use this turn's load.
            CheckEncumbranceChanged();

            // On every tenth turn, Stressed exercises strength, Strained exercises strength and
            // abuses dexterity, and Overtaxed abuses dexterity and constitution. The other states
            // do nothing.
            if (Monster.Level.World.Turn % 10 == 0)
            {   // occasionally make use & abuse checks
                switch (Current)
                {
                    case State.Unencumbered:
                    case State.Burdened:
                    case State.Overloaded:
                        break;
                    case State.Stressed:
                        Monster.Attributes.Strength.Exercise();
                        break;
                    case State.Strained:
                        Monster.Attributes.Strength.Exercise();
                        Monster.Attributes.Dexterity.Abuse();
                        break;
                    case State.Overtaxed:
                        Monster.Attributes.Dexterity.Abuse();
                        Monster.Attributes.Constitution.Abuse();
                        break;
                }
            }

            // Overtaxed and Overloaded take one damage on every thirtieth turn. Overloaded also
            // takes one on every tenth turn, so on turn 30 an overloaded monster takes two.
            if (Current > State.Strained && Monster.Level.World.Turn % 30 == 0)
                Monster.TakeDamage(new Damage(1, DamageType.Unblockable, AttackType.Unblockable, null, null, "carring too much", MagicResLevel.Unblockable));

            if (Current > State.Overtaxed && Monster.Level.World.Turn % 10 == 0)
                Monster.TakeDamage(new Damage(1, DamageType.Unblockable, AttackType.Unblockable, null, null, "carring too much", MagicResLevel.Unblockable));
        }

        // penalizes you if you try to fight while overtaxed or overloaded
        void monster_BeforeAttack(Monster target)
        {
            // Attacking while Overtaxed or Overloaded costs one point of unblockable damage on
            // turns divisible by three.
            if (Current > State.Strained && Monster.Level.World.Turn % 3 == 0)
                Monster.TakeDamage(new Damage(1, DamageType.Unblockable, AttackType.Unblockable, null, null, "carring too much", MagicResLevel.Unblockable));
        }
    }
}
