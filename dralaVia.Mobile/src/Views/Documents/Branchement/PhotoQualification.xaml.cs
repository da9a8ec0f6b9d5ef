/*
 * Modal page for qualifying the album's pending photo before it is uploaded. The constructor
 * builds a qualification view model from the album's prestations and that photo, then binds it.
 * Validate checks both fields, uploads through the album view model, shows an offline notice when
 * the upload returns false, and closes the modal. TapLock blocks repeated taps during that
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.ViewModels.Documents.Branchement;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Documents.Branchement
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PhotoQualification
	{
		private readonly PhotoAlbumBranchementViewModel _vm;
		private readonly QualifPhotoBranchementViewModel _qualifVm;
		/// <summary>
		/// Errors collected by the latest IsValid run; each field handler appends to it.
		/// </summary>
		private List<string> _errors;
		private bool _tapLock;
		
        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                // Notifies only on an actual change.
                if (_tapLock == value)
                    return;
                
                _tapLock = value;
                OnPropertyChanged();
            }
        }

		public PhotoQualification(PhotoAlbumBranchementViewModel vm)
		{
			// Rejects both a null view model and one without a pending photo.
			if (vm?.TmpPhoto == null)
				throw new ArgumentNullException("MediaFile invalide");
			
			_vm = vm;
			
			_qualifVm = new QualifPhotoBranchementViewModel(_vm.AffairePrestations, _vm.TmpPhoto);
			BindingContext = _qualifVm;
			
			InitializeComponent();
		}

		private async void Valider_OnClicked(object sender, EventArgs e)
		{
			if (TapLock) return;
			TapLock = true;
			
			// Releases the lock on invalid input so the user can correct the fields and tap again.
			if (!IsValid())
			{
				TapLock = false;
				return;
			}

			_qualifVm.IsBusy = true;
			// A false result means the upload was kept offline, but the page still closes after
			// the alert.
			if (!await _vm.UploadAttachement(_qualifVm))
			{
				await DisplayAlert(
					"Enregistrement en mode hors ligne",
					"L'envoi sera de nouveau tenté automatiquement lors de la prochaine synchronisation en ligne.",
					"Valider"
				);
			}

			await Navigation.PopModalAsync();

			_qualifVm.IsBusy = false;
			TapLock = false;
		}
		
		private bool IsValid()
		{
			// A fresh list on each run keeps errors from earlier attempts from counting.
			_errors = new List<string>();
			
			// Both checks run, so every field shows its error at once.
			TypePhotoElement_OnValueChanged(TypePhotoElement);
			PrestationElement_OnValueChanged(PrestationElement);
			
			return !_errors.Any();
		}
		
		private void TypePhotoElement_OnValueChanged(object sender)
		{
			string error = null;
			if (_qualifVm.TypePhoto == TypeCodeDocumentOgedEnum.None)
			{
				error = "Veuillez sélectionner un type de photo";
				_errors.Add(error);
			}

			Helpers.ValidationHelper.CallErrorManager(TypePhotoElement, error);
		}
		
		private void PrestationElement_OnValueChanged(object sender)
		{
			string error = null;
			// Any negative id counts as no prestation chosen, while zero is accepted.
			if (_qualifVm.PrestationId < 0)
			{
				error = "Veuillez sélectionner une prestation";
				_errors.Add(error);
			}

			Helpers.ValidationHelper.CallErrorManager(PrestationElement, error);
		}
	}
}
