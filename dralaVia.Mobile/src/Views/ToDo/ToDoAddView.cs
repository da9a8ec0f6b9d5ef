using System.CodeDom.Compiler;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.ViewModels.ToDo;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Utils;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace dralaVia.Mobile.Views.ToDo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ToDoAddView : PopupPage
	{
		private readonly ToDoAddViewModel _toDoAddViewModel;
		/// <summary>
		/// Backing field for TapLock; true while a send is in progress.
		/// </summary>
		private bool _tapLock;

		public override bool TapLock
		{
			get => _tapLock;
			protected set
			{
				// Skips the change notification when the value is unchanged.
				if (_tapLock == value)
				{
					return;
				}

				_tapLock = value;
				OnPropertyChanged(nameof(TapLock));
			}
		}

		private readonly IAffaireWorkflowConfiguration _conf;

		public ToDoAddView(IAffaireWorkflowConfiguration conf, ToDoType toDoType)
		{
			_conf = conf;

			InitializeComponent();
			_toDoAddViewModel = (ToDoAddViewModel)BindingContext;
			_toDoAddViewModel.ToDoType = toDoType;

			// Any other type keeps the visibility defined in the markup.
			switch(toDoType)
			{
				case ToDoType.PointDArret:
					SE_Objet.IsVisible = true;

					SE_Message.IsVisible = false;
					SE_CC.IsVisible = false;
					break;
				case ToDoType.Contact:
					Title = "Saisir un contact";
					btn_Signaler.Text = "Envoyer";
					SE_ProbASign.IsVisible = false;
					SE_SolProp.IsVisible = false;
					break;
			}
		}

		protected override async void OnAppearing()
		{
			// The view model is initialized before base.OnAppearing runs.
			await _toDoAddViewModel.Initialize(_conf);
			base.OnAppearing();
		}

		private async void PickPhoto_OnClicked(object sender, System.EventArgs e)
		{
			await _toDoAddViewModel.TakePhoto();
		}

		private async void PickFile_OnClicked(object sender, System.EventArgs e)
		{
			await _toDoAddViewModel.PickFile();
		}

		private void AttachmentOnDeleteEvent(IUploadPieceJointe attachment)
		{
			_toDoAddViewModel.RemoveAttachment(attachment);
		}

		private async void Button_OnClicked(object sender, System.EventArgs e)
		{
			if (TapLock)
			{
				return;
			}

			TapLock = true;

			// The animation starts here but is awaited only after Send, so both run at the same
			// time.
			var animation = AnimationHelper.TapButtonAnimation(sender);

			var success = await _toDoAddViewModel.Send();
			
			// A null result shows no alert and leaves the page open; the lock is still released
			// below.
			if (success.HasValue)
			{
				switch(_toDoAddViewModel.ToDoType)
				{
					case ToDoType.PointDArret:
						await DisplayAlert("Point d'arrêt",
										   success.Value
											   ? "Point d'arrêt créé avec succès"
											   : "Une erreur est survenue durant la création",
										   "Continuer");

						await Navigation.PopModalAsync();
						break;
					case ToDoType.Contact:
						await DisplayAlert("Contact",
										   success.Value ? "Contact crée avec succès" : "Une erreur est survenue durant la création",
										   "Continuer");

						await Navigation.PopModalAsync();
						break;

				}
			}
			// The lock stays set until the tap animation finishes.
			await animation;

			TapLock = false;
		}
	}
}
