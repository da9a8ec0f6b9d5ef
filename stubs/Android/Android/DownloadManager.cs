// Stand-in for the Android platform (Mono.Android): Android.App.DownloadManager, the system download
// service, and the Android.Database cursor it answers queries with. Enqueue fetches the request's URI over
// HTTP (with the request's headers) into its destination file on a background task, then sends the
// ACTION_DOWNLOAD_COMPLETE broadcast with the download id, as the system does. Downloads are kept for the
// life of the process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Database;

namespace Android.App
{
    public enum DownloadStatus
    {
        Pending = 1,
        Running = 2,
        Paused = 4,
        Successful = 8,
        Failed = 16,
    }

    public enum DownloadPausedReason
    {
        WaitingToRetry = 1,
        WaitingForNetwork = 2,
        QueuedForWifi = 3,
        Unknown = 4,
    }

    /// <summary>Reason of a failed download when it is not an HTTP status code.</summary>
    public enum DownloadError
    {
        Unknown = 1000,
        FileError = 1001,
        UnhandledHttpCode = 1002,
        HttpDataError = 1004,
        TooManyRedirects = 1005,
        InsufficientSpace = 1006,
        DeviceNotFound = 1007,
        CannotResume = 1008,
        FileAlreadyExists = 1009,
    }

    public enum DownloadVisibility
    {
        Visible = 0,
        VisibleNotifyCompleted = 1,
        Hidden = 2,
        VisibleNotifyOnlyCompletion = 3,
    }

    public sealed class DownloadManager : Java.Lang.Object
    {
        public const string ActionDownloadComplete = "android.intent.action.DOWNLOAD_COMPLETE";
        public const string ExtraDownloadId = "extra_download_id";
        public const string ColumnId = "_id";
        public const string ColumnTitle = "title";
        public const string ColumnDescription = "description";
        public const string ColumnUri = "uri";
        public const string ColumnStatus = "status";
        public const string ColumnReason = "reason";
        public const string ColumnLocalUri = "local_uri";
        public const string ColumnTotalSizeBytes = "total_size";
        public const string ColumnBytesDownloadedSoFar = "bytes_so_far";

        static readonly string[] Columns =
            { ColumnId, ColumnTitle, ColumnDescription, ColumnUri, ColumnStatus, ColumnReason, ColumnLocalUri, ColumnTotalSizeBytes, ColumnBytesDownloadedSoFar };

        static readonly HttpClient Http = new HttpClient();
        static readonly Dictionary<long, Download> Downloads = new Dictionary<long, Download>();
        static long _lastId;

        internal DownloadManager() { }

        /// <summary>Queues the download and returns its id; the file is fetched in the background.</summary>
        public long Enqueue(Request request)
        {
            var d = new Download(Interlocked.Increment(ref _lastId), request);
            lock (Downloads)
                Downloads[d.Id] = d;
            d.Task = Task.Run(() => RunAsync(d));
            return d.Id;
        }

        /// <summary>Cancels and deletes the downloads (and their files); returns how many were removed.</summary>
        public int Remove(params long[] ids)
        {
            int removed = 0;
            foreach (var id in ids)
            {
                Download d;
                lock (Downloads)
                {
                    if (!Downloads.TryGetValue(id, out d))
                        continue;
                    Downloads.Remove(id);
                }
                d.Cancel.Cancel();
                try { File.Delete(d.LocalPath); } catch (IOException) { }
                removed++;
            }
            return removed;
        }

        public ICursor InvokeQuery(Query query)
        {
            List<Download> rows;
            lock (Downloads)
                rows = Downloads.Values.Where(query.Matches).OrderBy(d => d.Id).ToList();
            return new MatrixCursor(Columns, rows.Select(d => d.Row()).ToList());
        }

        static async Task RunAsync(Download d)
        {
            d.Status = DownloadStatus.Running;
            try
            {
                using var message = new HttpRequestMessage(HttpMethod.Get, d.Request.Uri.ToString());
                foreach (var h in d.Request.Headers)
                    message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using var response = await Http.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, d.Cancel.Token);
                if (!response.IsSuccessStatusCode)
                {
                    d.Finish(DownloadStatus.Failed, (int)response.StatusCode);
                }
                else
                {
                    d.Total = response.Content.Headers.ContentLength ?? -1;
                    Directory.CreateDirectory(Path.GetDirectoryName(d.LocalPath));
                    using (var file = File.Create(d.LocalPath))
                    using (var body = await response.Content.ReadAsStreamAsync(d.Cancel.Token))
                    {
                        var buffer = new byte[81920];
                        int n;
                        while ((n = await body.ReadAsync(buffer, 0, buffer.Length, d.Cancel.Token)) > 0)
                        {
                            await file.WriteAsync(buffer, 0, n, d.Cancel.Token);
                            d.SoFar += n;
                        }
                    }
                    d.Total = d.SoFar;
                    d.Finish(DownloadStatus.Successful, 0);
                }
            }
            catch (OperationCanceledException) when (d.Cancel.IsCancellationRequested)
            {
                return;
            }
            catch (HttpRequestException)
            {
                d.Finish(DownloadStatus.Failed, (int)DownloadError.HttpDataError);
            }
            catch (IOException)
            {
                d.Finish(DownloadStatus.Failed, (int)DownloadError.FileError);
            }
            catch (UnauthorizedAccessException)
            {
                d.Finish(DownloadStatus.Failed, (int)DownloadError.FileError);
            }

