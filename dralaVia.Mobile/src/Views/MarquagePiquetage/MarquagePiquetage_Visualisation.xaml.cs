/*
 * Shows the details of one record on a page built in code. The constructor reads three shared
 * styles from the application resources and takes its view model from the BindingContext. It
 * subscribes to the view model's property changes and builds the three panels from whatever data
 * the view model already holds. When OnAppearing loads the record by id, each change to Travaux,
 * Inventaire or Marquage rebuilds only its own panel.
 */
using System;
using System.ComponentModel;
using System.Linq;
using dralaVia.Mobile.ViewModels.MarquagePiquetage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.MarquagePiquetage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarquagePiquetageVisualisation : ContentPage
    {
        /// <summary>
        /// Passed to Initialize every time the page appears, so the record is reloaded on each
        /// return to the page.
        /// </summary>
        private readonly int _marquagePiquetageId;
        private readonly MarquagePiquetageDetailsViewModel _marquagePiquetageViewModel;
        private readonly Style _infoStyle;
        private readonly Style _libelleStyle;
        private readonly Style _sectionStyle;
        public MarquagePiquetageVisualisation(int clickedMpId)
        {
            _marquagePiquetageId = clickedMpId;
            InitializeComponent();

            // Each lookup fails at construction if the key is missing or the resource is not a
            // Style.
            var resources = Application.Current.Resources;
            _infoStyle = (Style)resources["Info"];
            _libelleStyle = (Style)resources["Libelle"];
            _sectionStyle = (Style)resources["Section"];

            // Read after InitializeComponent, where the XAML is expected to set the
            // BindingContext; any other type makes this cast throw.
            _marquagePiquetageViewModel = (MarquagePiquetageDetailsViewModel)BindingContext;
            // Subscribing before the first fill means any later load reaches the panels through
            // the handler.
            _marquagePiquetageViewModel.PropertyChanged += MarquagePiquetageViewModelOnPropertyChanged;

            FillTravauxPanel();
            FillInventairePanel();
            FillAttestationPanel();
        }

        /// <summary>
        /// Property names are matched through nameof, so changes to any other property are ignored.
        /// </summary>
        private void MarquagePiquetageViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_marquagePiquetageViewModel.Travaux))
            {
                FillTravauxPanel();
            }
            else if (e.PropertyName == nameof(_marquagePiquetageViewModel.Inventaire))
            {
                FillInventairePanel();
            }
            else if (e.PropertyName == nameof(_marquagePiquetageViewModel.Marquage))
            {
                FillAttestationPanel();
            }
        }

        private void FillTravauxPanel()
        {
            // Clearing first makes a rebuild replace the panel's contents rather than append to
            // them; null or empty data leaves the panel empty.
            TravauxPanel.Children.Clear();
            if (_marquagePiquetageViewModel.Travaux is not {} travaux) return;
            if (!travaux.Any()) return;
            var firstSection = true;
            foreach (var section in _marquagePiquetageViewModel.Travaux)
            {
                var sectionTitleLabel = new Label()
                {
                    Text = section.Title,
                    Style = _infoStyle
                };
                // With sections A and B, A's title sits flush and B's title gets a top margin of
                // 9, which separates consecutive sections.
                if (!firstSection)
                {
                    sectionTitleLabel.Margin = new Thickness(0, 9, 0, 0);
                }

                firstSection = false;
                
                TravauxPanel.Children.Add(sectionTitleLabel);

                foreach (var item in section.Data)
                {
                    var travauxLabel = new Label
                    {
                        Text = item,
                        FontAttributes = FontAttributes.Italic,
                        Style = _libelleStyle
                    };
                    TravauxPanel.Children.Add(travauxLabel);
                }
            }
        }

        private void FillInventairePanel()
        {
            InventairePanel.Children.Clear();
            if (_marquagePiquetageViewModel.Inventaire is not {} inventaires) return;
            if (!inventaires.Any()) return;
            foreach (var inventaire in _marquagePiquetageViewModel.Inventaire)
            {
                // Each entry gets its own zero-spacing stack, so its title and items sit tight,
                // while the panel's own spacing separates entries.
                var gridInventaire = new StackLayout(){Spacing = 0};

                var categoryReseauLabel = new Label()
                {
                    Text = inventaire.Title,
                    Style = _infoStyle
                };
                gridInventaire.Children.Add(categoryReseauLabel);

                foreach (var item in inventaire.Data)
                {
                    var inventaireLabel = new Label()
                    {
                        Text = item,
                        FontAttributes = FontAttributes.Italic,
                        Style = _libelleStyle
                    };
                    gridInventaire.Children.Add(inventaireLabel);
                }
                InventairePanel.Children.Add(gridInventaire);
            }
        }
        
        private void FillAttestationPanel()
        {
            AttestationPanel.Children.Clear();
            // The null-conditional makes a null Marquage and a null Exploitants both return early.
            if (_marquagePiquetageViewModel.Marquage?.Exploitants is not {} exploitants) return;
            if (!exploitants.Any()) return;
            
            foreach (var exploitant in _marquagePiquetageViewModel.Marquage.Exploitants)
            {
                // Each exploitant is shown as an AttestationSummaryView wrapped in a Frame that
                // has the section style.
                var exploitantSection = new Frame
                {
                    Style = _sectionStyle,
                    Content = new AttestationSummaryView(exploitant)
                };
                AttestationPanel.Children.Add(exploitantSection);
            }
        }

        protected override async void OnAppearing()
        {
            // base.OnAppearing runs only after loading completes; the panels refresh through the
            // property-change handler.
            await _marquagePiquetageViewModel.Initialize(_marquagePiquetageId);
            base.OnAppearing();
        }
    }
}
