/*
 * Keeps the most recent strings at the front and drops the oldest from the end when adding would
 * exceed Capacity.
 */
using System;
using System.Collections.ObjectModel;

namespace Dungeon.Platform
{
    public class CircularStringLog : ObservableCollection<string>
    {
        private int Capacity;

        public CircularStringLog(int capacity)
        {
            Capacity = capacity;
        }

        public void AddLog(string str, params object[] args)
        {
            AddLog(String.Format(str, args));
        }

        public void AddLog(string item)
        {
            // With a capacity of 3 and 3 items, the item at index 2 is removed before the insert
            // at 0.
            if (this.Count + 1 > Capacity)
            {
                this.RemoveAt(this.Count - 1);
            }
            this.Insert(0, item);
        }

    }
}
