/*
 * Holds one row of an Android DownloadManager query cursor, exposing status and reason both as raw
 * ints and as the Android enums.
 */
using System.Collections.Generic;
using Android.App;
using Android.Database;

namespace dralaVia.Mobile.Droid.App
{
    public class AndroidDownloadResult
    {
        public AndroidDownloadResult()
        {
        }

        /// <summary>
        /// Reads from the cursor's current row; a column absent from the cursor leaves its property
        /// at 0 or null.
        /// </summary>
        public AndroidDownloadResult(ICursor c)
        {
            var id = c.GetColumnIndex("_id");
            if (id != -1)
                Id = c.GetLong(id);

            var title = c.GetColumnIndex("title");
            if (title != -1)
                Title = c.GetString(title);

            var status = c.GetColumnIndex("status");
            if (status != -1)
                RawStatus = c.GetInt(status);

            var reason = c.GetColumnIndex("reason");
            if (reason != -1)
                RawReason = c.GetInt(reason);
        }

        public int RawReason { get; }

        public int RawStatus { get; }

        public string Title { get; set; }

        public long Id { get; set; }

        public DownloadStatus Status => (DownloadStatus) RawStatus;

        /// <summary>
        /// PauseReason and ErrorReason both cast the same RawReason; Status decides which one is
        /// meaningful.
        /// </summary>
        public DownloadPausedReason PauseReason => (DownloadPausedReason) RawReason;

        public DownloadError ErrorReason => (DownloadError) RawReason;

        /// <summary>
        /// Reads forward from the cursor's current position; the cursor is left open.
        /// </summary>
        public static IReadOnlyList<AndroidDownloadResult> FromCursor(ICursor c)
        {
            List<AndroidDownloadResult> l = new List<AndroidDownloadResult>();
            while (c.MoveToNext())
            {
                l.Add(new AndroidDownloadResult(c));
            }

            return l;
        }
    }
}
