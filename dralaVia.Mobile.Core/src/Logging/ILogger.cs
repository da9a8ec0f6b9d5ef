using System;

namespace dralaVia.Mobile.Core.Logging
{
    public enum LoggingLevel
    {
        Verbose,
        Debug,
        Info,
        Warning,
        Error,
        Assert
    }

    /// <summary>
    /// Writes a message, an exception or an object under a category, at one of six levels.
    /// </summary>
    public interface ILogger
    {
        void Assert(string category, string message);
        void Assert(string category, Exception e);
        void Assert(string category, object o);
        void Error(string category, string message);
        void Error(string category, Exception e);
        void Error(string category, object o);
        void Warning(string category, string message);
        void Warning(string category, Exception e);
        void Warning(string category, object o);
        void Info(string category, string message);
        void Info(string category, Exception e);
        void Info(string category, object o);
        void Debug(string category, string message);
        void Debug(string category, Exception e);
        void Debug(string category, object o);
        void Verbose(string category, string message);
        void Verbose(string category, Exception e);
        void Verbose(string category, object o);
    }

    /// <summary>
    /// Writes a message at a level chosen at run time.
    /// </summary>
    public interface ILevelLogger
    {
        void Write(LoggingLevel lvl, string category, string message);
    }
}
