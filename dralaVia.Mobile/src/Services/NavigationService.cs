using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Models;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Synchronization;
using dralaVia.Mobile.Views;
using dralaVia.Mobile.Views.Affaires;
using dralaVia.Mobile.Views.Home;
using dralaVia.Mobile.Views.InfoUtilisateur;
using dralaVia.Mobile.Views.Login;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace dralaVia.Mobile.Services
{
    /// <summary>
    /// Moves between the application's main pages: login, loading, announcements, home, and builds
    /// the affaire page that the lists, the map and app links open.
    /// </summary>
    public static class NavigationService
    {
        /// <summary>
        /// ClassId of the page App.xaml starts with.
        /// </summary>
        private const string StartPageId = "StartPage";

        private static ILifetimeScope Scope => ((App)Application.Current).ApplicationScope;

        /// <summary>
        /// At start: the loading page when the stored token still signs the user in, else the
        /// login page.
        /// </summary>
        public static async Task ToLoginOrLoadingPage(ILifetimeScope scope)
        {
            var apiUserProvider = scope.Resolve<IApiUserProvider>();
            await apiUserProvider.SetFromSettings();

            if (apiUserProvider.IsLoggedIn)
            {
                ToLoadingPage();
            }
            else
            {
                SetMainPage(new LoginView());
            }
        }

        /// <summary>
        /// After sign-in. A user without the application's right is signed out and sent back to
        /// the login page, which tells so.
        /// </summary>
        public static void ToLoadingPage()
        {
            var apiUserProvider = Scope.Resolve<IApiUserProvider>();
            if (!(apiUserProvider is ApiUserProvider provider) || !provider.CanUseApplication)
            {
                apiUserProvider.ClearUserInfo();
                SetMainPage(new LoginView(unauthorized: true));
                return;
            }

            Application.Current.MainPage = new ApplicationLoadingView();
        }

        /// <summary>
        /// Run by the loading page: synchronises the user's affaires into the local store, then
        /// shows the server's announcements for the user, if any, before the home page.
        /// </summary>
        public static async Task InitializeHomePage()
        {
            var scope = Scope;

            using (var syncScope = scope.BeginLifetimeScope())
            {
                try
                {
                    await syncScope.Resolve<IDataSyncManagerBase>().DefaultSynchronization();
                    await syncScope.Resolve<FileSyncManager>().ScheduleAllMissingAffaireDocumentDownloads();
                }
                catch (Exception e)
                {
                    // Offline or a server error: the home page still opens on what is stored.
                    Crashes.TrackError(e);
                }
            }

            IReadOnlyList<IInfoUtilisateur> infos = null;
            try
            {
                infos = (await scope.Resolve<IWebServiceInfo>().InfoMe())?.ToList();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }

            if (infos != null && infos.Count > 0)
            {
                SetMainPage(new InfoUtilisateurView(infos));
            }
            else
            {
                ToHomePage();
            }
        }

        public static void ToHomePage()
        {
            SetMainPage(new HomeView());
        }

        /// <summary>
        /// The affaire page for an app link (by its number). When the link opens the app, the
        /// start page is still there: the home page (or the login page, no user being signed in)
        /// takes its place beneath the affaire.
        /// </summary>
        public static Page AffaireDetails(string numAffaire)
        {
            if (Application.Current.MainPage is NavigationPage navigationPage && navigationPage.RootPage?.ClassId == StartPageId)
            {
                var apiUserProvider = Scope.Resolve<IApiUserProvider>();
                apiUserProvider.SetFromSettings().Wait();
                var signedIn = apiUserProvider.IsLoggedIn && apiUserProvider is ApiUserProvider provider && provider.CanUseApplication;
                var startPage = navigationPage.RootPage;
                navigationPage.Navigation.InsertPageBefore(signedIn ? (Page)new HomeView() : new LoginView(), startPage);
                navigationPage.Navigation.RemovePage(startPage);
            }

            return new AffaireTabbedPage(numAffaire);
        }

        public static Page AffaireDetails(int affaireId, TypeDossierEnum typeDossier)
        {
            return new AffaireTabbedPage(affaireId, typeDossier);
        }

        /// <summary>
        /// Forgets the user (token, details, rights) and returns to the login page.
        /// </summary>
        public static Task Logout(ILifetimeScope scope)
        {
            scope.Resolve<IApiUserProvider>().ClearUserInfo();
            Settings.Current.UserType = null;
            SetMainPage(new LoginView());
            return Task.CompletedTask;
        }

        private static void SetMainPage(Page page)
        {
            Application.Current.MainPage = new NavigationPage(page);
        }
    }
}
