/*
 * Popup page that shows a to-do item and lets the user send a reply or close the item. The
 * constructor keeps the item and copies its type into the view model that the XAML supplies as
 * binding context. OnAppearing then awaits Load, which initializes that view model and, only for
 * contact items, fills the header fields, attachment list and reply controls. Both send handlers
 * share the TapLock flag, so a second send is refused while one is running. When Send returns a
 * value, they show the outcome in an alert and close the modal page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.ViewModels.ToDo;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.ToDo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ToDoEditView : CustomViews.PopupPage
	{
		/// <summary>
		/// Set from BindingContext once, so it refers to whatever view model the XAML created.
		/// </summary>
		private readonly ToDoEditViewModel _toDoEditViewModel;

		private bool _tapLock;

		private ToDoItemViewModel _toDoItemViewModel;

		/// <summary>
		/// The setter raises a change notification only when the value actually flips, so bindings
		/// react once per lock or unlock.
		/// </summary>
		public override bool TapLock
		{
			get { return _tapLock; }
			protected set
			{
				if (_tapLock == value)
					return;
				_tapLock = value;
				OnPropertyChanged(nameof(TapLock));
			}
		}

	    public ToDoEditView(
            ToDoItemViewModel vm)
		{
		    _toDoItemViewModel = vm;
		    InitializeComponent();

            // Must follow InitializeComponent, which creates the binding context; the cast throws
            // if the XAML supplies a different type.
            _toDoEditViewModel = (ToDoEditViewModel)BindingContext;
		    _toDoEditViewModel.ToDoType = vm.Type;
        }

        /// <summary>
        /// Load is awaited before base.OnAppearing so the controls are filled before the base logic
        /// runs.
        /// </summary>
        protected override async void OnAppearing()
	    {
            await Load(_toDoItemViewModel);
			base.OnAppearing();
		}

		private async Task Load(ToDoItemViewModel toDoItemViewModel)
		{
			// Clearing first stops attachment views from piling up when the page appears again.
			PjPanel.Children.Clear();
			_toDoItemViewModel = toDoItemViewModel;

			await _toDoEditViewModel.Initialize(toDoItemViewModel);

			if (_toDoEditViewModel != null)
            {
                // Non-contact items stop here and keep the XAML defaults for every control.
                if (_toDoEditViewModel.ToDoType != ToDoType.Contact)
                    return;

                // The cast throws if Contact does not implement IEchange.
                var echange = (IEchange)_toDoEditViewModel.Contact;

                if (_toDoEditViewModel.AnciennesPiecesJointes.Any())
                {
                    foreach (var ePieceJointeLocal in _toDoEditViewModel.AnciennesPiecesJointes)
                    {
                        PjPanel.Children.Add(
                            new Documents.RemoteFileView(
                            new ViewModels.RemoteFileViewModels.PieceJointeFileViewModel(
                                ePieceJointeLocal, echange.NumeroIEP), false));
                    }
                }

                Title = echange.Objet;
                TxtAutor.Text = echange.Author;
                TxtDestinataire.Text = echange.Destinataire;
                TxtObjet.Text = echange.Objet;

                LabProbCc.Text = "Destinataire (CC)";
                LabSolProMessage.Text = "Message";

                // Adds a space after each separator, for example "a;b" becomes "a; b".
                if (!string.IsNullOrEmpty(_toDoEditViewModel.Contact.Cc))
                    TxtProbCc.Text = _toDoEditViewModel.Contact.Cc.Replace(";", "; ");

                // Replying is offered only when the exchange allows it and the item is not closed;
                // otherwise the attachment buttons are hidden too.
                if (echange.CanRepondre && !_toDoEditViewModel.IsClosed)
                {
                    SeReponseContact.IsVisible = true;
                }
                else
                {
                    SeReponseContact.IsVisible = false;
                    PjBtns.IsVisible = false;
                }

                TxtSolProMessage.Text = _toDoEditViewModel.Contact.Message;

                SeReponsePa.IsVisible = false;
                LabRepPa.IsVisible = false;
            }
		}

        private async void PickPhoto_OnClicked(object sender, EventArgs e)
		{
			await AddPhotoFromCamera();
		}

		private async void PickFile_OnClicked(object sender, EventArgs e)
		{
			await AddDocumentFromPicker();
		}

		protected async Task AddPhotoFromCamera()
		{
			await GetIHaveAttachmentsViewModel().TakePhoto();
		}

		protected async Task AddDocumentFromPicker()
		{
			await GetIHaveAttachmentsViewModel().PickFile();
		}

		private void AttachmentOnDeleteEvent(IUploadPieceJointe attachment)
		{
			GetIHaveAttachmentsViewModel().RemoveAttachment(attachment);
		}

		/// <summary>
		/// Reads BindingContext on each call instead of using the stored field; the as-cast yields
		/// null for any other type.
		/// </summary>
		private ToDoEditViewModel GetIHaveAttachmentsViewModel()
		{
			return BindingContext as ToDoEditViewModel;
		}

		private async void Button_OnClicked(object sender, EventArgs e)
		{
			// Ignores taps while a previous send is still in progress.
			if (TapLock)
				return;
			TapLock = true;

			await AnimationHelper.TapButtonAnimation(sender);
			var reponse = await _toDoEditViewModel.Send();
			// A null result skips the alert and leaves the page open; the lock is still released
			// below.
			if (reponse.HasValue)
			{
				switch (_toDoEditViewModel.ToDoType)
				{
					case ToDoType.PointDArret:
						await DisplayAlert("Point d'arrêt", reponse.Value ? "Réponse envoyée avec succès" : "Une erreur est survenue durant la réponse", "Continuer");
						await Navigation.PopModalAsync();
						break;
					case ToDoType.Contact:
						await DisplayAlert("Contact", reponse.Value ? "Réponse envoyée avec succès" : "Une erreur est survenue durant la réponse", "Continuer");
						await Navigation.PopModalAsync();
						break;
				}
			}

			// Re-enables both send buttons after the send finishes.
			TapLock = false;
		}

		private async void Solder_OnClicked(object sender, EventArgs e)
		{
			if (TapLock)
				return;
			TapLock = true;

			await AnimationHelper.TapButtonAnimation(sender);
			// For contacts, the reply switch is relabelled as closed before the send.
			if (_toDoEditViewModel.ToDoType == ToDoType.Contact)
				SeReponseContact.Text = "Contact soldé";

			// From here on, the send-and-report steps match Button_OnClicked.
			var reponse = await _toDoEditViewModel.Send();
			if (reponse.HasValue)
			{
				switch (_toDoEditViewModel.ToDoType)
				{
					case ToDoType.PointDArret:
						await DisplayAlert("Point d'arrêt", reponse.Value ? "Réponse envoyée avec succès" : "Une erreur est survenue durant la réponse", "Continuer");
						await Navigation.PopModalAsync();
						break;
					case ToDoType.Contact:
						await DisplayAlert("Contact", reponse.Value ? "Réponse envoyée avec succès" : "Une erreur est survenue durant la réponse", "Continuer");
						await Navigation.PopModalAsync();
						break;
				}
			}

			TapLock = false;
		}
    }
}
