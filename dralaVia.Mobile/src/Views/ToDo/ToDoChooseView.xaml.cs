using System;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels;
using dralaVia.Mobile.ViewModels.ToDo;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.ToDo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToDoChooseView : PopupPage
    {
        private readonly ToDoChooseViewModel _vm;
        private bool _tapLock;
        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                if (_tapLock == value) return;
                _tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }

        private bool _closeMe;
        public bool CloseMe
        {
            get => _closeMe;
            set
            {
                if (_closeMe == value) return;
                _closeMe = value;
                OnPropertyChanged(nameof(CloseMe));
            }
        }

        public ToDoChooseView(int affaireId, ToDoType todoType)
        {
            InitializeComponent();
            _vm = (ToDoChooseViewModel) BindingContext;
            _vm.AffaireId = affaireId;
            _vm.ToDoType = todoType;
        }

        protected override async void OnAppearing()
        {
            if (CloseMe)
            {
                // base.OnAppearing is skipped on this path.
                await Navigation.PopModalAsync();
                return;
            }

            await _vm.Initialize();
            base.OnAppearing();
        }

        private async void StepButton_OnTapped(object sender, EventArgs e)
        {
            if (TapLock) return;

            TapLock = true;
            Task animation = AnimationHelper.TapButtonAnimation(sender);

            if (sender is StepButton stepButton)
            {
                var step = stepButton.Arg as IAffaireWorkflowConfiguration;

                CloseMe = true;
                await Navigation.PushModalAsync(new ToDoAddView(step, _vm.ToDoType));
            }

            // TapLock stays set until both the push and the animation finish, so repeated taps are
            // ignored during that time.
            await animation;
            TapLock = false;
        }
    }
}
