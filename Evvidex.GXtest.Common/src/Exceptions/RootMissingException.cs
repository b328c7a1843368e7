/*
 * Internal serializable exception; each constructor does nothing beyond passing its message, inner
 * cause or serialized state to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Evvidex.GXtest.Common.Exceptions
{
    [Serializable]
    internal class RootMissingException : Exception
    {
        public RootMissingException()
        {
        }

        public RootMissingException(string message) : base(message)
        {
        }

        public RootMissingException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Required alongside [Serializable] so deserialization can reconstruct the instance.
        /// </summary>
        public RootMissingException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
