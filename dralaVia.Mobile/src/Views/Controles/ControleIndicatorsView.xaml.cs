/*
 * Shows a control's progress as three tachometer gauges and three text spans of counts, all read
 * from control view models. Update with a view model refreshes everything at once, while Update
 * with a property name refreshes only the part tied to that property. The third gauge is taken out
 * of the grid for controls that are not IsReseau. When it is removed, the grid's column layout is
 * saved in originalColumnDefinitions, and the restore step puts that layout back.
 */
namespace dralaVia.Mobile.Views.Controles {
    using System;
    using System.Collections.Generic;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ControleIndicatorsView : global::Xamarin.Forms.StackLayout {
        
        public ControleIndicatorsView() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Only four property names are handled, and any other name changes nothing. A
        /// ControleViewModel change can only remove the third gauge and never brings it back.
        /// </summary>
        public void Update(string propertyName, ViewModels.Controles.ControleDetailsViewModel controleDetailsViewModel) {
            switch (propertyName) {
                case nameof(controleDetailsViewModel.PointsControlesText):
                    this.PointsControlesSpan.Text = controleDetailsViewModel.PointsControlesText;
                    break;
                case nameof(controleDetailsViewModel.NonConformitesText):
                    this.NonConformitesSpan.Text = controleDetailsViewModel.NonConformitesText;
                    break;
                case nameof(controleDetailsViewModel.NonConformitesBloquantesText):
                    this.NonConformitesBloquantesSpan.Text = controleDetailsViewModel.NonConformitesBloquantesText;
                    break;
                case nameof(controleDetailsViewModel.ControleViewModel):
                    SetAffaireTypeTachometer(controleDetailsViewModel.ControleViewModel);
                    break;
            }
        }
        
        /// <summary>
        /// Every gauge and span is set here, so this overload also serves as the first fill of the
        /// view.
        /// </summary>
        public void Update(ViewModels.Controles.ControleViewModel controleViewModel) {
            // forcing the same height to all tachometer
            CompletudeTachometer.TachometerHeight = ConformiteTachometer.TachometerHeight = ConformiteOuvrageTachometer.TachometerHeight = 70;
            CompletudeTachometer.PercentageTextSize = ConformiteTachometer.PercentageTextSize = ConformiteOuvrageTachometer.PercentageTextSize = 20;

            // The rates are scaled from fractions to percentages, so a TauxCompletudeGlobal of
            // 0.75 gives 75 on the gauge.
            CompletudeTachometer.Percentage = (float)controleViewModel.TauxCompletudeGlobal * 100.0f;
            ConformiteTachometer.Percentage = (float)controleViewModel.TauxConformite * 100.0f;
            ConformiteOuvrageTachometer.Percentage = (float)controleViewModel.TauxControleConformiteOuvrage * 100.0f;

            // For example, 12 answered out of 40 items gives "12/40".
            PointsControlesSpan.Text = $"{controleViewModel.TotalAnswered}/{controleViewModel.GetFullItems().Count}";
            NonConformitesSpan.Text = controleViewModel.TotalNonConformites.ToString();
            NonConformitesBloquantesSpan.Text = controleViewModel.CountBloquant.ToString();

            if (!controleViewModel.IsReseau) {
                RemoveConformiteOuvrageTachometer();
            } else {
                RestoreConformiteOuvrageTachometer();
            }
        }

        /// <summary>
        /// The gauge is hidden for a non-IsReseau control, but a reseau control leaves it as it is.
        /// </summary>
        private void SetAffaireTypeTachometer(Core.ViewModels.ControleChantierViewModel controleDetailsViewModel) {
            if (!controleDetailsViewModel.IsReseau) {
                RemoveConformiteOuvrageTachometer();
            }
        }

        /// <summary>
        /// Stays null until the first removal, and the restore step reads it back from there.
        /// </summary>
        private ColumnDefinitionCollection originalColumnDefinitions;

        private void RestoreConformiteOuvrageTachometer() {
            // An index of -1 means the gauge is out of the grid, so the saved columns and the
            // child are added back only after a removal.
            if (TachometersGrid.Children.IndexOf(ConformiteOuvrageTachometer) == -1) {
                TachometersGrid.ColumnDefinitions = originalColumnDefinitions;
                TachometersGrid.Children.Add(ConformiteOuvrageTachometer);
            }

            ConformiteOuvrageTachometer.IsVisible = true;
        }

        private void RemoveConformiteOuvrageTachometer() {
            if (TachometersGrid.Children.IndexOf(ConformiteOuvrageTachometer) != -1) {
                TachometersGrid.Children.Remove(ConformiteOuvrageTachometer);
                // The columns are saved before being replaced, so the restore step gets the grid's
                // earlier layout back, while two star columns split the width between the two
                // remaining gauges.
                originalColumnDefinitions = TachometersGrid.ColumnDefinitions;

                // repositionnement des tachymètres dans la grille
                TachometersGrid.ColumnDefinitions = new ColumnDefinitionCollection {
                    new ColumnDefinition {Width = GridLength.Star},
                    new ColumnDefinition {Width = GridLength.Star},
                };
            }

            // This runs even when the gauge was already removed, so a repeat call still leaves it
            // hidden. RestoreConformiteOuvrageTachometer shows it again.
            ConformiteOuvrageTachometer.IsVisible = false;
        }
    }
}
