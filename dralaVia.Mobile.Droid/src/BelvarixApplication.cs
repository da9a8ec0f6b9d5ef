/*
 * Sets up the Android application object: it builds the app's Autofac registrations and reacts to
 * system memory-pressure callbacks. On creation it runs the base startup and then gives itself to
 * CrossCurrentActivity so the foreground activity can be tracked. RegisterLocalDependencies adds
 * platform services on top of the base registrations: file storage rooted at the public Downloads
 * directory, configuration, logging, data and sync modules, device features, and one shared
 * download service. As a user-changed listener it keeps the new user's mail address in a private
 * property.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Logging;
using dralaVia.Mobile.Core.Modules;
using dralaVia.Mobile.Core.Modules.Base;
using dralaVia.Mobile.Core.Modules.Externes;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Droid.App;
using dralaVia.Mobile.Droid.Logging;
using dralaVia.Mobile.Droid.Services;
using dralaVia.Mobile.Droid.Services.Storage;
using Plugin.CurrentActivity;
using IFolder = dralaVia.Mobile.Core.Interfaces.IFolder;
using Environment = System.Environment;

namespace dralaVia.Mobile.Droid
{
    [Application(Name = "com.solrenor.belvarix.droid.BelvaRixApplication", Icon = "@mipmap/ic_launcher", Label = "@string/ApplicationName", Debuggable = false, Theme = "@style/BlankTheme", SupportsRtl = false)]
    public class BelvarixApplication : AndroidAutofacApplication, IApiUserChangedListener
    {
        public BelvarixApplication()
        {
        }

        /// <summary>
        /// JNI constructor the Android runtime calls when it wraps an existing Java instance of
        /// this class in a managed object.
        /// </summary>
        public BelvarixApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        private string CrashalyticsCurrentEmail { get; set; }

        void IApiUserChangedListener.OnUserChanged(IApplicationUser newUser)
        {
            // A null user clears the stored address to null through the null-conditional access
            // instead of throwing.
            CrashalyticsCurrentEmail = newUser?.Mail;
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Init Current Activity
            CrossCurrentActivity.Current.Init(this);
        }

        public override void RegisterLocalDependencies(ContainerBuilder b)
        {
            // Base registrations go first, so in Autofac any service registered again below
            // becomes the default that gets resolved.
            base.RegisterLocalDependencies(b);

            // The path is read once here, and every file, folder and storage registration below
            // shares this same root.
            string fileStorePath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).Path;

            b.Register(_ => new ServiceManager()).AsSelf().AsImplementedInterfaces();
         
            // With no lifetime given, Autofac builds a new instance on each resolve, unlike the
            // single shared DesktopFileSystem below.
            b.Register(_ => new FileSystemFile(fileStorePath)).AsSelf().AsImplementedInterfaces();
            b.Register(_ => new FileSystemFolder(fileStorePath)).AsSelf().AsImplementedInterfaces();
            b.Register(_ => new DesktopFileSystem()).AsSelf().AsImplementedInterfaces().SingleInstance();

            // Config
            b.RegisterModule(new JsonConfigurationModule());

            // Logging
            b.RegisterModule(new LoggingModule());
            b.Register(_ => new AdbLogger()).AsSelf().AsImplementedInterfaces();

            b.Register(_ => new AppConfig()).AsSelf().AsImplementedInterfaces();

            b.RegisterModule(new DbContextModule());
            b.RegisterModule(new ExterneDataServicesModule());
            b.RegisterModule(new ExterneDataSynchronizationModule());

            b.RegisterModule(new PluginsModule());

            b.Register(_ => new AndroidDeviceFeature()).AsSelf().AsImplementedInterfaces().InstancePerLifetimeScope();

            // The storage module is handed its own folder built right now, not one resolved from
            // the container.
            b.RegisterModule(new DeviceStorageModule(new FileSystemFolder(fileStorePath)));

            // SingleInstance means this factory runs only once, so every consumer shares one
            // download service and one logger.
            b.Register(t =>
                {
                    var downloadService = new AndroidDownloadService(t.Resolve<Context>(),
                        t.Resolve<IWebServiceDownload>(),
                        t.Resolve<IApiUserProvider>(),
                        t.Resolve<PendingDownloadService>()); 

                    // No logger, no need to create a logger wrapper, that's just useless overhead for an empty SimpleLoggerWrapper instance
                    downloadService.Logger = t.ResolveOptional<CategoryLoggerWrapper>(new NamedParameter("type", "AndroidDownloadService"));

                    return downloadService;
                })
                .AsSelf().AsImplementedInterfaces()
                .SingleInstance();

            b.Register(__ => new ClearCookies())
                .AsImplementedInterfaces()
                .InstancePerLifetimeScope();

            b.Register(__ => new ExternalAppHandler(ApplicationContext))
                .AsImplementedInterfaces()
                .InstancePerLifetimeScope();
        }

        public override void OnTrimMemory(TrimMemory level)
        {
            // The harsher the level, the harder the collection: Critical and Complete force a
            // blocking full collection, the Low and Moderate levels force one that need not block,
            // and other levels use Optimized, which lets the runtime decide whether to collect at
            // all.
            switch (level)
            {
                case TrimMemory.RunningCritical:
                case TrimMemory.Complete:

                    System.GC.Collect(System.GC.MaxGeneration, GCCollectionMode.Forced, true);

                    break;

                case TrimMemory.RunningLow:
                case TrimMemory.RunningModerate:
                case TrimMemory.Moderate:

                    System.GC.Collect(System.GC.MaxGeneration, GCCollectionMode.Forced, false);

                    break;

                default:

                    System.GC.Collect(System.GC.MaxGeneration, GCCollectionMode.Optimized, false);

                    break;
            }

            // The base handler runs only after the managed heap has been collected.
            base.OnTrimMemory(level);
        }
    }
}
