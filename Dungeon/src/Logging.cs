/*
 * Keeps a short history of formatted messages for crash reports in a FifoListCache created with a
 * size of 20. LogWithCrashInfo formats each message into that cache and also forwards the raw
 * parts to Log, and GetCompleteCrashLog writes the cached lines out, one per line, in reverse of
 * the cache's enumeration order.
 */
using Dungeon.Model;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace Dungeon
{
    public class Logging
    {
        /// <summary>
        /// Each value is a distinct bit, so components combine with bitwise OR, e.g. GameLoop |
        /// Items == 3.
        /// </summary>
        [Flags]
        public enum Component
        {
            None = 0,
            GameLoop = 1 << 0,
            Items = 1 << 1,
            AppLifeTime = 1 << 2,
            Focus = 1 << 3,
            LoadSave = 1 << 4,
            LevelLoadSave = 1 << 5,
            UILifetime = 1 << 6,
        }

        private static Component EnabledLoggingComponents = Component.None;

        public static void Log(Component component, string str, params object[] args)
        {
            // Disabled
        }

        private static FifoListCache<string> _log = new FifoListCache<string>(20);

        public static void LogWithCrashInfo(Component component, string str, params object[] args)
        {
            // Formatting happens here, before Log runs, so a format string with more placeholders
            // than args throws FormatException.
            _log.Add(String.Format(str, args));
            Log(component, str, args);
        }

        public static string GetCompleteCrashLog()
        {
            StringBuilder strb = new StringBuilder();
            foreach (var vStr in _log.Reverse())
            {
                strb.AppendLine(vStr);
            }
            return strb.ToString();
        }
    }
}
