/*
 * Page for replying to a stop-point exchange. On first appearance it passes the exchange and its
 * reply attachments to the view model and hides the delete button. The reply button asks the view
 * model to send the reply, then either shows a global error or broadcasts a list refresh and pops
 * the page. TapLock stops overlapping taps from running the reply twice.
 */
using System;
using System.Linq;
using belvaRix.Contracts.Interfaces.Echanges;
using dralaVia.Mobile.ViewModels.PointArret;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.PointArret
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointArretReponseView : ContentPageBase
    {
        private readonly IEchangePointArret _echange;
        private bool _isInitialized;

        public bool IsDeleteButtonVisible
        {
            get => (bool) GetValue(IsDeleteButtonVisibleProperty);

            set
            {
                // Skips SetValue and the change notification when the value is unchanged.
                if (IsDeleteButtonVisible == value)
                    return;

                SetValue(IsDeleteButtonVisibleProperty, value);

                OnPropertyChanged(nameof(IsDeleteButtonVisible));
            }
        }

        public static readonly BindableProperty IsDeleteButtonVisibleProperty =
            BindableProperty.Create(nameof(IsDeleteButtonVisible), typeof(bool), typeof(PointArretReponseView), null,
                BindingMode.OneWay);

        public PointArretReponseView(IEchangePointArret pa)
        {
            _echange = pa;

            InitializeComponent();
        }

        private async void Btn_Reply_OnClicked(object sender, EventArgs e)
        {
            // Ignores taps while a reply is still running; the lock is released at the end of this
            // handler.
            if (TapLock) return;
            TapLock = true;

            await Utils.AnimationHelper.TapButtonAnimation(sender);

            var res = await ((PointArretReponseViewModel) BindingContext).Reply();

            if (res.Any())
            {
                // An error keyed by the empty string is global and is shown in an alert; errors
                // under other keys get no alert here.
                if (res.TryGetValue(string.Empty, out var globalError))
                {
                    await DisplayAlert("Erreur", globalError, "Ok");
                }
            }
            else
            {
                // Sent before popping so that subscribers can reload their list.
                MessagingCenter.Send(this, "PointArretListRefresh");

                await Navigation.PopAsync();
            }

            TapLock = false;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing runs again each time the page reappears; the flag limits view model
            // initialization to the first appearance.
            if (!_isInitialized)
            {
                await ((PointArretReponseViewModel) BindingContext).InitializeReponse(_echange, _echange.PiecesJointesReponse);

                IsDeleteButtonVisible = false;
            }

            _isInitialized = true;
        }

        private bool _tapLock = false;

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
    }
}
