/*
 * Code-behind for a modal page bound to an AatViewModel that loads the diagram when shown and lets
 * the user take a photo, pick a file, remove an attachment or validate. Each handler does nothing
 * while TapLock is set, and sets it until its work is done, so one tap action runs at a time.
 * Validating runs the tap animation during the save, then closes the modal.
 */
using dralaVia.Mobile.ViewModels;
using dralaVia.Mobile.ViewModels.AAT;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Utils;
using System;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.AAT
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AAT_SchemaUnifilaire
    {
        readonly AatViewModel _vm;

        public AAT_SchemaUnifilaire(AatViewModel vm)
        {
            _vm = vm;
            BindingContext = _vm;
            Title = "Schéma unifilaire";
            // The binding context and title are set before the XAML is loaded.
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            // Data loading finishes before the base appearing logic runs.
            await _vm.InitializeSchemaUnifilaire();
            base.OnAppearing();
        }

        private bool _tapLock;
        public override bool TapLock
        {
            get { return _tapLock; }
            protected set
            {
                if (_tapLock == value)
                    return;
                _tapLock = value;
                OnPropertyChanged();
            }
        }

        private async void PickPhoto_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;

            await _vm.TakePhoto();

            TapLock = false;
        }

        private async void PickFile_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;

            await _vm.PickFile();

            TapLock = false;
        }

        private async void Valider_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;

            // The animation starts before the save, so both run at once; it is awaited before the
            // page closes.
            var animationTask = AnimationHelper.TapButtonAnimation(sender);

            _vm.SaveSchemaUnifilaire();

            await animationTask;
            await Navigation.PopModalAsync();
            // TapLock is cleared only after the modal is popped.
            TapLock = false;
        }

        #region CustomAPJ
        /// <summary>
        /// Runs synchronously, so the lock only blocks deletes that start while another handler is
        /// awaiting.
        /// </summary>
        private void RemoteAttachmentOnDeleteEvent(RemoteFileViewModel attachment)
        {
            if (TapLock)
                return;
            TapLock = true;

            _vm.RemoveAttachment(attachment);

            TapLock = false;
        }
        #endregion
    }
}
