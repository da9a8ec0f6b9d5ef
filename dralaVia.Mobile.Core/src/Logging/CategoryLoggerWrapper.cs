/*
 * Binds a fixed category to an ILogger so callers can log without repeating it. Each level has
 * string, Exception and object overloads. Every call forwards to the ILogger method of the same
 * level and argument kind, with the stored category passed first.
 */
using System;

namespace dralaVia.Mobile.Core.Logging
{
    public class CategoryLoggerWrapper
    {
        private readonly ILogger _logger;
        private readonly string _category;

        public CategoryLoggerWrapper(ILogger l, string category)
        {
            // Both checks run at construction, so a missing logger or empty category fails here
            // instead of on the first log call.
            if (l == null) throw new ArgumentNullException(nameof(l));
            if (string.IsNullOrEmpty(category)) throw new ArgumentException("Argument is null or empty", nameof(category));
            _logger = l;
            _category = category;
        }

        public void Assert(string message)
        {
            _logger.Assert(_category, message);
        }

        /// <summary>
        /// Overload choice follows the argument's static type: an exception held in a variable
        /// typed as object reaches the object overload, not this one.
        /// </summary>
        public void Assert(Exception e)
        {
            _logger.Assert(_category, e);
        }

        /// <summary>
        /// A null literal is ambiguous between the string and Exception overloads and does not
        /// compile, so a null must be cast to pick one.
        /// </summary>
        public void Assert(object o)
        {
            _logger.Assert(_category, o);
        }

        public void Error(string message)
        {
            _logger.Error(_category, message);
        }

        public void Error(Exception e)
        {
            _logger.Error(_category, e);
        }

        public void Error(object o)
        {
            _logger.Error(_category, o);
        }

        public void Warning(string message)
        {
            _logger.Warning(_category, message);
        }

        public void Warning(Exception e)
        {
            _logger.Warning(_category, e);
        }

        public void Warning(object o)
        {
            _logger.Warning(_category, o);
        }

        public void Info(string message)
        {
            _logger.Info(_category, message);
        }

        public void Info(Exception e)
        {
            _logger.Info(_category, e);
        }

        public void Info(object o)
        {
            _logger.Info(_category, o);
        }

        public void Debug(string message)
        {
            _logger.Debug(_category, message);
        }

        public void Debug(Exception e)
        {
            _logger.Debug(_category, e);
        }

        public void Debug(object o)
        {
            _logger.Debug(_category, o);
        }

        public void Verbose(string message)
        {
            _logger.Verbose(_category, message);
        }

        public void Verbose(Exception e)
        {
            _logger.Verbose(_category, e);
        }

        public void Verbose(object o)
        {
            _logger.Verbose(_category, o);
        }
    }
}
