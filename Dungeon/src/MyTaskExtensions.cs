/*
 * Attaches a continuation that runs only when the task faults, so its exceptions are logged rather
 * than left unobserved. It breaks into an attached debugger first and then logs each inner
 * exception under a numbered tag.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Dungeon.Platform;

namespace Dungeon
{
    public static class MyTaskExtensions
    {
        public static void LogErrors(this Task task)
        {
            task.ContinueWith(t =>
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }

                int i = 0;
                foreach (var err in t.Exception.InnerExceptions)
                {
                    Util.LogError($"TaskException{i++}", err.ToString());

                    // A FatalException is rethrown through the platform's BeginInvoke, so it
                    // surfaces outside the task instead of stopping at the log.
                    if (err is FatalException)
                    {
                        Platform.Platform.Instance.BeginInvoke(() => { throw err; });
                    }
                }
            },

            TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
