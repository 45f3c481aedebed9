/*
 * Holds change-log entries grouped by version and walks a Changelog by index. VersionChanges is a
 * list of change strings, keyed by its version string and tagged with a tile, and implements
 * IGrouping so each version can act as a keyed group. ChangeEnumerator steps through a Changelog
 * from index 0 to Count - 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Dungeon.Platform;

namespace Dungeon
{
    internal class ChangeEnumerator : IEnumerator<VersionChanges>
    {

        Changelog Changes;
        /// <summary>
        /// Starts before the first element, so MoveNext must be called before Current is read;
        /// Reset returns to this position.
        /// </summary>
        int currentIndex = -1;

        internal ChangeEnumerator(Changelog changes)
        {
            this.Changes = changes;
        }

        #region IEnumerator<VersionChanges> Members

        public VersionChanges Current
        {
            get { return Changes[currentIndex]; }
        }

        #endregion

        #region IEnumerator Members

        object IEnumerator.Current
        {
            get { return Changes[currentIndex]; }
        }

        public bool MoveNext()
        {
            currentIndex++;
            return currentIndex < Changes.Count;
        }

        public void Reset()
        {
            currentIndex = -1;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion
    }

    public class VersionChanges : List<string>, IGrouping<string, string>
    {
        public VersionChanges(string version, ETile tile)
        {
            this.Key = version;
            this.Tile = tile;
        }

        /// <summary>
        /// Appends the text to the end of the list, so entries keep the order they were added in.
        /// </summary>
        public void AddChange(bool fMajor, string change)
        {
            this.Add(change);
        }

        public ETile Tile { get; private set; }
        public string Key { get; private set; }

    }
}
