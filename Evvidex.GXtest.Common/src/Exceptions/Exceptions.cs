/*
 * Declares three Exception subclasses that add no members of their own and only pass a message, an
 * inner exception or serialized state to the base class; two of them are internal to this assembly
 * and marked [Serializable].
 */
using System;
using System.Runtime.Serialization;

namespace Evvidex.GXtest.Common.Exceptions
{
    public class BuildFailedException : Exception
    {
        public BuildFailedException(string message) : base(message)
        {
        }
    }

    [Serializable]
    internal class ErrorLoadingStructureException : Exception
    {
        public ErrorLoadingStructureException()
        {
        }

        public ErrorLoadingStructureException(string message) : base(message)
        {
        }

        public ErrorLoadingStructureException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// The serialization formatter uses this constructor to rebuild the exception from
        /// SerializationInfo; it only forwards to the base constructor.
        /// </summary>
        public ErrorLoadingStructureException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    [Serializable]
    internal class MalformedXmlException : Exception
    {
        public MalformedXmlException()
        {
        }

        public MalformedXmlException(string message) : base(message)
        {
        }

        public MalformedXmlException(string message, Exception inner) : base(message, inner)
        {
        }

        public MalformedXmlException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
