/*
 * Renders a card for a ControleViewModel, switching its author label and optional sub-views
 * according to the control's status each time the binding context changes. The draft completeness
 * view and the indicators view are created lazily the first time they are needed, added to the
 * layout once, and then reused and shown or hidden on later rebinds. ShowNumAffaire is a bindable
 * flag whose changes OnPropertyChanged copies onto the affaire tag's visibility.
 */
using belvaRix.Contracts.Enum;
using dralaVia.Mobile.ViewModels.Controles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Controles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ControleCardView : Grid
    {
        #region Bindable Properties

        /// <summary>
        /// Defaults to false; AffaireTag.IsVisible is only set in OnPropertyChanged, so the tag
        /// keeps its initial visibility until this value changes.
        /// </summary>
        public static readonly BindableProperty ShowNumAffaireProperty = BindableProperty.Create(
            nameof(ShowNumAffaire),
            typeof(bool),
            typeof(ControleCardView),
            false,
            BindingMode.OneWay);

        #endregion Bindable Properties

        #region Fields

        /// <summary>
        /// Stays null until a status other than Brouillon or Valide is bound, which is why Hide
        /// accepts null.
        /// </summary>
        private ControleIndicatorsView _controleIndicators;
        private DraftCompletudeView _draftCompletudeView;
        /// <summary>
        /// The AutomationId comes from the first bound view model only, so a card rebound to
        /// another model keeps the first label.
        /// </summary>
        private bool _isAutomationSet;

        #endregion Fields

        #region Constructors

        public ControleCardView()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Overrides

        protected override void OnBindingContextChanged()
        {
            if (BindingContext is ControleViewModel viewModel)
            {
                // Surtout utilisé pour les tests, permet de cibler les cards avec l'id du Libellé
                if (!_isAutomationSet)
                {
                    ContentFrame.AutomationId = viewModel.Libelle;
                    _isAutomationSet = true;
                }

                // For example, a card that was Brouillon and is then rebound to a Valide model
                // hides the draft view it built earlier, while a card that has only ever been
                // Valide never builds either view.
                switch (viewModel.Status)
                {
                    case TypeStatusControle.Brouillon:
                        AuthorTypeSpan.Text = "Contrôleur : ";
                        BuildDraft();
                        _draftCompletudeView.IsVisible = true;
                        Hide(_controleIndicators);
                        break;

                    case TypeStatusControle.Valide:
                        AuthorTypeSpan.Text = "Demandeur : ";
                        Hide(_draftCompletudeView);
                        Hide(_controleIndicators);
                        break;

                    default:
                        AuthorTypeSpan.Text = "Contrôleur : ";
                        BuildIndicators();
                        // Runs on every rebind, even when the view already exists, so the
                        // indicators always reflect the current model.
                        _controleIndicators.Update(viewModel);
                        Hide(_draftCompletudeView);
                        _controleIndicators.IsVisible = true;

                        break;
                }
            }

            base.OnBindingContextChanged();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            switch (propertyName)
            {
                case nameof(ShowNumAffaire):
                    AffaireTag.IsVisible = ShowNumAffaire;
                    break;
            }

            base.OnPropertyChanged(propertyName);
        }

        #endregion Overrides

        #region Properties

        public bool ShowNumAffaire
        {
            get => (bool)GetValue(ShowNumAffaireProperty);
            set
            {
                if (ShowNumAffaire == value) return;

                SetValue(ShowNumAffaireProperty, value);
                OnPropertyChanged(nameof(ShowNumAffaire));
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Tolerates null because either lazily built view may not exist yet.
        /// </summary>
        private static void Hide(VisualElement view)
        {
            if (view != null)
                view.IsVisible = false;
        }

        private void BuildIndicators()
        {
            // Keeps a single instance, since without this guard each rebind would append another
            // indicators view to ContentStack.
            if (_controleIndicators != null) return;

            _controleIndicators = new ControleIndicatorsView();
            ContentStack.Children.Add(_controleIndicators);
        }

        private void BuildDraft()
        {
            if (_draftCompletudeView != null) return;

            _draftCompletudeView = new DraftCompletudeView();
            // Places the draft view in InfoGrid's second column, at index 1.
            _draftCompletudeView.SetValue(ColumnProperty, 1);
            InfoGrid.Children.Add(_draftCompletudeView);
        }

        #endregion Methods
    }
}
