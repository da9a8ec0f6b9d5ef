/*
 * Builds, on first use, the Autofac container for the Android application and exposes it through
 * Scope. BuildServicesContainer creates the builder from this instance and lets subclasses add
 * registrations through RegisterLocalDependencies. It then registers file, configuration, logging,
 * data, download and device services, builds the container once and caches it. The downloads
 * folder path is stored in a shared field before any module or factory reads it. Subclasses
 * receive the finished container through OnContainerBuilded.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using dralaVia.Mobile.Core.Logging;
using dralaVia.Mobile.Core.Modules;
using dralaVia.Mobile.Core.Modules.Base;
using dralaVia.Mobile.Core.Modules.Externes;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Droid.DependencyServices;
using dralaVia.Mobile.Droid.Logging;
using dralaVia.Mobile.Droid.Modules;
using dralaVia.Mobile.Droid.Services;
using dralaVia.Mobile.Droid.Services.Storage;
using Autofac;
using ApplicationContext = Android.Content.Context;
using belvaRix.Contracts.Api;

namespace dralaVia.Mobile.Droid.App
{
	public abstract class AndroidAutofacApplication : Android.App.Application, IScopedComponent
    {
	    IContainer _applicationContainer;
	    string _docFolder;

	    /// <summary>
	    /// Each read calls BuildServicesContainer, but only the first read builds anything; later
	    /// reads return the cached container.
	    /// </summary>
	    public ILifetimeScope Scope => BuildServicesContainer();

	    protected AndroidAutofacApplication () { }

	    protected AndroidAutofacApplication (IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
		    : base (handle, transfer) { }

	    /// <summary>
	    /// This runs before the fixed registrations in BuildServicesContainer. Autofac makes the
	    /// last registration of a service its default, so registrations added later in
	    /// BuildServicesContainer can replace ones made here.
	    /// </summary>
	    public virtual void RegisterLocalDependencies(ContainerBuilder b)
	    {
			b.RegisterModule(new AndroidServicesModule(this));
	    }

	    IContainer BuildServicesContainer ()
	    {
			// This early return makes all the registrations below run only once per application
			// instance.
			if (_applicationContainer != null)
				return _applicationContainer;
			
			var b = AndroidAutofacBuildUtils.BuilderForAndroidInstance<AndroidAutofacApplication>(this);
			RegisterLocalDependencies(b);

		    //DI de la gestion des fichiers en local
		    b.Register(DependencyService =>
			    {
				    var fileService = new FileService();
				    return fileService;
			    })
			    .AsSelf()
			    .AsImplementedInterfaces()
			    .InstancePerLifetimeScope();

		    // Store local file
			_docFolder = global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryDownloads).Path;
		    // The factory reads _docFolder when the service is resolved, not when it is
		    // registered. With no lifetime given, Autofac creates a new instance on every resolve.
		    b.Register(_ => new FileSystemFile(_docFolder))
			    .AsSelf()
			    .AsImplementedInterfaces();

		    b.Register(_ => new FileSystemFolder(_docFolder))
			    .AsSelf()
			    .AsImplementedInterfaces();

		    b.Register(_ => new DesktopFileSystem())
			    .AsSelf()
			    .AsImplementedInterfaces();

			//DI pour la gestion de la configuration
		    b.Register(_ => new AppConfig())
			    .AsSelf()
			    .AsImplementedInterfaces();

			// This call must come after _docFolder is set, because DeviceStorageModule is given a
			// FileSystemFolder built from that field right away.
			RegisterModules(b);
			// app -level
			global::dralaVia.Mobile.App.RegisterCommonServices(b);
			
			_applicationContainer = b.Build();

			// The hook runs before the container is returned, so the first Scope read already sees
			// what the override did.
			OnContainerBuilded(_applicationContainer);
			return _applicationContainer;
		}

	    void RegisterModules(ContainerBuilder b)
	    {
		    b.RegisterModule(new JsonConfigurationModule());

		    b.RegisterModule(new LoggingModule());

	        // Register the AdbLogger component so it's available to
	        // the rest of the app.
		    b.Register(_ => new AdbLogger())
			    .AsSelf().AsImplementedInterfaces();

		    b.RegisterModule(new AndroidServicesModule(this));

			b.RegisterModule(new DbContextModule());

		    
			b.RegisterModule(new ExterneRepositoriesModule());
			b.RegisterModule(new ExterneDataServicesModule());

		    b.Register(_ => new Services.AndroidDeviceFeature())
			    .AsSelf()
			    .AsImplementedInterfaces()
			    .InstancePerLifetimeScope();

			// The instance is created on first request from these four resolved dependencies, then
			// shared by all later resolves.
			b.Register(context =>
					 {
						 var service = new AndroidDownloadService(context.Resolve<Context>(),
						                                          context.Resolve<IWebServiceDownload>(),
						                                          context.Resolve<IApiUserProvider>(),
						                                          context.Resolve<PendingDownloadService>()
							 );

                         // ResolveOptional returns null when CategoryLoggerWrapper is not
                         // registered, which leaves Logger null. The named parameter type supplies
                         // the category string.
                         service.Logger 
						    = context
						 .ResolveOptional<CategoryLoggerWrapper>(
						  new NamedParameter("type", "AndroidDownloadService"));

						 return service;
					 })
					 .AsSelf()
					 .AsImplementedInterfaces()
					 .SingleInstance();


			b.RegisterModule(new ExterneDataSynchronizationModule());
			b.RegisterModule(new PluginsModule());
			b.RegisterModule(new DeviceStorageModule(new FileSystemFolder(_docFolder)));
			b.RegisterModule(new UITestsModule());

			// in PCL
			global::dralaVia.Mobile.App.RegisterCommonServices(b);
	    }
        
	    // de touoours partir de l'Application pour que les méthodes Register
	    // dans les activités soient biens appelées
		protected virtual void OnContainerBuilded(IContainer container)
	    {
			
	    }
    }
}
