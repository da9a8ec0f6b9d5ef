/*
 * Shows one size entry in a selectable list and keeps its check box, status icon and size labels
 * in step with the bound item. Each time the binding context changes, the view moves its
 * PropertyChanged subscription to the new item and redraws all three parts. After that, each
 * property change redraws only the part that depends on it. A tap flips the item's selection and
 * asks the item's storage view model to refresh its selection panel.
 */
using System;
using System.ComponentModel;
using dralaVia.Mobile.Converters;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.ViewModels.Parameters;
using dralaVia.Mobile.Views.CustomElements;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Parameters
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AffaireSizeView
    {
        /// <summary>
        /// Item currently bound and subscribed to; null when the binding context is null.
        /// </summary>
        private FormsAffaireManageSizeItem _affaireManageSizeItem;

        /// <summary>
        /// Background saved when the item becomes selected, so it can be put back when it is
        /// deselected.
        /// </summary>
        private Color _backgroundColor;

        public AffaireSizeView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Unsubscribe from the old item first, so it no longer redraws this view.
            if (_affaireManageSizeItem != null)
            {
                _affaireManageSizeItem.PropertyChanged -= AffaireManageSizeItemOnPropertyChanged;
            }
            // The hard cast means the binding context must be this item type or null; any other
            // type throws InvalidCastException.
            _affaireManageSizeItem = (FormsAffaireManageSizeItem)BindingContext;
            if (_affaireManageSizeItem != null)
            {
                _affaireManageSizeItem.PropertyChanged += AffaireManageSizeItemOnPropertyChanged;
                SetCheckBox();
                SetColors();
                BoldText();
            }
        }

        /// <summary>
        /// Maps each changed property to the one redraw that depends on it; other property names
        /// are ignored.
        /// </summary>
        private void AffaireManageSizeItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(FormsAffaireManageSizeItem.IsSelected))
            {
                SetCheckBox();
            }
            else if (e.PropertyName == nameof(FormsAffaireManageSizeItem.Status))
            {
                SetColors();
            }
            else if (e.PropertyName == nameof(FormsAffaireManageSizeItem.SizeDocuments)
                || e.PropertyName == nameof(FormsAffaireManageSizeItem.SizeDonneesFichiers)
                || e.PropertyName == nameof(FormsAffaireManageSizeItem.SizeTotal))
            {
                BoldText();
            }
        }

        private void SetColors()
        {
            var color = AffaireTintConverter.TintColor(_affaireManageSizeItem.TypeDossier);
            // A status outside these three cases leaves the icon as it was.
            switch (_affaireManageSizeItem.Status)
            {
                case AffaireManageSizeStatus.None:
                    IconLabel.Icon = AwesomeChar.FaFile;
                    IconLabel.TextColor = ThemeColors.MaterialGrey300;
                    break;
                case AffaireManageSizeStatus.Total:
                    IconLabel.Icon = AwesomeChar.FaFile;
                    IconLabel.TextColor = color;
                    break;
                case AffaireManageSizeStatus.Partial:
                    IconLabel.Icon = AwesomeChar.FaFilesO;
                    IconLabel.TextColor = color;
                    break;
            }
        }

        /// <summary>
        /// Selecting swaps the check icon and tints the cell, keeping the previous background in
        /// _backgroundColor.
        /// </summary>
        private void SetCheckBox()
        {
            if (_affaireManageSizeItem.IsSelected)
            {
                CheckButton.Icon = AwesomeChar.FaCheckSquareO;
                _backgroundColor = BackgroundColor;
                BackgroundColor = ThemeColors.ThemeBlueDimmed;
            }
            else
            {
                CheckButton.Icon = AwesomeChar.FaSquareO;
                BackgroundColor = _backgroundColor;
            }
        }

        private void BoldText()
        {
            // Reset every label to plain and hide the total first, so a style left over from an
            // earlier state does not stay.
            FileLabel.FontAttributes = FileSizeLabel.FontAttributes = DocumentsLabel.FontAttributes = DocumentsSizeLabel
                .FontAttributes = TotalLabel.FontAttributes = TotalSizeLabel.FontAttributes = FontAttributes.None;
            TotalLabel.IsVisible = TotalSizeLabel.IsVisible = false;
            // Only one group is emphasised. For example, SizeDocuments 5 and SizeDonneesFichiers 0
            // makes the documents bold. With both above zero, the total row is shown in bold. With
            // all sizes at zero, nothing is bold and the total stays hidden.
            if (_affaireManageSizeItem.SizeDocuments > 0
                && _affaireManageSizeItem.SizeDonneesFichiers == 0)
            {
                DocumentsLabel.FontAttributes = DocumentsSizeLabel.FontAttributes = FontAttributes.Bold;
            }
            else if (_affaireManageSizeItem.SizeDonneesFichiers > 0
                     && _affaireManageSizeItem.SizeDocuments == 0)
            {
                FileLabel.FontAttributes = FileSizeLabel.FontAttributes = FontAttributes.Bold;
            }
            else if (_affaireManageSizeItem.SizeTotal > 0)
            {
                TotalLabel.IsVisible = TotalSizeLabel.IsVisible = true;
                TotalSizeLabel.FontAttributes = TotalLabel.FontAttributes = FontAttributes.Bold;
            }
        }

        /// <summary>
        /// Ignored while no item is bound.
        /// </summary>
        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (_affaireManageSizeItem == null)
            {
                return;
            }
            // Setting IsSelected raises PropertyChanged, which redraws the check box through the
            // handler.
            _affaireManageSizeItem.IsSelected = !_affaireManageSizeItem.IsSelected;
            _affaireManageSizeItem.StorageViewModel.UpdateSelectionPanel();
        }
    }
}
