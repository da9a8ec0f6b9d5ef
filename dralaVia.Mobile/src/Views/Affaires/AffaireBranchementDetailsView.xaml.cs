/*
 * Code-behind for a view of a connection case whose buttons open related pages such as
 * contributors, photos, metering sheets, attachments, checks, a map and directions. Most handlers
 * follow one pattern: return if TapLock is set, set it, cast BindingContext to a view model, play
 * the tap animation, await a push of a new page built from the case's Id and other fields, then
 * clear TapLock. TapLock is the only state the handlers share, and it stops repeated taps from
 * stacking duplicate pages. The map and direction handlers react to card events instead of button
 * taps.
 */
using System;
using System.Threading.Tasks;
using belvaRix.Contracts.Enum.FicheComptage;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.Affaires;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Documents;
using dralaVia.Mobile.Views.Documents.Branchement;
using dralaVia.Mobile.Views.FicheComptage;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Affaires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AffaireBranchementDetailsView : ContentView, IFlowControl
    {
        #region TapLock

        private bool _tapLock = false;
        public bool TapLock
        {
            get => _tapLock;
            // Only this class and its subclasses can lock or release taps, while bindings can
            // still read the value.
            protected set
            {
                // Skipping equal values keeps notifications to real transitions, so each lock and
                // each unlock raises exactly one PropertyChanged.
                if (_tapLock == value) return;
                _tapLock = value;
                OnPropertyChanged();
            }
        }

        #endregion
        
        public AffaireBranchementDetailsView()
        {
            InitializeComponent();
        }
        
        private async void NavigateToIntervenants_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            // The lock is set before the first await, so a second tap arriving during the
            // animation or the page push sees it and returns at once.
            TapLock = true;

            var vm = (AffaireDetailsViewModel) BindingContext;

            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushAsync(new AffaireIntervenantsView(vm.Affaire.Id, true));
            
            // Released only after PushAsync completes, so taps stay ignored for the whole
            // transition.
            TapLock = false;
        }
        
        private async void PhotosAffaireButton_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;

            var vm = (AffaireDetailsViewModel) BindingContext;

            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushAsync(new PhotoAlbumBranchementView(vm.Affaire.Id, vm.Affaire.NumAffaire));
            
            TapLock = false;
        }

        private async void CommandeBranchementButton_OnTapped(object sender, EventArgs e)
        {
            await AnimationHelper.TapButtonAnimation(sender);
        }
        
        private async void CommandeTerrassementButton_OnTapped(object sender, EventArgs e)
        {
            await AnimationHelper.TapButtonAnimation(sender);
        }
        
        private async void FicheComptageConsommationButton_OnTapped(object sender, EventArgs e)
        {
            // Both metering-sheet buttons share one handler; only the usage type handed to
            // FicheComptageHome differs.
            await FicheComptage_OnTapped(sender, TypeUtilisationEnum.CONSOMMATION);
        }
        
        private async void FicheComptageProductionButton_OnTapped(object sender, EventArgs e)
        {
            await FicheComptage_OnTapped(sender, TypeUtilisationEnum.PRODUCTION_AUTOCONSOMMATION);
        }
        
        private async Task FicheComptage_OnTapped(object sender, TypeUtilisationEnum typeUtilisation)
        {
            if (TapLock)
                return;
            TapLock = true;

            // This handler casts to AffaireDetailsBranchementViewModel rather than
            // AffaireDetailsViewModel, so the cast throws InvalidCastException if the binding
            // context is of neither that type nor a subclass.
            var vm = (AffaireDetailsBranchementViewModel) BindingContext;
            var affaire = vm.Affaire;

            await AnimationHelper.TapButtonAnimation(sender);
            // The sheet page receives the case's Id, number and plate key along with the chosen
            // usage type.
            await Navigation.PushAsync(new FicheComptageHome(affaire.Id, affaire.NumAffaire, affaire.FkIdPlaqueSolrenor, typeUtilisation));
            
            TapLock = false;
        }

        private async void NavigateToPj_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;

            var vm = (AffaireDetailsViewModel) BindingContext;

            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushAsync(new DocumentListView(vm.Affaire.Id, DocumentListTypeEnum.PieceJointe));
            
            TapLock = false;
        }
        
        private async void NavigateToControle_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;

            var vm = (AffaireDetailsViewModel) BindingContext;

            await AnimationHelper.TapButtonAnimation(sender);
            var affaire = vm.Affaire;
            await Navigation.PushAsync(new Controles.ControlesListView(affaire.Id, affaire.NumAffaire));
            
            TapLock = false;
        }
        
        private async void AffaireBranchementCardView_OnClickOpenMap(object sender, AffaireJalonsViewModel e)
        {
            // The map page gets the milestone view model carried by the card event, not the
            // binding context, and this handler neither animates nor takes the tap lock.
            await Navigation.PushAsync(new Home.MapView(e));
        }
        
        private void AffaireBranchementCardStrippedView_OnClickOpenDirection(object sender, AffaireJalonsViewModel e)
        {
            var bindingContext = (AffaireDetailsViewModel) BindingContext;
            // Directions come from the bound case; the milestone argument of the event is not
            // read.
            DirectionChooserView.ShowDirection(bindingContext.Affaire);
        }
    }
}
