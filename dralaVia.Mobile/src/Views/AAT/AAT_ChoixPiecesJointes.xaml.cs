/*
 * Modal popup for collecting attachments for the view model's current import entry, with photo
 * capture, file picking and removal handed to the bound AatViewModel. Validating closes the popup,
 * then asks the view model to save the attachments.
 */
using System;
using dralaVia.Mobile.Extensions;
using dralaVia.Mobile.ViewModels.AAT;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.AAT
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AAT_ChoixPiecesJointes : CustomViews.PopupPage
	{
		private bool _tapLock;

		public override bool TapLock
		{
			get => _tapLock;
			protected set
			{
				// Raises PropertyChanged only on a real change.
				if (_tapLock == value) return;
				_tapLock = value;
				OnPropertyChanged();
			}
		}

		private AatViewModel _vm { get; }

        public AAT_ChoixPiecesJointes(AatViewModel vm)
        {
            _vm = vm;
            BindingContext = _vm;
            // ActualImportPieceJointe must already be set, since its Libelle becomes the title.
            Title = _vm.ActualImportPieceJointe.Libelle;
			InitializeComponent();
		}

		private async void Valider_OnClicked(object sender, EventArgs e)
		{
			// Taps arriving while the animation or modal pop is pending are ignored until the lock
			// is released below.
			if (TapLock) return;
			TapLock = true;
			await AnimationHelper.TapButtonAnimation(sender);
			await Navigation.PopModalAsync();
			// Saving happens only after the popup has been removed.
			_vm.SavePiecesJointesToDictionary();
			TapLock = false;
		}

		private void AttachmentOnDeleteEvent(RemoteFileViewModel attachment)
		{
			_vm.RemoveAttachment(attachment);
		}

		private async void PickPhoto_OnClicked(object sender, EventArgs e)
        {
			await _vm.TakePhoto();
        }

        private async void PickFile_OnClicked(object sender, EventArgs e)
        {
	        await _vm.PickFile();
        }
	}
}
