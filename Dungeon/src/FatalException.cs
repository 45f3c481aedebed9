using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Dungeon
{
    // local exception to distinguish our fatal errors from OS failures.
    public class FatalException : Exception
    {
        /// <summary>
        /// Thrown for the game's own fatal errors, so handlers can tell them apart from system
        /// exceptions.
        /// </summary>
        public FatalException(string message) : base(message){}
    }
}
