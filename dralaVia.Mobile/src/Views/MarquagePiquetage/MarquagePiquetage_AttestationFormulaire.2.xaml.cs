/*
 * Builds the attestation form in code and binds each control by property path to the page's
 * binding context. Radio and selectable controls for one question share a single bound property,
 * and each control carries the fixed key it stands for. Sections show or hide through
 * nullable-bool converters on IsMarquageByExploitant and IsMarquageDone. Styles and colours come
 * from the application resources by key. A message box in the grid's second row binds to a
 * MessageBox property.
 */
using belvaRix.Contracts.Enum.MarquagePiquetage;
using dralaVia.Mobile.Extensions;
using dralaVia.Mobile.ViewModels.MarquagePiquetage;
using dralaVia.Mobile.Views.CustomElements;
using dralaVia.Mobile.Views.CustomViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.MarquagePiquetage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarquagePiquetage_AttestationFormulaire : ContentPageBase
    {
	    public MarquagePiquetage_AttestationFormulaire ()
		{
			InitializeComponent ();
		}

        private void InitializeComponent()
        {
            Title = "Attestation";
            ControlTemplate = GetResource<ControlTemplate>("TemplateBase");
            BackgroundColor = Color.White;

            var grid = new Grid { Margin = new Thickness(5) };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var form = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 5 };

            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 19,
                FontAttributes = FontAttributes.Bold,
                TextColor = GetResource<Color>("H1BlueColor")
            };
            titleLabel.SetBinding(Label.TextProperty, "Libelle");
            form.Children.Add(titleLabel);

            form.Children.Add(CreateQuestionLabel("Le marquage doit-il être fait par l'exploitant ?", "MarquagePiquetage_Attestations_DoitEtreFaitParExploitant"));
            form.Children.Add(CreateRadio(GetResource<string>("OuiText"), "IsMarquageByExploitant", GetResource<object>("TrueKey"), "MarquagePiquetage_Attestations_FaitExploitantOui"));
            form.Children.Add(CreateRadio(GetResource<string>("NonText"), "IsMarquageByExploitant", GetResource<object>("FalseKey"), "MarquagePiquetage_Attestations_FaitExploitantNon"));

            // Shown when the operator does the marking
            var exploitantSection = new StackLayout { Orientation = StackOrientation.Vertical };
            exploitantSection.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMarquageByExploitant", converter: GetResource<IValueConverter>("NullableBoolToBoolConverter")));

            exploitantSection.Children.Add(CreateQuestionLabel("Le marquage a-t-il été réalisé ?", "MarquagePiquetage_Attestations_MarquageATilEteRealise"));
            exploitantSection.Children.Add(CreateRadio("Oui", "IsMarquageDone", GetResource<object>("TrueKey"), "MarquagePiquetage_Attestations_MarquageRealiseOui"));
            exploitantSection.Children.Add(CreateRadio("Non", "IsMarquageDone", GetResource<object>("FalseKey"), "MarquagePiquetage_Attestations_MarquageRealiseNon"));

            var marquageDoneSection = new StackLayout { Orientation = StackOrientation.Vertical };
            marquageDoneSection.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMarquageDone", converter: GetResource<IValueConverter>("NullableBoolToBoolConverter")));
            marquageDoneSection.Children.Add(CreateEntry("Nom et prénom de la personne présente", "PersonName", "MarquagePiquetage_Attestations_NomPrenomPersonnePresente", false));
            marquageDoneSection.Children.Add(CreateEntry("Numéro de téléphone", "Telephone", "MarquagePiquetage_Attestations_NumerodeTelephone", true));
            marquageDoneSection.Children.Add(CreateQuestionLabel("Un compte rendu a-t-il été remis ?", "MarquagePiquetage_Attestations_CompteRenduRemis"));
            marquageDoneSection.Children.Add(CreateRadio("Oui", "IsCompteRenduRemis", GetResource<object>("TrueKey"), "MarquagePiquetage_Attestations_CompteRenduRemisOui"));
            marquageDoneSection.Children.Add(CreateRadio("Non", "IsCompteRenduRemis", GetResource<object>("FalseKey"), "MarquagePiquetage_Attestations_CompteRenduRemisNon"));
            exploitantSection.Children.Add(marquageDoneSection);

            var warningSection = new StackLayout { Orientation = StackOrientation.Horizontal };
            warningSection.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMarquageDone", converter: GetResource<IValueConverter>("InverseNullableBoolToBoolConverter")));
            var warningIcon = new AwesomeLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                TextColor = GetResource<Color>("RedTextColor"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            warningIcon.SetValue(AwesomeLabel.IconProperty, AwesomeChar.FaExclamationTriangle);
            warningSection.Children.Add(warningIcon);
            warningSection.Children.Add(new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = GetResource<Color>("RedTextColor"),
                Text = "L'exploitant du réseau n'a pas fourni de plan de réponse à la DICT, il s'engage à marquer son réseau.\nLe marquage piquetage doit être réalisé avant le début des travaux."
            });
            exploitantSection.Children.Add(warningSection);
            form.Children.Add(exploitantSection);

            // Shown when the operator does not do the marking
            var detailSection = new StackLayout { Orientation = StackOrientation.Vertical };
            detailSection.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMarquageByExploitant", converter: GetResource<IValueConverter>("InverseNullableBoolToBoolConverter")));

            detailSection.Children.Add(CreateQuestionLabel("Quelle est la nature de l'ouvrage ? (obligatoire)", "MarquagePiquetage_Attestations_NatureOuvrage"));
            detailSection.Children.Add(CreateSelectable("Flexible", "TypeNatureOuvrageEnum", TypeNatureOuvrageEnum.Flexible, "MarquagePiquetage_Attestations_OuvrageFlexible"));
            detailSection.Children.Add(CreateSelectable("Rigide", "TypeNatureOuvrageEnum", TypeNatureOuvrageEnum.Rigide, "MarquagePiquetage_Attestations_OuvrageRigide"));
            detailSection.Children.Add(CreateSelectable("Souterrain de génie civil construit avant le 1er janvier 2011", "TypeNatureOuvrageEnum", TypeNatureOuvrageEnum.Souterrain, "MarquagePiquetage_Attestations_OuvrageSouterrain"));

            detailSection.Children.Add(CreateQuestionLabel("Quelle est la classe de précision ? (obligatoire)", "MarquagePiquetage_Attestations_QuelleEstLaClassePrecision"));
            detailSection.Children.Add(CreateSelectable("A", "TypeClassePrecisionEnum", TypeClassePrecisionEnum.A, "MarquagePiquetage_Attestations_ClassePrecisionA"));
            detailSection.Children.Add(CreateSelectable("B", "TypeClassePrecisionEnum", TypeClassePrecisionEnum.B, "MarquagePiquetage_Attestations_ClassePrecisionB"));
            detailSection.Children.Add(CreateSelectable("C", "TypeClassePrecisionEnum", TypeClassePrecisionEnum.C, "MarquagePiquetage_Attestations_ClassePrecisionC"));

            detailSection.Children.Add(CreateQuestionLabel("Quels sont les éléments marqués ?", "MarquagePiquetage_Attestations_QuelsSontLesElementsMarques"));
            detailSection.Children.Add(CreateSelectable("Axe théorique / présumé de l'ouvrage", "TypeElementsMarquesEnum", TypeElementsMarquesEnum.AxeTheorique, "MarquagePiquetage_Attestations_ElMarqAxeTheorique"));
            detailSection.Children.Add(CreateSelectable("Zone de précaution", "TypeElementsMarquesEnum", TypeElementsMarquesEnum.ZoneDePrecaution, "MarquagePiquetage_Attestations_ElMarqZoneDePrecaution"));

            detailSection.Children.Add(CreateQuestionLabel("Matérialisé avec ? (facultatif)", "MarquagePiquetage_Attestations_MaterialiseAvec"));
            detailSection.Children.Add(CreateSelectable("Traceur de chantier (aérosol à gaz propulseur ou à base aqueuse)", "TypeMaterialisationEnum", TypeMaterialisationEnum.TraceurChantier, "MarquagePiquetage_Attestations_MaterialiseTraceurChantier"));
            detailSection.Children.Add(CreateSelectable("Peinture en tube, craie de trottoir, crayon gras, marqueur feutre", "TypeMaterialisationEnum", TypeMaterialisationEnum.PeintureTubeCraieCrayon, "MarquagePiquetage_Attestations_MaterialisePeintureTubeCraieCrayon"));
            detailSection.Children.Add(CreateSelectable("Clou marqueur (pointe, rondelle), rondelle d'identification, clou d'arpentage, fiche métallique", "TypeMaterialisationEnum", TypeMaterialisationEnum.ClouMarqueurRondelle, "MarquagePiquetage_Attestations_MaterialiseClouMarqueurRondelle"));
            detailSection.Children.Add(CreateSelectable("Borne pic'jalonnette, piquet bois et piquet plastique", "TypeMaterialisationEnum", TypeMaterialisationEnum.BornePicJalonette, "MarquagePiquetage_Attestations_MaterialiseBornePicJalonette"));

            detailSection.Children.Add(CreateEntry("Longueur mètre linéaire", "LongueurMetreLineaire", "MarquagePiquetage_Attestations_LongueurMetreLineaire", true));
            detailSection.Children.Add(CreateEntry("Profondeur estimée de l'ouvrage (cm)", "ProfondeurEstimeeOuvrage", "MarquagePiquetage_Attestations_PronfondeurEstimeOuvrage", true));
            detailSection.Children.Add(CreateEntry("Profondeur réglementaire de l'ouvrage (cm)", "ProfondeurReglementaireOuvrage", "MarquagePiquetage_Attestations_ProfondeurReglementaire", true));
            detailSection.Children.Add(CreateEditor("Points singuliers éventuels", "PointSinguliersEventuels", "MarquagePiquetage_Attestations_PointsSinguliers"));
            form.Children.Add(detailSection);

            form.Children.Add(CreateEditor("Commentaires et observations", "Commentaire", "MarquagePiquetage_Attestations_CommentairesEtObservations"));

            var saveButton = new Button
            {
                Text = "Enregistrer",
                AutomationId = "MarquagePiquetage_Attestations_EnregistrerAttestations",
                Style = GetResource<Style>("ButtonAccent"),
                VerticalOptions = LayoutOptions.End
            };
            saveButton.Clicked += Button_OnClicked;
            form.Children.Add(saveButton);

            FormPanel = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 10, 0, 0),
                Content = form
            };
            grid.Children.Add(FormPanel);

            MessageBox = new MessageBox
            {
                Scale = 0,
                IsVisible = false,
                AutomationId = "MarquagePiquetage_Attestations_ErrorMessageAttestation",
                BoxColor = Color.White,
                TextColor = GetResource<Color>("ErrorTextColor")
            };
            Grid.SetRow(MessageBox, 1);
            MessageBox.SetBinding(BindableObject.BindingContextProperty, "MessageBox");
            grid.Children.Add(MessageBox);

            Content = grid;
        }

        private static T GetResource<T>(string key)
        {
            // The value is cast directly to T, so a stored value of another type throws here
            // rather than yielding a default.
            return (T)Application.Current.Resources[key];
        }

        private static Label CreateQuestionLabel(string text, string automationId)
        {
            return new Label
            {
                Text = text,
                HorizontalOptions = LayoutOptions.Start,
                AutomationId = automationId,
                TextColor = GetResource<Color>("H2BlueColor")
            };
        }

        private static RadioItemView CreateRadio(string text, string selectedKeyPath, object key, string automationId)
        {
            var radio = new RadioItemView { Text = text, AutomationId = automationId };
            // Every radio of one question binds SelectedKey to the same path and differs only by
            // the Key set on the next line.
            radio.SetBinding(RadioButtonBase.SelectedKeyProperty, selectedKeyPath);
            radio.SetValue(RadioButtonBase.KeyProperty, key);
            return radio;
        }

        private static SelectableElement CreateSelectable(string text, string selectedKeyPath, object key, string automationId)
        {
            var element = new SelectableElement { AutomationId = automationId };
            element.SetValue(SelectableElement.TextProperty, text);
            // As with CreateRadio, the whole option group shares one bound path, such as
            // TypeNatureOuvrageEnum, and the enum value passed in becomes this element's Key.
            element.SetBinding(SelectableElement.SelectedKeyProperty, selectedKeyPath);
            element.SetValue(SelectableElement.IsFlagProperty, true);
            element.SetValue(SelectableElement.FontSizeProperty, NamedSize.Medium);
            element.SetValue(Layout.PaddingProperty, new Thickness(10));
            element.SetValue(SelectableElement.KeyProperty, key);
            return element;
        }

        private static SurroundedEntry CreateEntry(string placeholder, string textPath, string automationId, bool numeric)
        {
            var entry = new SurroundedEntry { AutomationId = automationId, HorizontalOptions = LayoutOptions.FillAndExpand };
            entry.SetValue(SurroundedElement.PlaceholderProperty, placeholder);
            if (numeric)
            {
                // Only the keyboard changes for numeric fields; the bound Text stays a string.
                entry.SetValue(SurroundedElement.KeyboardProperty, Keyboard.Numeric);
            }
            entry.SetBinding(SurroundedElement.TextProperty, textPath);
            return entry;
        }

        private static SurroundedEditor CreateEditor(string placeholder, string textPath, string automationId)
        {
            var editor = new SurroundedEditor { AutomationId = automationId, HorizontalOptions = LayoutOptions.FillAndExpand };
            editor.SetBinding(SurroundedElement.TextProperty, textPath);
            editor.SetValue(SurroundedElement.PlaceholderProperty, placeholder);
            return editor;
        }
    }
}
