using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Models;
using dralaVia.Mobile.Core.Modules;
using dralaVia.Mobile.Core.Modules.Base;
using dralaVia.Mobile.Core.Modules.Externes;
using dralaVia.Mobile.Core.Network;
using Xunit;

namespace dralaVia.Tests.Core
{
    /// <summary>
    /// The Core tests share the static API base URL and settings, so they run one at a time.
    /// </summary>
    [CollectionDefinition("Core", DisableParallelization = true)]
    public class CoreCollection { }

    /// <summary>
    /// The Core modules joined in one container as the app does, over a SQLite file in a temp
    /// folder; the device side (files, network state, signed-in user, downloads) is played here.
    /// </summary>
    sealed class CoreHost : IDisposable
    {
        public string Dir { get; } = Path.Combine(Path.GetTempPath(), "dralavia-core-" + Guid.NewGuid().ToString("N"));
        public Device Device { get; } = new Device();
        public IContainer Container { get; }

        public CoreHost(bool connected = false)
        {
            Directory.CreateDirectory(Dir);
            Device.Folder = Dir;
            Device.IsConnected = connected;

            var b = new ContainerBuilder();
            b.RegisterModule(new JsonConfigurationModule());
            b.RegisterModule(new DbContextModule());
            b.RegisterModule(new ExterneRepositoriesModule());
            b.RegisterModule(new ExterneDataServicesModule());
            b.RegisterModule(new ExterneDataSynchronizationModule());
            b.RegisterModule(new WebServiceClientModule());
            b.RegisterModule(new DeviceStorageModule(Device));
            b.RegisterInstance(Device).As<IFileService>().As<IFileSystem>().As<IConnectivityService>()
                .As<IApiUserProvider>().As<IInfoApp>().As<IBackgroundDownloadService>();
            Container = b.Build();
        }

        public T Get<T>() => Container.Resolve<T>();

        public void Dispose()
        {
            Container.Dispose();
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }

        /// <summary>
        /// An unsigned token carrying the claims ApiUser reads, valid for an hour.
        /// </summary>
        public static string Token(string mail)
        {
            static string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            var exp = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds();
            return B64("{\"alg\":\"HS256\",\"typ\":\"JWT\"}") + "." +
                   B64("{\"Id\":\"11111111-1111-1111-1111-111111111111\",\"Mail\":\"" + mail + "\",\"exp\":" + exp + "}") + ".c2ln";
        }
    }

    /// <summary>
    /// The phone as the Core sees it: a folder for files, a switchable network, the signed-in
    /// user's token and the background downloads handed to it.
    /// </summary>
    sealed class Device : IFileService, IFileSystem, IFolder, IConnectivityService, IApiUserProvider, IInfoApp, IBackgroundDownloadService
    {
        public string Folder { get; set; }
        public List<(int FileId, string Path)> Scheduled { get; } = new List<(int, string)>();

        public string GetFolderPath(string filename) => Path.Combine(Folder, filename);
        public string MoveResourceTo(string resource, string filename) => throw new NotSupportedException();
        public string MoveFileInTemp(string path, string filename, bool remove = true) => throw new NotSupportedException();
        public void CreateFile(string filename, string content) => File.WriteAllText(GetFolderPath(filename), content);
        public string ReadFileContent(string filename) => FileExists(filename) ? File.ReadAllText(GetFolderPath(filename)) : null;
        public bool FileExists(string filename) => File.Exists(GetFolderPath(filename));
        public bool PathExists(string path) => File.Exists(path);
        public void DeleteFilePath(string filePath) { if (!string.IsNullOrEmpty(filePath)) File.Delete(filePath); }
        public void PreviewFile(string fileName, string path) { }
        public long FileLength(string path) => new FileInfo(path).Length;

        public Task<IFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default) =>
            Task.FromResult<IFile>(File.Exists(path) ? new DiskFile(path) : null);

        public string FullPath => Folder;
        public string Combine(params string[] paths) => Path.Combine(paths);

        public bool IsConnected { get; set; }
        public ConnectivityState State => IsConnected ? ConnectivityState.WiFi : ConnectivityState.None;
        public event EventHandler ConnectivityChanged { add { } remove { } }

        public string ApiToken { get; private set; }
        public IApplicationUser ApiUser => ApiToken.ToApiUser();
        public bool IsLoggedIn => ApiUser != null;
        public Task SetIdentifyFromJwt(string token, bool saveInSettings = true) { ApiToken = token; return Task.CompletedTask; }
        public Task SetFromApiLoginResultString(string apiLoginResultString, bool saveInSettings = true) => throw new NotSupportedException();
        public Task SetFromSettings() => Task.CompletedTask;
        public void ClearUserInfo() => ApiToken = null;

        public int CacheDurationAffaireCommande => 120;
        public int CacheDurationOgedDocuments => 120;
        public int CacheDurationGamme => 24;
        public int CacheDurationAffaireWorkflows => 120;
        public bool EnableErc => true;

        public void AffaireFileBackgroundSchedule(IAffaireFileLocal file, string path) => Scheduled.Add((file.Id, path));
        public void CancelBackgroundScheduledDownload(long pendingId) { }

        sealed class DiskFile : IFile
        {
            private readonly string _path;
            public DiskFile(string path) { _path = path; }
            public Task DeleteAsync(CancellationToken cancellationToken = default) { File.Delete(_path); return Task.CompletedTask; }
            public Task<Stream> OpenAsync(dralaVia.Mobile.Core.Interfaces.FileAccess fileAccess, CancellationToken cancellationToken = default) =>
                Task.FromResult<Stream>(fileAccess == dralaVia.Mobile.Core.Interfaces.FileAccess.Read ? File.OpenRead(_path) : File.Open(_path, FileMode.OpenOrCreate));
        }
    }

    /// <summary>
    /// The server replacement (stubs/Server, built with the tests) run as a process on a free
    /// loopback port, with its own data file.
    /// </summary>
    sealed class StubServer : IDisposable
    {
        private readonly Process _process;
        public string Url { get; }

        public StubServer()
        {
            var bin = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            var root = bin;
            while (!File.Exists(Path.Combine(root.FullName, "dralaVia.sln")))
                root = root.Parent ?? throw new InvalidOperationException("dralaVia.sln not found above " + bin);
            var dll = Path.Combine(root.FullName, "stubs", "Server", "bin", bin.Parent.Name, bin.Name, "Server.dll");
            Assert.True(File.Exists(dll), dll + " missing: build stubs/Server");

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port;

            var psi = new ProcessStartInfo("dotnet") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Path.GetDirectoryName(dll) };
            psi.ArgumentList.Add(dll);
            psi.ArgumentList.Add("--urls");
            psi.ArgumentList.Add(Url);
            _process = Process.Start(psi);
            _process.OutputDataReceived += (s, e) => { };
            _process.ErrorDataReceived += (s, e) => { };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();

            using var http = new HttpClient();
            for (var i = 0; i < 150; i++)
            {
                try
                {
                    if (http.GetAsync(Url + "/Saml2/SignIn").Result.IsSuccessStatusCode)
                        return;
                }
                catch (AggregateException) { }
                Assert.False(_process.HasExited, "stubs/Server exited");
                Thread.Sleep(200);
            }
            throw new TimeoutException("stubs/Server did not answer at " + Url);
        }

        public void Dispose()
        {
            try { _process.Kill(true); } catch (InvalidOperationException) { }
            _process.Dispose();
        }
    }
}