            var done = new Intent(ActionDownloadComplete).PutExtra(ExtraDownloadId, d.Id);
            ActivityThread.CurrentApplication?.SendBroadcast(done);
        }

        sealed class Download
        {
            public Download(long id, Request request)
            {
                Id = id;
                Request = request;
                LocalPath = request.DestinationPath
                            ?? Path.Combine(Android.OS.Environment.DeviceDirectory, "download-cache", $"{id}-{Path.GetFileName(request.Uri.Path ?? "")}");
            }

            public long Id { get; }
            public Request Request { get; }
            public string LocalPath { get; }
            public CancellationTokenSource Cancel { get; } = new CancellationTokenSource();
            public Task Task { get; set; }
            public volatile DownloadStatus Status = DownloadStatus.Pending;
            public int Reason;
            public long Total = -1;
            public long SoFar;

            public void Finish(DownloadStatus status, int reason)
            {
                Reason = reason;
                Status = status;
            }

            public object[] Row() => new object[]
            {
                Id, Request.Title ?? Path.GetFileName(Request.Uri.Path ?? ""), Request.Description, Request.Uri.ToString(),
                (int)Status, Reason, Status == DownloadStatus.Successful ? "file://" + LocalPath : null, Total, SoFar,
            };
        }

        public sealed class Request : Java.Lang.Object
        {
            internal readonly List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();

            public Request(Android.Net.Uri uri)
            {
                Uri = uri ?? throw new ArgumentNullException(nameof(uri));
            }

            internal Android.Net.Uri Uri { get; }
            internal string Title { get; private set; }
            internal string Description { get; private set; }
            internal string DestinationPath { get; private set; }
            internal DownloadVisibility Visibility { get; private set; }

            public Request AddRequestHeader(string header, string value)
            {
                Headers.Add(new KeyValuePair<string, string>(header, value));
                return this;
            }

            public Request SetTitle(string title)
            {
                Title = title;
                return this;
            }

            public Request SetDescription(string description)
            {
                Description = description;
                return this;
            }

            /// <summary>A file:// URI the download is written to.</summary>
            public Request SetDestinationUri(Android.Net.Uri uri)
            {
                if (uri != null && uri.Scheme != "file")
                    throw new ArgumentException("Not a file URI: " + uri);
                DestinationPath = uri?.Path;
                return this;
            }

            public Request SetDestinationInExternalPublicDir(string dirType, string subPath)
            {
                DestinationPath = Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(dirType).Path, subPath);
                return this;
            }

            public Request SetNotificationVisibility(DownloadVisibility visibility)
            {
                Visibility = visibility;
                return this;
            }
        }

        public sealed class Query : Java.Lang.Object
        {
            long[] _ids;
            DownloadStatus? _status;

            public Query SetFilterById(params long[] ids)
            {
                _ids = ids;
                return this;
            }

            public Query SetFilterByStatus(DownloadStatus flags)
            {
                _status = flags;
                return this;
            }

            internal bool Matches(object row)
            {
                var d = (Download)row;
                return (_ids == null || _ids.Contains(d.Id)) && (_status == null || (_status.Value & d.Status) != 0);
            }
        }
    }
}

namespace Android.Database
{
    public interface ICursor : Android.Runtime.IJavaObject
    {
        int Count { get; }
        int GetColumnIndex(string columnName);
        long GetLong(int columnIndex);
        int GetInt(int columnIndex);
        string GetString(int columnIndex);
        bool MoveToFirst();
        bool MoveToNext();
        void Close();
    }

    /// <summary>A cursor over rows held in memory.</summary>
    internal sealed class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] _columns;
        readonly List<object[]> _rows;
        int _position = -1;

        public MatrixCursor(string[] columns, List<object[]> rows)
        {
            _columns = columns;
            _rows = rows;
        }

        public int Count => _rows.Count;

        public int GetColumnIndex(string columnName) => Array.IndexOf(_columns, columnName);

        object Value(int column)
        {
            if (_position < 0 || _position >= _rows.Count)
                throw new InvalidOperationException("Cursor index out of bounds: " + _position);
            return _rows[_position][column];
        }

        public long GetLong(int columnIndex) => Convert.ToInt64(Value(columnIndex) ?? 0L);

        public int GetInt(int columnIndex) => Convert.ToInt32(Value(columnIndex) ?? 0);

        public string GetString(int columnIndex) => Value(columnIndex)?.ToString();

        public bool MoveToFirst()
        {
            _position = 0;
            return _rows.Count > 0;
        }

        public bool MoveToNext()
        {
            if (_position < _rows.Count)
                _position++;
            return _position < _rows.Count;
        }

        public void Close() => Dispose();
    }
}
