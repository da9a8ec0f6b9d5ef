/*
 * Shows the intervenants of one affaire in a grouped list, with a search bar and radio tags that
 * filter it, and offers to phone the intervenant the user taps. The constructor creates the view
 * model and makes it the binding context. Data for the affaire id is loaded each time the page
 * appears. Text changes and radio changes both rerun the view model's Filter. A tap lock stops a
 * new selection from running while the alerts for an earlier one are still open. On iOS, each
 * header cell's height is set from its measured text.
 */
using System;
using Autofac;
using dralaVia.Mobile.Extensions;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.ViewModels.Affaires;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Affaires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AffaireIntervenantsView : ContentPage, IFlowControl
    {
        private readonly AffaireIntervenantsViewModel _affaireIntervenantsViewModel;
        /// <summary>
        /// Read once from the running App when the class is first used, so Application.Current must
        /// already be an App by then.
        /// </summary>
        private static readonly ILifetimeScope Scope = ((App)Application.Current).ApplicationScope;
        private readonly int _affaireId;
        private readonly IDeviceFeature _deviceFeature;
        private bool _tapLock;
        public AffaireIntervenantsView(int affaireId, bool showClientRadio = false)
        {
            _affaireId = affaireId;

            _affaireIntervenantsViewModel = new AffaireIntervenantsViewModel();
            BindingContext = _affaireIntervenantsViewModel;

            // BindingContext is assigned before InitializeComponent, so the XAML bindings already
            // see the view model when they are built.
            InitializeComponent();

            // When showClientRadio is false, the radio layout defined in XAML is left as it is.
            HandleRadioTags(showClientRadio);

            _deviceFeature = Scope.Resolve<IDeviceFeature>();
        }

        private void HandleRadioTags(bool showClientRadio)
        {
            if (!showClientRadio)
                return;

            // Replaces the grid's columns with three equal star columns so that the client tag can
            // sit in the third one (index 2).
            RadioTagGrid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition {Width = GridLength.Star},
                new ColumnDefinition {Width = GridLength.Star},
                new ColumnDefinition {Width = GridLength.Star},
            };

            ClientRadioTag.IsVisible = true;
            Grid.SetColumn(ClientRadioTag, 2);
        }

        protected override async void OnAppearing()
        {
            // base.OnAppearing runs only after Initialize finishes. Because the method is async
            // void, an exception here cannot be caught by the caller.
            await _affaireIntervenantsViewModel.Initialize(_affaireId);

            base.OnAppearing();
        }

        // Will be called everytime the user types in the search bar, filtering the list of cards and making a better UX
        private void UpdateList_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            _affaireIntervenantsViewModel.Filter();
        }

        // Will be called when a radio button is selected
        private void UpdateFilter_OnSelectionChanged(object sender, string text, object key, bool isselected)
        {
            _affaireIntervenantsViewModel.Filter();
        }

        public bool TapLock
        {
            get
            {
                return _tapLock;
            }

            // Raises a change notification only when the value actually changes, so repeated sets
            // to the same value stay silent.
            protected set
            {
                if (_tapLock == value)
                {
                    return;
                }

                _tapLock = value;
                OnPropertyChanged("TapLock");
            }
        }

        // Will be called when the av user selects an intervenant
        private async void IntervenantListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var listView = (ListView)sender;
            // While an earlier selection still holds the lock, further selection events return at
            // once.
            if (TapLock)
            {
                return;
            }
            try
            {
                TapLock = true;
                var selectedIntervenant = listView.SelectedItem;
                if (selectedIntervenant != null)
                {
                    var intervenant = (IntervenantViewModel)selectedIntervenant;
                    var phoneNumber = intervenant.PhoneNumber;
                    if (string.IsNullOrEmpty(phoneNumber))
                    {
                        await DisplayAlert("Pas de numéro de téléphone", string.Empty, "Ok");
                    }
                    else
                    {
                        // DisplayAlert returns true for "Oui" and false for "Annuler".
                        var call = await DisplayAlert($"Appeler {intervenant.Title} au {intervenant.PhoneNumber} ?", string.Empty, "Oui", "Annuler");
                        if (call)
                        {
                            // The pattern skips the call when Application.Current is not an App.
                            // ToPhone converts the stored number before dialing.
                            if ((Application.Current as App)?.ApplicationScope.Resolve<IDeviceFeature>() is { } phoneDialer)
                            {
                                phoneDialer.PhoneCall(phoneNumber.ToPhone());
                            }
                        }
                    }
                }
            }
            finally
            {
                // It is necessary to deselect the item, otherwise the SelectedItem will remain on the same item when the list pops again.
                listView.SelectedItem = null;
                // The lock is released only after SelectedItem is cleared. The selection event
                // raised by clearing it therefore meets the lock and returns.
                TapLock = false;
            }
        }

        private void BindableObject_OnBindingContextChanged(object sender, EventArgs e)
        {
            // Header heights are computed only on iOS. Other platforms keep their default cell
            // height.
            if (Device.RuntimePlatform != Device.iOS)
            {
                return;
            }
            var cell = (ViewCell)sender;
            var item = (GroupedIntervenant)cell.BindingContext;
            var label = cell.View.FindByName<Label>("CellLabel");
            // Height is the measured height of the group name at the page width and label font
            // size, plus 10. A measured 34 gives a height of 44. A null item measures an empty
            // string.
            cell.Height = _deviceFeature.MeasureTextSize(item?.GroupName ?? string.Empty, Width, label.FontSize, null) + 10;
        }
    }
}
