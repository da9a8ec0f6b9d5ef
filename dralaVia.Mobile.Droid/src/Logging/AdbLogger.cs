/*
 * Logger backend that writes each LoggerBase level to the Android system log through
 * Android.Util.Log, passing the category as the log tag and the message unchanged. Assert maps to
 * Log.Wtf, and the other five levels map to the Log method of the same severity.
 */
#region

using Android.Util;
using dralaVia.Mobile.Core.Logging;

#endregion

namespace dralaVia.Mobile.Droid.Logging
{
    public class AdbLogger : LoggerBase
    {
        public override void Assert(string category, string message)
        {
            Log.Wtf(category, message);
        }

        public override void Error(string category, string message)
        {
            Log.Error(category, message);
        }

        public override void Warning(string category, string message)
        {
            Log.Warn(category, message);
        }

        public override void Info(string category, string message)
        {
            Log.Info(category, message);
        }

        public override void Debug(string category, string message)
        {
            Log.Debug(category, message);
        }

        public override void Verbose(string category, string message)
        {
            Log.Verbose(category, message);
        }
    }
}
