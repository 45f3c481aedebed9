/*
 * Keeps the objects of one kind on a level both in a Dictionary keyed by their id and in an
 * observable list for binding. AddToLevel and RemoveFromLevel update both together, and CleanTable
 * uses a subclass rule to drop entries through that same path.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Dungeon
{
    public abstract class LookupTable<T,TID> : Dictionary<TID,T>
		where T : IId<TID>
        where TID : IID
    {
        private Level Level = null;
        private ObservableCollection<T> _observableCurrentLevel;
        private ReadOnlyObservableCollection<T> _readOnlyObservableCurrentLevel;

        public LookupTable() : base() { }

        public LookupTable(Level level) : base() 
        {
            Level = level;
        }

        public void PostSerializeFixup(Level level)
        {
            Level = level;
        }

        /// <summary>
        /// The assertions reject a duplicate id or instance. The Add at the end needs
        /// _observableCurrentLevel to exist, and the ObservableCurrentLevel getter is what creates
        /// it. init runs after the dictionary insert and before the observable add.
        /// </summary>
        public void AddToLevel(T value, System.Action<T> init)
        {
            Util.Assert(!base.ContainsKey(value.GetId()), "Already contains key");
            Util.Assert(!ObservableCurrentLevel.Contains(value), "Already contains value");
            base.Add(value.GetId(), value);
            if (null != init)
                init(value);
            _observableCurrentLevel.Add(value);
        }

        public void RemoveFromLevel(T value) 
        {
            if ( !base.ContainsKey(value.GetId()) )
            {
                Util.Assert(base.ContainsKey(value.GetId()), string.Format("Removing non existent key {0}", value));
            }
            Util.Assert(ObservableCurrentLevel.Contains(value), "Removing non existent value");
            base.Remove(value.GetId());
            _observableCurrentLevel.Remove(value);
        }

        #region Each level its own collection

        protected abstract bool ShouldRemoveOnClean(T value);

        /// <summary>
        /// Removals are gathered first because removing from a Dictionary while enumerating it
        /// throws InvalidOperationException.
        /// </summary>
        public void CleanTable()
        {
            var toRemove = new List<T>(Count);
            foreach( var pair in this )
                if ( ShouldRemoveOnClean(pair.Value))
                    toRemove.Add(pair.Value);
            foreach( var remove in toRemove )
                RemoveFromLevel(remove);
        }


        public Dictionary<TID, T>.ValueCollection GetAllItemsOnCurrentLevel()
        {
            return Values;
        }

        /// <summary>
        /// Built lazily from Values on first access. After that it reflects only the changes made
        /// through AddToLevel and RemoveFromLevel.
        /// </summary>
        public ReadOnlyObservableCollection<T> ObservableCurrentLevel
        {
            get
            {
                if (null == _observableCurrentLevel)
                {
                    _observableCurrentLevel = new ObservableCollection<T>();
                    foreach (T value in Values)
                        _observableCurrentLevel.Add(value);
                }

                if (null == _readOnlyObservableCurrentLevel)
                    _readOnlyObservableCurrentLevel = new ReadOnlyObservableCollection<T>(_observableCurrentLevel);

                return _readOnlyObservableCurrentLevel;
            }
        }
        #endregion
    }
}
