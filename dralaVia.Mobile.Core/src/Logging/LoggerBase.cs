/*
 * Base logger in which subclasses supply only the six string writers, one per level from Verbose
 * to Assert. Write maps a LoggingLevel to one of them. The Exception and object overloads turn
 * their argument into text and pass it to the string writer of the same level. AutoTrace builds a
 * caller-location string to put into messages.
 */
using System;
using System.Runtime.CompilerServices;

namespace dralaVia.Mobile.Core.Logging
{
    public abstract class LoggerBase : ILogger, ILevelLogger
    {
        public abstract void Assert(string category, string message);
        public abstract void Error(string category, string message);
        public abstract void Warning(string category, string message);
        public abstract void Info(string category, string message);
        public abstract void Debug(string category, string message);
        public abstract void Verbose(string category, string message);

        public void Write(LoggingLevel lvl, string category, string message)
        {
            // A level with no case here, such as a value cast from an unlisted integer, is dropped
            // without output or error.
            switch (lvl)
            {
                case LoggingLevel.Verbose:
                    Verbose(category, message);
                    break;
                case LoggingLevel.Debug:
                    Debug(category, message);
                    break;
                case LoggingLevel.Info:
                    Info(category, message);
                    break;
                case LoggingLevel.Warning:
                    Warning(category, message);
                    break;
                case LoggingLevel.Error:
                    Error(category, message);
                    break;
                case LoggingLevel.Assert:
                    Assert(category, message);
                    break;
                default:
                    break;
            }
        }

        public void Assert(string category, Exception e)
        {
            // Exception overloads render through RenderException, so a null exception still logs a
            // placeholder instead of throwing.
            Assert(category, RenderException(e));
        }

        public void Assert(string category, object o)
        {
            Assert(category, RenderObject(o));
        }

        public void Error(string category, Exception e)
        {
            Error(category, RenderException(e));
        }

        public void Error(string category, object o)
        {
            Error(category, RenderObject(o));
        }

        public void Warning(string category, Exception e)
        {
            Warning(category, RenderException(e));
        }

        public void Warning(string category, object o)
        {
            Warning(category, RenderObject(o));
        }

        public void Info(string category, Exception e)
        {
            Info(category, RenderException(e));
        }

        public void Info(string category, object o)
        {
            Info(category, RenderObject(o));
        }

        public void Debug(string category, Exception e)
        {
            Debug(category, RenderException(e));
        }

        public void Debug(string category, object o)
        {
            Debug(category, RenderObject(o));
        }

        public void Verbose(string category, Exception e)
        {
            Verbose(category, RenderException(e));
        }

        public void Verbose(string category, object o)
        {
            Verbose(category, RenderObject(o));
        }

        /// <summary>
        /// Exception.ToString includes the type, message, inner exceptions and stack trace, so full
        /// details reach the log.
        /// </summary>
        string RenderException(Exception exception)
        {
            if (exception == null)
                return "<null exception>";
            else
            {
                return exception.ToString();
            }
        }

        string RenderObject(object o)
        {
            // A null object logs as "<null>" rather than throwing; a type without its own ToString
            // logs its type name.
            if (o == null) return "<null>";
            return o.ToString();
        }

        public static string AutoTrace([CallerMemberName]string memberName = "", [CallerFilePath]string sourceFilePath = "", [CallerLineNumber]int sourceLineNumber = 0)
        {
            return $"{memberName} {sourceFilePath}:{sourceLineNumber}";
        }
    }
}
