// Stand-in for the output messages and validation errors of the GeneXus SDK (Artech.Common.Diagnostics).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Artech.Common.Diagnostics
{
    public class OutputMessage
    {
        public OutputMessage(string text)
        {
            Text = text;
        }

        public string Text { get; }
        public override string ToString() => Text;
    }

    public class OutputError : OutputMessage
    {
        public OutputError(string text) : base(text) { }
    }

    public class OutputMessages : IEnumerable<OutputMessage>
    {
        private readonly List<OutputMessage> messages = new List<OutputMessage>();

        public void Add(OutputMessage message) => messages.Add(message);
        public IEnumerator<OutputMessage> GetEnumerator() => messages.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Thrown when an object fails validation on save.</summary>
    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message) { }

        public string FullMessage => Message;
    }
}
