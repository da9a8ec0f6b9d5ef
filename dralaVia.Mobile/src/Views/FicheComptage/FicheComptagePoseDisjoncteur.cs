/*
 * Builds the circuit-breaker fitting popup page entirely in code as a two-row grid. The top row
 * stacks tabs that summarise values from earlier steps, and the bottom row scrolls the current
 * step's content followed by a next button. Each tab and each step section gets its visibility
 * from a binding on CurrentStep, with the step passed as converter parameter, so what shows
 * follows the bound CurrentStep value. The input controls are kept in members such as
 * ConstructeurElement and IdentifiantElement, which are assigned only inside InitializeComponent.
 * GetResource resolves colours, margins, styles and converters, checking the page's own resources
 * before the application's.
 */
using dralaVia.Mobile.Models;
using dralaVia.Mobile.Views.CustomElements;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.CustomViews.FicheComptage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.FicheComptage {
    public partial class FicheComptagePoseDisjoncteur : PopupPageFicheComptage {
        /// <summary>
        /// Creates every view, binding and event subscription of the page, then hands the finished
        /// grid to the popup base as its content. All binding paths here are plain strings, so they
        /// resolve against whatever BindingContext the page is given, and a misspelt path simply
        /// shows nothing instead of failing. Every GetResource call runs during this method, so
        /// each key it uses must already be resolvable at this point.
        /// </summary>
        void InitializeComponent ()
        {
            Title = "Pose d'un disjoncteur";
            BackgroundColor = Color.White;

            // The first row is Auto so it takes only the height of the visible tabs, and the
            // second row is Star so the scrollable step content fills all remaining height.
            var layoutGrid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
            layoutGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
            layoutGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });

            // Step tabs
            var tabsLayout = new StackLayout { Spacing = 0 };
            Grid.SetRow (tabsLayout, 0);

            // Each step tab carries LinkedStep so the shared ToEtape_OnTapped handler can tell
            // from the sender which step was tapped.
            var constructeurTab = new TabView {
                BackgroundColor = GetResource<Color> ("InactiveTabBackground"),
                HasTop = true,
                LinkedStep = FormStep.Etape1,
            };
            // StringFormat wraps the bound value, so a ConstructeurNom of "ABB" displays as
            // "Constructeur : ABB".
            constructeurTab.SetBinding (TabView.TextProperty, new Binding ("ConstructeurNom", stringFormat: "Constructeur : {0}"));
            // Tab visibility goes through EnumToVisibleIfBetterConverter with the tab's own step
            // as parameter, unlike the step sections below, which use EnumToVisibleConverter.
            constructeurTab.SetBinding (VisualElement.IsVisibleProperty, new Binding ("CurrentStep",
                converter: GetResource<IValueConverter> ("EnumToVisibleIfBetterConverter"), converterParameter: FormStep.Etape1));
            constructeurTab.Tapped += ToEtape_OnTapped;
            tabsLayout.Children.Add (constructeurTab);

            // Only LinkedStep is set on this tab, so it keeps TabView's default background, tab
            // colour and HasTop, unlike the other step tabs.
            var identifiantTab = new TabView {
                LinkedStep = FormStep.Etape2,
            };
            identifiantTab.SetBinding (TabView.TextProperty, new Binding ("Identifiant", stringFormat: "Identifiant : {0}"));
            identifiantTab.SetBinding (VisualElement.IsVisibleProperty, new Binding ("CurrentStep",
                converter: GetResource<IValueConverter> ("EnumToVisibleIfBetterConverter"), converterParameter: FormStep.Etape2));
            identifiantTab.Tapped += ToEtape_OnTapped;
            tabsLayout.Children.Add (identifiantTab);

            var emplacementTab = new TabView {
                BackgroundColor = GetResource<Color> ("InactiveTabBackground"),
                TabColor = Color.White,
                HasTop = true,
                LinkedStep = FormStep.Etape3,
            };
            // The converter runs first and StringFormat is applied to its output, so the enum's
            // description text, not its raw name, ends up after "Emplacement : ".
            emplacementTab.SetBinding (TabView.TextProperty, new Binding ("TypeEmplacement",
                converter: GetResource<IValueConverter> ("EnumToDescriptionConverter"), stringFormat: "Emplacement : {0}"));
            emplacementTab.SetBinding (VisualElement.IsVisibleProperty, new Binding ("CurrentStep",
                converter: GetResource<IValueConverter> ("EnumToVisibleIfBetterConverter"), converterParameter: FormStep.Etape3));
            emplacementTab.Tapped += ToEtape_OnTapped;
            tabsLayout.Children.Add (emplacementTab);

            var nbPoleTab = new TabView {
                BackgroundColor = GetResource<Color> ("InactiveTabBackground"),
                TabColor = Color.White,
                HasTop = true,
                LinkedStep = FormStep.Etape4,
            };
            nbPoleTab.SetBinding (TabView.TextProperty, new Binding ("TypeNbPole",
                converter: GetResource<IValueConverter> ("EnumToDescriptionConverter"), stringFormat: "Nombre de pôles : {0}"));
            nbPoleTab.SetBinding (VisualElement.IsVisibleProperty, new Binding ("CurrentStep",
                converter: GetResource<IValueConverter> ("EnumToVisibleIfBetterConverter"), converterParameter: FormStep.Etape4));
            nbPoleTab.Tapped += ToEtape_OnTapped;
            tabsLayout.Children.Add (nbPoleTab);

            var reglageTab = new TabView {
                BackgroundColor = GetResource<Color> ("InactiveTabBackground"),
                TabColor = Color.White,
                HasTop = true,
                LinkedStep = FormStep.Etape5,
            };
            reglageTab.SetBinding (TabView.TextProperty, new Binding ("TypeReglage",
                converter: GetResource<IValueConverter> ("EnumToDescriptionConverter"), stringFormat: "Réglage : {0}"));
            reglageTab.SetBinding (VisualElement.IsVisibleProperty, new Binding ("CurrentStep",
                converter: GetResource<IValueConverter> ("EnumToVisibleIfBetterConverter"), converterParameter: FormStep.Etape5));
            reglageTab.Tapped += ToEtape_OnTapped;
            tabsLayout.Children.Add (reglageTab);

            // This tab has no LinkedStep, no text and no Tapped handler. Its visibility binding
            // uses Etape1 as parameter, the same condition as the constructor tab, so the two
            // appear and disappear together.
            var closingTab = new TabView {
                BackgroundColor = GetResource<Color> ("InactiveTabBackground"),
                TabColor = Color.White,
                HasTop = true,
                NoText = true,
            };
            closingTab.SetBinding (VisualElement.IsVisibleProperty, new Binding ("CurrentStep",
                converter: GetResource<IValueConverter> ("EnumToVisibleIfBetterConverter"), converterParameter: FormStep.Etape1));
            tabsLayout.Children.Add (closingTab);

            layoutGrid.Children.Add (tabsLayout);

            // Step content
            var scrollView = new ScrollView { Padding = new Thickness (10) };
            Grid.SetRow (scrollView, 1);
            var contentLayout = new StackLayout ();

            // Step 1: manufacturer
            var constructeurLayout = new StackLayout ();
            // Step sections use EnumToVisibleConverter with their own step as parameter. With the
            // tabs as they stand, Etape1 to Etape6 each have a section here.
            constructeurLayout.SetBinding (VisualElement.IsVisibleProperty, new Binding ("CurrentStep",
                converter: GetResource<IValueConverter> ("EnumToVisibleConverter"), converterParameter: FormStep.Etape1));
            var constructeurLabel = new FcFieldLabel ();
            constructeurLabel.SetValue (FcFieldLabel.TextProperty, "Constructeur");
            constructeurLayout.Children.Add (constructeurLabel);

            // Items come from ConstructeurList and the selection is bound to SelectedConstructeur.
            // The member is kept so code outside this method can reach the control, and its
            // AutomationId lets UI tests locate it.
            ConstructeurElement = new SurroundedDropdownList {
                AutomationId = "FicheComptage_ConstructeurElement",
                Margin = GetResource<Thickness> ("FcValuesBlockMargin"),
            };
            ConstructeurElement.SetBinding (SurroundedDropdownList.ItemsProperty, "ConstructeurList");
            ConstructeurElement.SetBinding (SurroundedDropdownList.SelectedItemProperty, "SelectedConstructeur");
            ConstructeurElement.SetValue (SurroundedDropdownList.PlaceholderProperty, "Constructeur");
            // Besides the SelectedItem binding, ValueChanged calls Constructeur_OnValueChanged, so
            // a selection triggers both the binding update and this handler.
            ConstructeurElement.ValueChanged += Constructeur_OnValueChanged;
            constructeurLayout.Children.Add (ConstructeurElement);
            contentLayout.Children.Add (constructeurLayout);

            // Step 2: identifier and key
            var identifiantLayout = new StackLayout ();
            identifiantLayout.SetBinding (VisualElement.IsVisibleProperty, new Binding ("CurrentStep",
                converter: GetResource<IValueConverter> ("EnumToVisibleConverter"), converterParameter: FormStep.Etape2));
            var identifiantLabel = new FcFieldLabel ();
            identifiantLabel.SetValue (FcFieldLabel.TextProperty, "Identifiant et clé");
            identifiantLayout.Children.Add (identifiantLabel);

            IdentifiantElement = new SurroundedEntry {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "FicheComptage_IdentifiantElement",
                Margin = GetResource<Thickness> ("FcValuesBlockMargin"),
            };
            IdentifiantElement.SetBinding (SurroundedElement.TextProperty, "Identifiant");
            IdentifiantElement.SetValue (SurroundedElement.PlaceholderProperty, "Identifiant");
            // The identifier entry's MaxLength is set to 12, while the key entry below gets 2. The
            // two values travel separately, bound to Identifiant and IdentifiantCle.
            IdentifiantElement.SetValue (SurroundedElement.MaxLengthProperty, 12);
            IdentifiantElement.ValueChanged += Identifiant_OnValueChanged;
            identifiantLayout.Children.Add (IdentifiantElement);

            IdentifiantCleElement = new SurroundedEntry {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "FicheComptage_IdentifiantCleElement",
                Margin = GetResource<Thickness> ("FcValuesBlockMargin"),
            };
            IdentifiantCleElement.SetBinding (SurroundedElement.TextProperty, "IdentifiantCle");
            IdentifiantCleElement.SetValue (SurroundedElement.PlaceholderProperty, "Clé");
            IdentifiantCleElement.SetValue (SurroundedElement.MaxLengthProperty, 2);
            // A numeric keyboard is requested for the two-character key, though MaxLength and
            // Keyboard alone do not stop non-digit text arriving through the binding.
            IdentifiantCleElement.SetValue (SurroundedElement.KeyboardProperty, Keyboard.Numeric);
            IdentifiantCleElement.ValueChanged += IdentifiantCle_OnValueChanged;
            identifiantLayout.Children.Add (IdentifiantCleElement);

            ScanButton = new ScanButton {
                AutomationId = "FicheComptage_BarCodeDisjoncteurPoseButtonId",
            };
            ScanButton.SetValue (ScanButton.TextMsgProperty, "SCAN de l'Identifiant du Disjoncteur Posé");
            // A completed scan goes to SetRawScannedIdentifiant rather than through the entry's
            // binding, so scanned values take a separate path from typed ones.
            ScanButton.ScanDone += SetRawScannedIdentifiant;
            identifiantLayout.Children.Add (ScanButton);
            contentLayout.Children.Add (identifiantLayout);

            // Step 3: location and accessibility
            var emplacementLayout = new StackLayout ();
            emplacementLayout.SetBinding (VisualElement.IsVisibleProperty, new Binding ("CurrentStep",
                converter: GetResource<IValueConverter> ("EnumToVisibleConverter"), converterParameter: FormStep.Etape3));
            var emplacementLabel = new FcFieldLabel ();
            emplacementLabel.SetValue (FcFieldLabel.TextProperty, "Situation physique");
            emplacementLayout.Children.Add (emplacementLabel);

            TypeEmplacementElement = new SurroundedDropdownList {
                AutomationId = "FicheComptage_TypeEmplacementElement",
                Margin = GetResource<Thickness> ("FcValuesBlockMargin"),
            };
            TypeEmplacementElement.SetBinding (SurroundedDropdownList.ItemsProperty, "TypeEmplacementList");
            TypeEmplacementElement.SetBinding (SurroundedDropdownList.SelectedItemProperty, "SelectedTypeEmplacement");
            TypeEmplacementElement.SetValue (SurroundedDropdownList.PlaceholderProperty, "Emplacement");
            TypeEmplacementElement.ValueChanged += TypeEmplacement_OnValueChanged;
            emplacementLayout.Children.Add (TypeEmplacementElement);

            var accessibleLabel = new Label {
                Text = "Est-ce accessible ?",
                HorizontalOptions = LayoutOptions.Start,
                TextColor = GetResource<Color> ("H2BlueColor"),
            };
            emplacementLayout.Children.Add (accessibleLabel);

            // Both radio items bind SelectedKey to the same IsAccessible path and differ only in
            // Key, taken from the TrueKey and FalseKey resources.
            var ouiRadio = new RadioItemView {
                Text = GetResource<string> ("OuiText"),
            };
            ouiRadio.SetBinding (RadioButtonBase.SelectedKeyProperty, "IsAccessible");
            ouiRadio.SetValue (RadioButtonBase.KeyProperty, GetResource<object> ("TrueKey"));
            emplacementLayout.Children.Add (ouiRadio);

            var nonRadio = new RadioItemView {
                Text = GetResource<string> ("NonText"),
            };
            nonRadio.SetBinding (RadioButtonBase.SelectedKeyProperty, "IsAccessible");
            nonRadio.SetValue (RadioButtonBase.KeyProperty, GetResource<object> ("FalseKey"));
            emplacementLayout.Children.Add (nonRadio);
            contentLayout.Children.Add (emplacementLayout);

            // Step 4: number of poles
            var nbPoleLayout = new StackLayout ();
            nbPoleLayout.SetBinding (VisualElement.IsVisibleProperty, new Binding ("CurrentStep",
                converter: GetResource<IValueConverter> ("EnumToVisibleConverter"), converterParameter: FormStep.Etape4));
            var nbPoleLabel = new FcFieldLabel ();
            nbPoleLabel.SetValue (FcFieldLabel.TextProperty, "Nombre de pôles");
            nbPoleLayout.Children.Add (nbPoleLabel);

            TypeNbPoleElement = new SurroundedDropdownList {
                AutomationId = "FicheComptage_TypeNbPoleElement",
                Margin = GetResource<Thickness> ("FcValuesBlockMargin"),
            };
            TypeNbPoleElement.SetBinding (SurroundedDropdownList.ItemsProperty, "TypeNbPoleList");
            TypeNbPoleElement.SetBinding (SurroundedDropdownList.SelectedItemProperty, "SelectedTypeNbPole");
            TypeNbPoleElement.SetValue (SurroundedDropdownList.PlaceholderProperty, "Nombre de pôles");
            TypeNbPoleElement.ValueChanged += TypeNbPole_OnValueChanged;
            nbPoleLayout.Children.Add (TypeNbPoleElement);
            contentLayout.Children.Add (nbPoleLayout);

            // Step 5: rating and setting
            var calibreLayout = new StackLayout ();
            calibreLayout.SetBinding (VisualElement.IsVisibleProperty, new Binding ("CurrentStep",
                converter: GetResource<IValueConverter> ("EnumToVisibleConverter"), converterParameter: FormStep.Etape5));
            var calibreLabel = new FcFieldLabel ();
            calibreLabel.SetValue (FcFieldLabel.TextProperty, "Calibre");
            calibreLayout.Children.Add (calibreLabel);

            // Step 5 holds two dropdowns, calibre and setting, yet its tab's text is bound only to
            // TypeReglage.
            TypeCalibreElement = new SurroundedDropdownList {
                AutomationId = "FicheComptage_TypeCalibreElement",
                Margin = GetResource<Thickness> ("FcValuesBlockMargin"),
            };
            TypeCalibreElement.SetBinding (SurroundedDropdownList.ItemsProperty, "TypeCalibreList");
            TypeCalibreElement.SetBinding (SurroundedDropdownList.SelectedItemProperty, "SelectedTypeCalibre");
            TypeCalibreElement.SetValue (SurroundedDropdownList.PlaceholderProperty, "Calibre");
            TypeCalibreElement.ValueChanged += TypeCalibre_OnValueChanged;
            calibreLayout.Children.Add (TypeCalibreElement);

            var reglageLabel = new FcFieldLabel ();
            reglageLabel.SetValue (FcFieldLabel.TextProperty, "Réglage");
            calibreLayout.Children.Add (reglageLabel);

            TypeReglageElement = new SurroundedDropdownList {
                AutomationId = "FicheComptage_TypeReglageElement",
                Margin = GetResource<Thickness> ("FcValuesBlockMargin"),
            };
            TypeReglageElement.SetBinding (SurroundedDropdownList.ItemsProperty, "TypeReglageList");
            TypeReglageElement.SetBinding (SurroundedDropdownList.SelectedItemProperty, "SelectedTypeReglage");
            TypeReglageElement.SetValue (SurroundedDropdownList.PlaceholderProperty, "Réglage");
            TypeReglageElement.ValueChanged += TypeReglage_OnValueChanged;
            calibreLayout.Children.Add (TypeReglageElement);
            contentLayout.Children.Add (calibreLayout);

            // Step 6: protection type
            var protectionLayout = new StackLayout ();
            protectionLayout.SetBinding (VisualElement.IsVisibleProperty, new Binding ("CurrentStep",
                converter: GetResource<IValueConverter> ("EnumToVisibleConverter"), converterParameter: FormStep.Etape6));
            var protectionLabel = new FcFieldLabel ();
            protectionLabel.SetValue (FcFieldLabel.TextProperty, "Nature de la protection");
            protectionLayout.Children.Add (protectionLabel);

            var protectionValuesLayout = new StackLayout ();
            // The protection dropdown sits in its own inner StackLayout instead of going straight
            // into protectionLayout.
            TypeNatureProtectionElement = new SurroundedDropdownList {
                AutomationId = "FicheComptage_TypeNatureProtectionElement",
                Margin = GetResource<Thickness> ("FcValuesBlockMargin"),
            };
            TypeNatureProtectionElement.SetBinding (SurroundedDropdownList.ItemsProperty, "TypeNatureProtectionList");
            TypeNatureProtectionElement.SetBinding (SurroundedDropdownList.SelectedItemProperty, "SelectedTypeNatureProtection");
            TypeNatureProtectionElement.SetValue (SurroundedDropdownList.PlaceholderProperty, "Nature protection");
            TypeNatureProtectionElement.ValueChanged += TypeNatureProtection_OnValueChanged;
            protectionValuesLayout.Children.Add (TypeNatureProtectionElement);
            protectionLayout.Children.Add (protectionValuesLayout);
            contentLayout.Children.Add (protectionLayout);

            // Next button
            var buttonLayout = new StackLayout {
                Margin = GetResource<Thickness> ("FcInstructionLabelMargin"),
                VerticalOptions = LayoutOptions.EndAndExpand,
            };
            // There is a single next button for all steps. Its Clicked handler ToNextStep is what
            // is wired here, and its label is not fixed but bound.
            var nextButton = new Button {
                AutomationId = "FicheComptage_Next",
                Style = GetResource<Style> ("ButtonAccent"),
            };
            // The binding path is NextButonText as written, so the bound property must carry
            // exactly that name for any label to appear.
            nextButton.SetBinding (Button.TextProperty, "NextButonText");
            nextButton.Clicked += ToNextStep;
            buttonLayout.Children.Add (nextButton);
            contentLayout.Children.Add (buttonLayout);

            scrollView.Content = contentLayout;
            layoutGrid.Children.Add (scrollView);

            // The grid is passed through PopupPage.PageContentProperty rather than Content, and
            // only after every child has been added.
            SetValue (PopupPage.PageContentProperty, layoutGrid);
        }

        /// <summary>
        /// Casts the looked-up object to T. For value types such as Color or Thickness the stored
        /// object must be exactly that type, since unboxing a different type throws
        /// InvalidCastException.
        /// </summary>
        T GetResource<T> (string key)
        {
            // Resources may be null while the page is being built, so it is tested before
            // TryGetValue. A key found here hides an application-level entry of the same name.
            if (Resources != null && Resources.TryGetValue (key, out var value))
                return (T)value;
            // Fallback to the application dictionary. Its indexer throws KeyNotFoundException when
            // the key is absent there too, so an unknown key makes InitializeComponent fail.
            return (T)Application.Current.Resources[key];
        }
    }
}
