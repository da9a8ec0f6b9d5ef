using System;
using System.IO;
using System.Threading.Tasks;
using Android.OS;
using Autofac;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Modules;
using dralaVia.Mobile.Core.Modules.Base;
using dralaVia.Mobile.Core.Modules.Externes;
using dralaVia.Mobile.Core.WebServices;
using dralaVia.Tests.Core;
using Xunit;
using Environment = System.Environment;

namespace dralaVia.Tests.Mobile
{
    /// <summary>
    /// The mobile App over the Forms platform stand-in: the calling thread is the main thread
    /// (pumped by Wait), the device's storage (secure storage, SQLite) a temp folder, the container
    /// the Core modules with the App's common services, as the Android application builds it.
    /// </summary>
    sealed class MobileHost : IDisposable
    {
        private readonly string _oldDeviceDir = Environment.GetEnvironmentVariable("DRALAVIA_DEVICE_DIR");
        public string Dir { get; } = Path.Combine(Path.GetTempPath(), "dralavia-mobile-" + Guid.NewGuid().ToString("N"));
        public IContainer Container { get; }
        public App App { get; }

        public MobileHost(string serverUrl = null)
        {
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("DRALAVIA_DEVICE_DIR", Dir);
            Looper.PrepareMainLooper();
            Xamarin.Forms.Forms.Init(new Android.App.Application(), null);

            var device = new Device { Folder = Dir };
            var b = new ContainerBuilder();
            b.RegisterModule(new JsonConfigurationModule());
            b.RegisterModule(new DbContextModule());
            b.RegisterModule(new ExterneRepositoriesModule());
            b.RegisterModule(new ExterneDataServicesModule());
            b.RegisterModule(new ExterneDataSynchronizationModule());
            b.RegisterModule(new DeviceStorageModule(device));
            b.RegisterInstance(device).As<IFileService>().As<IFileSystem>().As<IInfoApp>().As<IBackgroundDownloadService>();
            App.RegisterCommonServices(b);
            Container = b.Build();
            App = new App(Container);
            if (serverUrl != null)
                ApiRequestBuilder.OverrideUrl(serverUrl);
        }

        public T Get<T>() => Container.Resolve<T>();

        /// <summary>Signs in through the server's LoginNew: the user and his rights go to Settings.</summary>
        public void LogIn(string user) => Wait(Get<belvaRix.Contracts.Api.IWebServiceAuthentification>().AuthLoginNew(user, user));

        /// <summary>Pumps the main thread until the task ends.</summary>
        public static T Wait<T>(Task<T> task)
        {
            Wait((Task)task);
            return task.Result;
        }

        public static void Wait(Task task)
        {
            Assert.True(Looper.MainLooper.RunUntil(() => task.IsCompleted, TimeSpan.FromSeconds(30)), "timed out");
            task.GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            Container.Dispose();
            // The thread goes back to the test runner without the main looper's context.
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            Environment.SetEnvironmentVariable("DRALAVIA_DEVICE_DIR", _oldDeviceDir);
            try { Directory.Delete(Dir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }
}
