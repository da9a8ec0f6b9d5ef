/*
 * Sets up the Xamarin.Forms application. The constructor reads an embedded XML configuration that
 * may replace the web service base URL, builds the XAML resources and keeps the Autofac scope that
 * navigation later uses. RegisterCommonServices adds shared services to a container builder. On
 * start, the app shows the login or loading page unless an app link with a query string has
 * already set the flag, in which case the link handler pushes a details page instead.
 */
using dralaVia.Mobile.Core.Modules;
using dralaVia.Mobile.Core.WebServices;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.Services;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Autofac;
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using dralaVia.Mobile.Core;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Views;
using System.Web;

namespace dralaVia.Mobile
{
    public partial class App : Application
    {
        public const int MinWebserviceDelay = 500;	// Tempo minimum pour un appel webservice (en ms)
        /// <summary>
        /// Set when an app link carrying a query arrives, so that OnStart skips its default
        /// navigation; OnStart clears it again.
        /// </summary>
        private bool openFromAppLink;

        public ILifetimeScope ApplicationScope { get; }

        public App(ILifetimeScope container)
        {
            LoadConfiguration();
            InitializeComponent();
            if (Device.RuntimePlatform == Device.iOS)
            {
                Resources.Add(new IosSpecificResources());
            }
            ApplicationScope = container;

            FormsSettings.Initialize();
            openFromAppLink = false;
        }

        /// <summary>
        /// Load configuration from xml file
        /// </summary>
        private void LoadConfiguration()
        {
            var assembly = typeof(AppConfigModel).GetTypeInfo().Assembly;
            using (Stream stream = assembly.GetManifestResourceStream("dralaVia.Mobile.AppConfig.xml"))
            {
                XmlSerializer ser = new XmlSerializer(typeof(AppConfigModel));
                AppConfigModel appConfig = (AppConfigModel)ser.Deserialize(stream);

                // An empty or missing Url leaves the request builder's existing base URL
                // unchanged.
                if(!string.IsNullOrEmpty(appConfig.Url))
                {
                    ApiRequestBuilder.OverrideUrl(appConfig.Url);
                }
            }
        }

        public static void RegisterCommonServices(ContainerBuilder container)
        {
            container.Register(_ => new ConnectivityService()).AsSelf().AsImplementedInterfaces().InstancePerLifetimeScope().SingleInstance();
            // Takes the lifetime scope so it can resolve services later, and is registered as a
            // single shared instance.
            container.Register(a => new ApiUserProvider(a.Resolve<ILifetimeScope>())).AsSelf().AsImplementedInterfaces().SingleInstance();
            container.RegisterModule(new WebServiceClientModule());
            container.Register(a => new DeviceMediaService(a.Resolve<IFileService>())).AsSelf().AsImplementedInterfaces().InstancePerLifetimeScope();
        }

        protected override async void OnStart()
        {
            // Starts App Center analytics and crash reporting before any navigation happens.
            AppCenter.Start("android={android-app-secret};ios={ios-app-secret}",  typeof(Analytics), typeof(Crashes));
            
            if (openFromAppLink)
            {
                openFromAppLink = false;
            }
            else
            {
                // Normal launch path, which picks the login or loading page using the application
                // scope.
                await NavigationService.ToLoginOrLoadingPage(ApplicationScope);
            }

            openFromAppLink = false;
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

        protected override async void OnAppLinkRequestReceived(Uri uri)
        {
            // A link without a query string neither sets the flag nor navigates.
            if (!string.IsNullOrEmpty(uri.Query))
            {
                openFromAppLink = true;
                // Reads numeroAffaire from the query, so "?numeroAffaire=42" yields "42", and the
                // value is null if the key is absent.
                var numAffaire = HttpUtility.ParseQueryString(uri.Query).Get("numeroAffaire");
                await MainPage.Navigation.PushAsync(NavigationService.AffaireDetails(numAffaire));
            }  

            base.OnAppLinkRequestReceived(uri);
        }
    }
}
