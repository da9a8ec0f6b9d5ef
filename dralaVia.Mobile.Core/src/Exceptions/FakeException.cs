/*
 * An exception that records the current stack trace when it is constructed, so it has one even if
 * it is never thrown.
 */
using System;

namespace dralaVia.Mobile.Core.Exceptions
{
    public class FakeException : Exception
    {
        public override string StackTrace { get; }

        public FakeException(string message) : base(message)
        {
            StackTrace = Environment.StackTrace;
        }
    }
}
