/*
 * Keeps static lists of active progress messages keyed by increasing ids and pushes the oldest
 * visible one to the platform after every change. Types the platform ignores still get an id but
 * are never shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Dungeon.Platform
{
    public class Progress
    {
        public enum ProgressType
        {
            ScoreRetrieval,
            Other
        }

        private static int nextId = 0;
        private static List<KeyValuePair<int, string>> m_Values = new List<KeyValuePair<int, string>>();
        private static List<int> m_ignoredProgess = new List<int>();


        public static int SetProgress(string description)
        {
            return SetProgress(description, ProgressType.Other);
        }

        public static int SetProgress(string description, ProgressType type)
        {
            // Ids start at 0 and are never reused; ignored entries also use one up.
            var id = nextId++;
            if(Platform.Instance.IgnoreProgressType(type)){
                m_ignoredProgess.Add(id);
            }else{
                m_Values.Add(new KeyValuePair<int, string>(id, description));
                
            }
            UpdateProgress();
            return id;
        }

        public static void ClearProgress(int id)
        {
            if (m_ignoredProgess.Contains (id)) {
                m_ignoredProgess.Remove(id);
            } else {
                // An id that is unknown or already cleared makes First throw.
                m_Values.Remove (m_Values.First (pair => pair.Key == id));
            }
            UpdateProgress();
        }


        private static void UpdateProgress()
        {
            // The platform shows the oldest remaining entry, or null when none remain. With ids 0
            // "A" and 1 "B", "A" shows; after clearing 0, "B" shows.
            Platform.Instance.SetProgress(m_Values.Count == 0 ? null : m_Values[0].Value);
        }
    }
}
