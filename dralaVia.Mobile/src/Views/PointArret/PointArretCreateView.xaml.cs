/*
 * Drives a Xamarin.Forms page that creates a stop point from an ICreatePointArret value. On
 * appearing, the page hands that value to its view model's InitializeCreate. The submit button
 * then calls the view model's Create, which returns errors keyed by field. Field errors are routed
 * to the matching entries, and errors under the empty key appear in an alert. On success the page
 * broadcasts "PointArretListRefresh" and pops itself.
 */
using System;
using belvaRix.Contracts.Interfaces.Echanges;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.Views.Utils;
using System.Collections.Generic;
using System.Linq;
using dralaVia.Mobile.ViewModels.PointArret;
using dralaVia.Mobile.Views.CustomViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.PointArret
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointArretCreateView : ContentPageBase
    {
        /// <summary>
        /// Set once by the public constructor and passed to the view model every time the page
        /// appears.
        /// </summary>
        private readonly ICreatePointArret _EtapeChoose;

        private bool _TapLock;

        public override bool TapLock
        {
            get => _TapLock;
            protected set
            {
                // Raises the change notification only on a real change, so repeated assignments of
                // the same value stay silent.
                if (_TapLock != value)
                {
                    _TapLock = value;
                    OnPropertyChanged(nameof(TapLock));
                }
            }
        }

        /// <summary>
        /// Only runs the XAML setup; other code builds the page through the constructor that also
        /// takes the creation input.
        /// </summary>
        private PointArretCreateView()
        {
            InitializeComponent();
        }

        public PointArretCreateView(ICreatePointArret etapeChoose) : this()
        {
            _EtapeChoose = etapeChoose;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Casts BindingContext directly, so any other binding context type throws here.
            await ((PointArretCreateViewModel)this.BindingContext).InitializeCreate(_EtapeChoose);
        }

        private async void Btn_Signaler_OnClicked(object sender, EventArgs e)
        {
            // A tap arriving while an earlier create is still awaited returns at once; the lock is
            // cleared at the end after either outcome.
            if (this.TapLock) return;
            this.TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);
            
            var errors = await ((PointArretCreateViewModel)this.BindingContext).Create();
            if (errors.Any())
            {
                DisplayErrors(errors);
            }
            else
            {
                MessagingCenter.Send(this, "PointArretListRefresh");
                await Navigation.PopAsync();
            }
            this.TapLock = false;
        }

        private void DisplayErrors(IDictionary<string, string> errors)
        {
            if (errors.TryGetValue("Destinataires", out var destinatairesError))
            {
                ValidationHelper.CallErrorManager(DestinatairesEntry, destinatairesError);
            }

            if (errors.TryGetValue("Objet", out var objetError))
            {
                ValidationHelper.CallErrorManager(ObjetEntry, objetError);
            }

            if (errors.TryGetValue("Probleme", out var problemeError))
            {
                ValidationHelper.CallErrorManager(ProblemeEntry, problemeError);
            }

            if (errors.TryGetValue("Objet2", out var objet2Error))
            {
                ValidationHelper.CallErrorManager(Objet2Entry, objet2Error);
            }

            // The empty key holds errors that belong to no single field, so they go to an alert
            // instead of an entry.
            if (errors.TryGetValue(string.Empty, out var globalErrors))
            {
                DisplayAlert("Erreur", globalErrors, "Ok");
            }
        }


        private async void Object_OnTapped(object sender, EventArgs e)
        {
            var vm = (PointArretCreateViewModel)this.BindingContext;
            // A null or empty list makes the comparison false, so the entry gets focus instead of
            // the selection page opening.
            if (vm.ObjectList?.Any() == true)
            {
                this.ObjetEntry.UnfocusElement();
                await this.Navigation.PushModalAsync(new SelectBranchementPointArretObject(vm));
            }
            else
            {
                this.ObjetEntry.FocusElement();
            }
        }
    }
}
