/*
 * Lets the user choose a Marquage Piquetage type (Etude or Travaux) on a shared view model, then
 * go on to the reference page. The two tap handlers only set TypeMP. Valider refuses an undefined
 * type with a warning. Otherwise it calls SetTypeMP and swaps this page for
 * MarquagePiquetage_ReferenceGU in the navigation stack.
 */
namespace dralaVia.Mobile.Views.MarquagePiquetage {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using System;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarquagePiquetage_TypeMP : global::dralaVia.Mobile.Views.ContentPageBase {
        
        /// <summary>
        /// Backing flag for TapLock, which stops Valider_OnClicked from running again while a
        /// validation is in progress.
        /// </summary>
        private bool _tapLock;
        
        public override bool TapLock {
            
            get {
                return this._tapLock;
            }
            
            protected set {
                if (_tapLock != value) {
                    _tapLock = value;
                    OnPropertyChanged("TapLock");
                }
            }
        }
        /// <summary>
        /// AffaireId, NumeroAffaire, _id and CanValid are only forwarded to the reference page.
        /// </summary>
        private int AffaireId {
            get;
        }
        
        private string NumeroAffaire {
            get;
        }
        
        private int? _id {
            get;
        }
        
        private bool CanValid {
            get;
        }

        private dralaVia.Mobile.ViewModels.MarquagePiquetage.MarquagePiquetageHomeViewModel _viewModel;

        private dralaVia.Mobile.ViewModels.MarquagePiquetage.MarquagePiquetageHomeViewModel _vm
        {
            get { return _viewModel; }
            set
            {
                // Same instance: no change notification is raised.
                if (Equals(_viewModel, value))
                    return;
                _viewModel = value;
                OnPropertyChanged(nameof(_vm));
            }
        }

        public MarquagePiquetage_TypeMP(dralaVia.Mobile.ViewModels.MarquagePiquetage.MarquagePiquetageHomeViewModel vm, int affaireId, string numeroAffaire, int? id, bool canValid) {
            this.AffaireId = affaireId;
            this.NumeroAffaire = numeroAffaire;
            this._id = id;
            this.CanValid = canValid;

            this._vm = vm;
            this.Title = "Type de Marquage Piquetage";
            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against the view model. MessageBox is assigned only inside InitializeComponent, so
            // it must be read after that call.
            this.BindingContext = _vm;
            this.InitializeComponent();
            this.MessageBoxContainer = this.MessageBox;
        }
        
        public async void Etude_OnTapped(object sender, EventArgs e) {
            // The animation starts before the type is set and is awaited afterwards, so the two
            // run together.
            var animHandle = Views.Utils.AnimationHelper.TapButtonAnimation(sender);
            _vm.TypeMP = Models.TypeMarquagePiquetage.Etude;
            await animHandle;
        }
        
        public async void Travaux_OnTapped(object sender, EventArgs e) {
            var animHandle = Views.Utils.AnimationHelper.TapButtonAnimation(sender);
            _vm.TypeMP = Models.TypeMarquagePiquetage.Travaux;
            await animHandle;
        }
        
        public async void Valider_OnClicked(object sender, EventArgs e) {
            if (TapLock)
                return;
            TapLock = true;
            var animHandle = Views.Utils.AnimationHelper.TapButtonAnimation(sender);
            // On an undefined type, the lock is released before returning so the user can pick a
            // type and retry.
            if(_vm.TypeMP == Models.TypeMarquagePiquetage.NonDefini) {
                _vm.MessageBox.SetMessage(dralaVia.Mobile.Models.MessageType.Warning, "Type du Marquage Piquetage non défini", false);
                _vm.MessageBox.Visible = true;
                TapLock = false;
                return;
            }
            _vm.SetTypeMP();
            await animHandle;
            
            // Inserting the next page before this one and then popping replaces this page, so Back
            // skips it. CanWrite and IsEtude are read after SetTypeMP.
            Navigation.InsertPageBefore(new MarquagePiquetage_ReferenceGU(AffaireId, NumeroAffaire, _id, CanValid, _vm.CanWrite, _vm.IsEtude), this);
            await Navigation.PopAsync();
            TapLock = false;
        }
    }
}
