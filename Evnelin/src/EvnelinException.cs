using System;

namespace Evnelin
{
    /// <summary>
    /// The exception thrown by the engine.
    /// </summary>
    [Serializable]
    public class EvnelinException : Exception
    {
        public EvnelinException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The message is <paramref name="format"/> filled with <paramref name="args"/>.
        /// </summary>
        public EvnelinException(string format, params object[] args)
            : base(string.Format(format, args))
        {
        }

        public EvnelinException(string format, Exception inner, params object[] args)
            : base(string.Format(format, args), inner)
        {
        }
    }
}
