/*
 * Holds the spells one monster knows and exposes them as an observable list that raises
 * CollectionChanged. The static SpellInfoTable, indexed by the integer value of a SpellType, gives
 * each type's level, skill, description and factory. LearnSpell uses that factory to add a spell
 * only when no spell of that type is present yet. The owning monster can be assigned only once.
 * DataContract deserialization skips the constructor, so a deserialized instance gets its monster
 * through PostSerializeFixUp, which also passes it on to each spell.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Dungeon.Monsters.Spells
{
    /// <summary>
    /// Describes one spell type: its level, the skill it uses, its display text, and a delegate
    /// that builds the spell for a given monster.
    /// </summary>
    public class SpellInfo
    {
        public SpellConstructor Constructor { get; private set; }
        public int SpellLevel { get; private set; }
        public string Description { get; private set; }
        public Skills.ESkill Skill { get; private set; }

        public SpellInfo(int spellLevel, Skills.ESkill skill, string description, SpellConstructor constructor)
        {
            this.Constructor = constructor;
            this.SpellLevel = spellLevel;
            this.Description = description;
            this.Skill = skill;
        }
    }

    [DataContract]
    public class Spells : IEnumerable<Spell>, INotifyCollectionChanged, System.Collections.IList
    {
        /// <summary>
        /// Slot 0 is null, so lookups only work for type values 1 through 16. For example,
        /// (int)type == 3 gives Fire at level 4. A 0 throws NullReferenceException in the getters,
        /// and a value above 16 throws IndexOutOfRangeException.
        /// </summary>
        public static readonly SpellInfo[] SpellInfoTable = 
        {
            null,
            new SpellInfo(2, Skills.ESkill.SpellAttack, "Magic Missile", mon => new MagicMissile(mon)),
            new SpellInfo(1, Skills.ESkill.SpellAttack, "Force Bolt", mon => new ForceBolt(mon)),
            new SpellInfo(4, Skills.ESkill.SpellAttack, "Fire", mon => new Fire(mon)),
            new SpellInfo(4, Skills.ESkill.SpellAttack, "Cold", mon => new Cold(mon)),
            new SpellInfo(2, Skills.ESkill.SpellClerical, "Create Monster", mon => new CreateMonster(mon)),
            new SpellInfo(1, Skills.ESkill.SpellHealing, "Healing", mon => new Healing(mon)),
            new SpellInfo(2, Skills.ESkill.SpellHealing, "Cure Blindness", mon => new CureBlindness(mon)),
            new SpellInfo(1, Skills.ESkill.SpellDivination, "Light", mon => new Light(mon)),
            new SpellInfo(3, Skills.ESkill.SpellEscape, "Self Haste", mon => new SelfHaste(mon)),
            new SpellInfo(3, Skills.ESkill.SpellClerical, "Remove Curse", mon => new RemoveCurse(mon)),
            new SpellInfo(3, Skills.ESkill.SpellHealing, "Extra Healing", mon => new ExtraHealing(mon)),
            new SpellInfo(3, Skills.ESkill.SpellHealing, "Cure Sickness", mon => new CureSickness(mon)),
            new SpellInfo(3, Skills.ESkill.SpellDivination, "Identify", mon => new Identify(mon)),
            new SpellInfo(1, Skills.ESkill.SpellClerical, "Protection", mon => new Protection(mon)),
            new SpellInfo(1, Skills.ESkill.SpellEscape, "Blink", mon => new Blink(mon)),
            new SpellInfo(1, Skills.ESkill.SpellDivination, "Dark", mon => new Dark(mon)),
        };

        public static int GetSpellLevel(SpellType type)
        {
            return SpellInfoTable[(int)type].SpellLevel;
        }

        public static string GetSpellDescription(SpellType type)
        {
            return SpellInfoTable[(int)type].Description;
        }

        public static Skills.ESkill GetSpellSkill(SpellType type)
        {
            return SpellInfoTable[(int)type].Skill;
        }

        private Monster _monster;
        private ObservableCollection<Spell> _spells;

        /// <summary>
        /// The setter asserts that the value is non-null and that no monster is set yet, so each
        /// instance gets its owner exactly once.
        /// </summary>
        private Monster Monster
        {
            get { return _monster; }
            set { Util.Assert(value != null && _monster == null); _monster = value; }
        }

        public Spells(Monster monster)
        {
            Monster = monster;
        }

        private ObservableCollection<Spell> SpellsCol
        {
            // The lazy creation assigns through the setter rather than the field, so the
            // forwarding handler is attached to the new collection.
            get { return (_spells == null) ? (SpellsCol = new ObservableCollection<Spell>()) : _spells; }
            set
            {
                // The handler is detached from the old collection first, so replacing the list
                // stops events from the old one being forwarded.
                if (_spells != null) _spells.CollectionChanged -= _spells_CollectionChanged;
                _spells = value;
                if (_spells != null) _spells.CollectionChanged += _spells_CollectionChanged;
            }
        }

        /// <summary>
        /// The serializer reads and writes the spells through this property, and assigning through
        /// SpellsCol rewires the event forwarding to the deserialized collection.
        /// </summary>
        [DataMember]
        public ObservableCollection<Spell> SerializeSpells { get { return SpellsCol; } set { SpellsCol = value; } }
        private void _spells_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The inner collection is passed on as the sender, not this Spells object.
            if (CollectionChanged != null) CollectionChanged(sender, e);
        }

		public event NotifyCollectionChangedEventHandler CollectionChanged;

        public void LearnSpell(SpellType type)
        {
            // A linear scan by Type keeps at most one spell of each type in the list.
            foreach (Spell currentSpell in SpellsCol)
            {
                if (currentSpell.Type == type)
                {
                    // Spell already known.
                    return;
                }
            }

            // The new spell is bound to the owning monster, and the Add raises CollectionChanged
            // through the forwarding handler.
            Spell newSpell = SpellInfoTable[(int)type].Constructor(Monster);
            SpellsCol.Add(newSpell);
        }

        /// <summary>
        /// The Monster setter asserts that no owner is set, so this only passes on an instance
        /// whose monster is still unset, such as one just deserialized.
        /// </summary>
        public void PostSerializeFixUp(Monster monster)
        {
            Monster = monster;

            foreach (Spell sp in SpellsCol)
            {
                sp.PostSerializeFixUp(monster);
            }
        }

		public IEnumerator<Spell> GetEnumerator()
		{
			return SpellsCol.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return SpellsCol.GetEnumerator();
		}

		#region IList, ICollection Methods
		public int Add(object value)
		{
			throw new NotImplementedException();
		}

		public void Clear()
		{
			throw new NotImplementedException();
		}

		public bool Contains(object value)
		{
			throw new NotImplementedException();
		}

		public int IndexOf(object value)
		{
			// The cast throws InvalidCastException for a non-Spell value; a null value passes the
			// cast and is searched as-is.
			return SpellsCol.IndexOf((Spell)value);
		}

		public void Insert(int index, object value)
		{
			SpellsCol.Insert(index, (Spell)value);
		}

		public bool IsFixedSize { get { throw new NotImplementedException(); } }

		public bool IsReadOnly { get { throw new NotImplementedException(); } }

		public void Remove(object value)
		{
			SpellsCol.Remove(((Spell)value));
		}

		public void RemoveAt(int index)
		{
			throw new NotImplementedException();
		}

		public object this[int index] { get { return SpellsCol[index]; } set { throw new NotImplementedException(); } }

		public void CopyTo(Array array, int index)
		{
			throw new NotImplementedException();
		}

		public int Count { get { return SpellsCol.Count; } }

		public bool IsSynchronized { get { throw new NotImplementedException(); } }

		public object SyncRoot { get { throw new NotImplementedException(); } }
		#endregion
	}
}
