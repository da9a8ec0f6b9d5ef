/*
 * A page that, when shown, initializes its view model with the affair number and order card passed
 * to the constructor. Tapping a card or another element launches the external e-RC app by URI, and
 * a tap lock drops taps made while one is being handled.
 */
using System;
using Autofac;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.ViewModels.RelevesContradictoires;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.RelevesContradictoires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelevesContradictoiresCommande_Visualisation
    {
        /// <summary>
        /// The application-wide scope, used only by OpenErc to resolve the external-app handler.
        /// </summary>
        private readonly Autofac.ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;

        private string _numAffaire;
        private RelevesContradictoiresCommandeCardViewModel _commande;

        RelevesContradictoiresCommandeViewModel _vm;

        public RelevesContradictoiresCommande_Visualisation(string numAffaire, RelevesContradictoiresCommandeCardViewModel commande)
        {
            _numAffaire = numAffaire;
            _commande = commande;
            InitializeComponent();

            // This must follow InitializeComponent so the title view gets whatever binding context
            // the XAML set.
            NavigationPage.GetTitleView(this).BindingContext = BindingContext;
        }

        protected override async void OnAppearing()
        {
            // The cast throws if the binding context is any other type; because the method is
            // async void, such an exception cannot be caught by the caller.
            _vm = (RelevesContradictoiresCommandeViewModel)BindingContext;
            await _vm.Initialize(_numAffaire, _commande);

            base.OnAppearing();
        }

        private bool _tapLock;
        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                if (_tapLock == value)
                    return;

                _tapLock = value;

                OnPropertyChanged();
            }
        }


        private void RelevesContradictoiresCardView_OnTapped(object sender, EventArgs e)
        {
            // Card taps are ignored while locked, or when the view model disallows editing.
            if (TapLock || !_vm.CanEdit)
                return;

            TapLock = true;

            const bool isEdit = true;

            var cardVM = ((BindableObject)sender).BindingContext as RelevesContradictoiresCardViewModel;

            // Release the lock if the tapped element is not bound to a card view model.
            if (cardVM == null)
            {
                TapLock = false;
                return;
            }
            OpenErc(isEdit, cardVM.ReleveNumber);
            TapLock = false;
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;

            TapLock = true;
            
            OpenErc(false, _numAffaire);
            TapLock = false;
        }

        private void OpenErc(bool isEdit, string param)
        {
            var ptHandler = _scope.Resolve<IExternalAppHandler>();
            
            if (!ptHandler.LaunchExternalApp($"{(isEdit ? "erc://?NoRC=" : "erc://?NoAffaire=")}{param}"))
                DisplayAlert("Alerte", "L'application e-RC doit être installé pour utiliser cette fonctionnalité.", "Ok");
        }
    }
}
