/*
 * Internal serializable exception whose constructors only pass a message, an inner exception or
 * serialization data on to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Evvidex.GXtest.Common.Exceptions
{
    [Serializable]
    internal class NonExistingXmlException : Exception
    {
        public NonExistingXmlException()
        {
        }

        public NonExistingXmlException(string message) : base(message)
        {
        }

        public NonExistingXmlException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds the exception from SerializationInfo when an instance is deserialized.
        /// </summary>
        public NonExistingXmlException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
