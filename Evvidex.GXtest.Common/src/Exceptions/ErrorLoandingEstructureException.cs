/*
 * Defines a serializable exception type for failures while loading a structure, with the four
 * standard Exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Evvidex.GXtest.Common.Exceptions
{
    [Serializable()]
    internal class ErrorLoandingEstructureException : Exception
    {
        public ErrorLoandingEstructureException()
        {
        }

        public ErrorLoandingEstructureException(string message) : base(message)
        {
        }

        public ErrorLoandingEstructureException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Lets the runtime rebuild the exception from serialized data by handing it to the base
        /// constructor.
        /// </summary>
        public ErrorLoandingEstructureException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
