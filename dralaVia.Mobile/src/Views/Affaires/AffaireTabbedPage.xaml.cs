/*
 * Shows an affaire's details as a carousel of tab views: an overview, an optional contact list and
 * a stopping-point list, with a row of tab buttons kept in step. A page opened with an id and kind
 * builds its views at once. One opened with an affaire number stays busy until the first
 * OnAppearing fetches the affaire through IAffaireService, derives its id and kind, and only then
 * builds the views. BuildViews picks the overview view model and view from the kind that
 * OverviewType returns, and InitializeViewModels loads each view model at most once. Swiping the
 * carousel and tapping a tab button both end in SelectTab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using CarouselView.FormsPlugin.Abstractions;
using belvaRix.Contracts.Repository;
using belvaRix.Models;
using dralaVia.Mobile.Extensions;
using dralaVia.Mobile.ViewModels.Affaires;
using dralaVia.Mobile.ViewModels.PointArret;
using dralaVia.Mobile.ViewModels.ToDo;
using dralaVia.Mobile.Views.CustomElements;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.PointArret;
using dralaVia.Mobile.Views.ToDo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Affaires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AffaireTabbedPage
    {
        /// <summary>
        /// Set before the first await in InitializeViewModels, so any later appearance returns at
        /// once, even one that happens while loading is still running.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Each list view model is loaded at most once per page; like _isInitialized, these flags
        /// are set before the await.
        /// </summary>
        private bool _isContactLoaded;
        private bool _isPaLoaded;

        private int _affaireId;
        private TypeDossierEnum _type;

        /// <summary>
        /// Only the number constructor sets it; the id constructor leaves it null, which sends
        /// InitializeViewModels down the id branch.
        /// </summary>
        protected readonly string _affaireNumber;

        protected AffaireDetailsViewModel AffaireDetailsViewModel;
        protected PointArretListViewModel PointArretListViewModel;
        protected ToDoListViewModel ContactListViewModel;

        protected List<ContentView> SubPages;

        public AffaireTabbedPage(string affaireNumber)
        {
            // No views or ItemsSource exist yet; the page stays busy until InitializeViewModels
            // has fetched the affaire and built them.
            IsBusy = true;
            _affaireNumber = affaireNumber;
            InitializeComponent();
            Carousel.PositionSelected += CarouselOnPositionSelected;
        }

        public AffaireTabbedPage(int affaireId, TypeDossierEnum type)
        {
            _affaireId = affaireId;
            // Mapped here so that BuildViews only ever sees BranchementEtude or BrancheTravaux.
            _type = OverviewType(type);
            InitializeComponent();
            // The kind is already known, so the views are built now and only their data loads
            // later in OnAppearing.
            BuildViews();
            Carousel.ItemsSource = SubPages;
            Carousel.PositionSelected += CarouselOnPositionSelected;
        }

        /// <summary>
        /// Callers give the affaire's kind (Reseau, Branchement, ConsultationBranchement, or the
        /// affaire's own TypeDossier): the connection kinds get the connection overview
        /// (BrancheTravaux), every other kind the network one (BranchementEtude).
        /// </summary>
        private static TypeDossierEnum OverviewType(TypeDossierEnum type)
        {
            return type == TypeDossierEnum.Branchement || type == TypeDossierEnum.ConsultationBranchement
                   || type == TypeDossierEnum.RaccordementClient || type == TypeDossierEnum.RaccordementOperateur
                   || type == TypeDossierEnum.BrancheTravaux
                ? TypeDossierEnum.BrancheTravaux
                : TypeDossierEnum.BranchementEtude;
        }

        private void BuildViews()
        {
            // There is no default case because OverviewType only returns these two values, and the
            // second switch below throws for any other value.
            switch (_type)
            {
                case TypeDossierEnum.BranchementEtude:
                    AffaireDetailsViewModel = new AffaireDetailsReseauViewModel();
                    break;

                case TypeDossierEnum.BrancheTravaux:
                    AffaireDetailsViewModel = new AffaireDetailsBranchementViewModel();
                    break;
            }

            // The page and the overview view share this one view model as their binding context.
            BindingContext = AffaireDetailsViewModel;

            ContentView affaireDetailsView;
            switch (_type)
            {
                case TypeDossierEnum.BranchementEtude:
                    affaireDetailsView = new AffaireReseauDetailsView();
                    break;

                case TypeDossierEnum.BrancheTravaux:
                    affaireDetailsView = new AffaireBranchementDetailsView();
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(_type), _type, null);
            }

            affaireDetailsView.BindingContext = BindingContext;
            AddView(affaireDetailsView, BtApercu);

            // Column 0 holds BtApercu, and index is the next free column. With contacts shown,
            // BtContact takes column 1 and BtPointArret takes column 2. Without contacts,
            // BtPointArret takes column 1.
            var index = 1;

            if (AffaireDetailsViewModel.CanDisplayContactView)
            {
                ContactListViewModel = new ToDoListViewModel(_affaireId, ToDoType.Contact);
                ToDoListContentView view = new ToDoListContentView
                {
                    BindingContext = ContactListViewModel
                };
                AddView(view, BtContact);

                // Each extra tab adds one star-width column, so all tab buttons share the row's
                // width equally.
                TabButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                Grid.SetColumn(BtContact, index++);
            }

            PointArretListViewModel = new PointArretListViewModel(_affaireId, _type);
            PointArretListContentView paView = new PointArretListContentView
            {
                BindingContext = PointArretListViewModel
            };
            AddView(paView, BtPointArret);

            TabButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            Grid.SetColumn(BtPointArret, index);

            // This is read after the AddView calls above, and both paths use it as the carousel's
            // ItemsSource.
            SubPages = TabItems.Select(x => x.View).ToList();
        }

        protected override async void OnAppearing()
        {
            // Data loads before the subscription below, so an "AddNew" message is not handled
            // until loading has finished.
            await InitializeViewModels();

            // This runs again on every appearance. When a contact is added, the contact list
            // reloads, and then the handler unsubscribes itself.
            MessagingCenterMessages.SubscribeOneTime<string, ToDoType>(this, "AddNew", async (sender, arg) =>
            {
                if (arg == ToDoType.Contact && ContactListViewModel != null)
                {
                    await ContactListViewModel.Initialize();
                }

                MessagingCenter.Unsubscribe<string, ToDoType>(this, "AddNew");
            });

            base.OnAppearing();
        }

        private async Task InitializeViewModels()
        {
            if (_isInitialized)
            {
                return;
            }
            _isInitialized = true;

            if (!string.IsNullOrWhiteSpace(_affaireNumber))
            {
                // The service is resolved from the application's Autofac scope each time this
                // branch runs.
                var affaire = await ((App) Application.Current).ApplicationScope.Resolve<IAffaireService>().OneAsync(_affaireNumber);

                // An unknown number gives id 0 and the network overview, so BuildViews still
                // receives a kind it handles.
                _affaireId = affaire?.Id ?? 0;
                _type = affaire == null ? TypeDossierEnum.BranchementEtude : OverviewType((TypeDossierEnum) affaire.TypeDossier);

                BuildViews();

                await AffaireDetailsViewModel.Initialize(affaire);

                // An unavailable affaire shows only a network overview with its refresh button
                // hidden. The early return also skips loading the contact and stopping-point
                // lists.
                if (AffaireDetailsViewModel.AffaireUnavailable)
                {
                    AffaireDetailsViewModel.AffaireUnavailableMessage = "Vous n'avez pas accès à cette affaire.";

                    // Afficher seulement l'aperçu
                    AffaireReseauDetailsView view = new AffaireReseauDetailsView { BindingContext = AffaireDetailsViewModel };
                    view.MaskRefreshButton();

                    Carousel.ItemsSource = new List<ContentView> { view };

                    IsBusy = false;

                    return;
                }

                Carousel.ItemsSource = SubPages;

                IsBusy = false;
            }
            else
            {
                // In the id path the views were built in the constructor, so only the overview
                // data loads here; IsBusy was never set in this path and is left unchanged.
                await AffaireDetailsViewModel.Initialize(_affaireId);
            }

            if (!_isContactLoaded && ContactListViewModel != null)
            {
                _isContactLoaded = true;
                await ContactListViewModel.Initialize();
            }

            if (!_isPaLoaded && PointArretListViewModel != null)
            {
                _isPaLoaded = true;
                await PointArretListViewModel.Initialize();
            }
        }

        protected void CarouselOnPositionSelected(object sender, PositionSelectedEventArgs e)
        {
            // Keeps the tab buttons in step when the user swipes; e.NewValue is the carousel's new
            // index.
            SelectTab(e.NewValue);
        }

        protected void Button_OnClicked(object sender, EventArgs e)
        {
            //did we send a "parameter" - this logic is only for tabs
            var button = sender as Button;
            if (button?.CommandParameter == null)
                return;

            SetPage(sender, button);
        }

        protected void SetPage(object sender, Button button)
        {
            // First throws InvalidOperationException if the button is not in TabItems.
            var tabItem = TabItems.First(x => x.Button == button);
            
            Carousel.Position = tabItem.Position;
            SelectTab(tabItem.Position);
        }
    }
}
