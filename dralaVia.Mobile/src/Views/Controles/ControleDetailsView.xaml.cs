/*
 * Hosts the page for one site-check (contrôle) draft: the constructor reads the details view model
 * that the XAML sets as BindingContext, titles the page from the starter view model, and forwards
 * every property change to Indicators. Each appearance re-initializes the details view model from
 * the starter data. The buttons open validator selection, save the draft, or delete it after
 * confirmation; saving or deleting then returns past the creation wizard pages. The TapLock flag
 * is shared by all tap handlers, so only one async action runs at a time.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.ViewModels.Controles;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Controles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ControleDetailsView : ContentPage, IFlowControl
    {
        private readonly ControleChantierStarterViewModel _controleChantierStarterViewModel;
        private readonly ControleDetailsViewModel _controleDetailsViewModel;

        private bool _tapLock;

        public ControleDetailsView(ControleChantierStarterViewModel controleChantierStarterViewModel)
        {
			_controleChantierStarterViewModel = controleChantierStarterViewModel;
			InitializeComponent();

			// BindingContext comes from the XAML loaded by InitializeComponent, so this cast must
			// follow that call.
			_controleDetailsViewModel = (ControleDetailsViewModel) BindingContext;
			_controleDetailsViewModel.PropertyChanged += ControleDetailsViewModelOnPropertyChanged;

			// A null or empty Libelle falls back to the generic "Contrôle chantier" title.
			NavigationTitle.Title = string.IsNullOrEmpty(controleChantierStarterViewModel.Libelle)
				? "Contrôle chantier"
				: controleChantierStarterViewModel.Libelle;
			NavigationTitle.SubTitle = controleChantierStarterViewModel.AffaireNumero;
		}

		private void ControleDetailsViewModelOnPropertyChanged(object sender, 
			System.ComponentModel.PropertyChangedEventArgs e)
		{
            Indicators.Update(e.PropertyName, _controleDetailsViewModel);
        }

        protected override async void OnAppearing()
        {
	        // This runs on every appearance, including when a pushed or modal page closes, and
	        // finishes before base.OnAppearing.
	        await _controleDetailsViewModel.Initialize(_controleChantierStarterViewModel);
			
			base.OnAppearing();
        }

        private async void SendButton_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
            {
                return;
            }

            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);
            
			// The lock is released when the push completes, not when the pushed page closes.
			await Navigation.PushAsync(new ControleSelectValideur(_controleDetailsViewModel));

			TapLock = false;
        }


		private async void SaveDraftButton_OnClicked(object sender, EventArgs e)
		{
			try
			{
				if (TapLock)
					return;

				TapLock = true;

				var success = await _controleDetailsViewModel.SaveDraft();

				// On failure the page stays open, and the finally block still clears TapLock.
				if (!success)
					return;

				await NavigateBackToAffaire();
			}
			finally
			{
				TapLock = false;
			}
		}

		private async void DeleteButton_OnClicked(object sender, EventArgs e)
		{
			try
			{
				if (TapLock)
					return;

				TapLock = true;

				var confirmation = await DisplayAlert("Envoyer",
					"Vous allez supprimer votre brouillon de contrôle. Vous ne pourrez plus le récupérer. Êtes - vous sûr(e) ? ",
					"Confirmer",
					"Annuler");

				// DisplayAlert returns true only for "Confirmer".
				if (!confirmation)
					return;

				var success = await _controleDetailsViewModel.Delete();

				if (!success)
					return;

				await NavigateBackToAffaire();
			}
			finally
			{
				TapLock = false;
			}
		}

		private async Task NavigateBackToAffaire()
		{
			// Work around to bugged Navigation System with XamForms on Android that is sometimes half-applied
			// When this happens, the last page on stack is shown twice even with cleanup page's history (only noticed at the moment when using PopToRoot())
			foreach (var page in Navigation.NavigationStack.Reverse().ToList()){
				if (page is NewControleStep1
				    || page is NewControleStep2
				    || page is NewControleStep3
				    || page is ControleSelectValideur)
				{
					Navigation.RemovePage(page);
				}
			}
			await Navigation.PopAsync();
        }

		public bool TapLock
		{
			get => _tapLock;
            set {
                // PropertyChanged is raised only on a real change, so bindings to TapLock are
                // notified once per lock or unlock.
                if (_tapLock == value)
                {
	                return;
                }

                _tapLock = value;
                OnPropertyChanged();
            }
		}

        private async void ControleItemView_OnTapped(object sender, ControleItemViewModel e)
        {
            if (TapLock)
            {
                return;
            }

            TapLock = true;
            
            // The modal push completes once the page is shown, so the lock clears while the
            // question page is still open.
            await Navigation.PushModalAsync(new ControleQuestionView(e, _controleDetailsViewModel));
            TapLock = false;

        }
    }
}
