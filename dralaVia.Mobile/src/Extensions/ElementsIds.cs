/*
 * Collects the string identifiers that name the mobile app's screen elements, such as buttons,
 * entries, labels, lists, scroll views, activity indicators and item-count keys. They are grouped
 * page by page: login, dashboard, map search and filters, parameters, to-do pages, site checks,
 * marking and staking steps, and counting sheets. Every field is a const string, and the compiler
 * copies its value into each caller at build time, so a changed value only reaches code that is
 * rebuilt. The two static methods are the only members computed at run time: they turn enum values
 * into identifier arrays through helper extensions. The class keeps no state, and no member relies
 * on another, so there is no required call order.
 */
using belvaRix.Contracts.Enum.MarquagePiquetage;
using System.Linq;

namespace dralaVia.Mobile.Extensions
{
    /// <summary>
    /// Static and stateless, so it is never instantiated. The constants are read directly as
    /// ElementsIds.Name. Each string value, not the constant's name, is the identifier itself:
    /// renaming a constant is a code-only change, while editing its value changes the identifier
    /// that callers match against.
    /// </summary>
    public static class ElementsIds
    {
        /// <summary>
        /// The disconnect button uses the DashboardView_ prefix, like the dashboard menu buttons
        /// further down, although it is declared first.
        /// </summary>
        public const string DeconnexionButtonId = "DashboardView_Deconnecter";

        // Autocomplete
        public const string Autocomplete_Label = "Autocomplete_label";
        public const string Autocomplete_Item = "Autocomplete_item";

        // SurroundedEntry
        public const string SurroundedEntry_Entry = "SurroundedEntry_Entry";

        // Login
        public const string ConnexionDebugButtonId = "LoginView_LoginButton";
        /// <summary>
        /// Login identifiers mix the LoginView_ and Login_ prefixes. Each must be used exactly as
        /// written, because a caller comparing against LoginView_EmailEntry would not find the
        /// Login_EmailEntry element.
        /// </summary>
        public const string LoginScroll = "LoginView_LoginScroll";
        public const string LoginUserDebugEntryId = "Login_EmailEntry";
        public const string Pazzw0rdDebugEntryId = "Login_PasswordEntry";
        /// <summary>
        /// The external and internal login buttons differ only in their last segment, ExterneLogin
        /// versus InterneLogin.
        /// </summary>
        public const string LoginExterneButtonId = "LoginView_ExterneLogin";
        public const string LoginInterneButtonId = "LoginView_InterneLogin";
        /// <summary>
        /// The value is the bare view name with no element suffix, so it identifies the login page
        /// as a whole rather than one control on it.
        /// </summary>
        public const string LoginView = "LoginView";

        // VM
        public const string HomePage_Configure = "Configurer";
        /// <summary>
        /// Pairs with HomePage_Configure on the line above. The overlay has its own identifier, so
        /// it can be found separately from the configure control it belongs to.
        /// </summary>
        public const string HomePage_Configure_Overlay = "Configuration_Overlay";
        public const string HomePage_UserName = "HomPage_UserName";

        // Bandeau Offline
        public const string OfflineBar = "OfflineBar";

        // Accueil
        public const string AccueilLabelId = "DashboardView_Accueil";

        // Bloc affaire réseau
        public const string BlocAffaireAccueil = "DashboardVew_AccueilAffaireCardView";

        // Bloc affaire branchement
        public const string BlocAffaireBranchementAccueil = "DashboardVew_AccueilBranchementCardView";

        /// <summary>
        /// Holds "Configurer", the same value as HomePage_Configure. Both constants therefore point
        /// at one identifier, and editing one of them alone would make the two names refer to
        /// different elements.
        /// </summary>
        public const string ParamButtonId = "Configurer";

        /// <summary>
        /// A plain word with no page prefix, distinct from AccueilLabelId
        /// ("DashboardView_Accueil"). Code that needs the dashboard home label and code that needs
        /// this text must pick the right one of the two.
        /// </summary>
        public const string DashboardHomeText = "Accueil";

        /// <summary>
        /// "Carte" and the "Recherche" value below are single words without the MapView_ prefix
        /// their neighbours carry.
        /// </summary>
        public const string MapButtonViewId = "Carte";
        /// <summary>
        /// Identifies the overlay shown over the map's autocomplete, kept separate from the
        /// Autocomplete_ item and label identifiers at the top of the class.
        /// </summary>
        public const string MapAutocompleteOverlay = "MapAutocompleteOverlay";

        // Page Recherche Bouton
        public const string SearchButtonViewId = "Recherche";


        // search on map
        public const string SearchOnMapEntryId = "MapView_SearchOnMap";

        // search near
        public const string SearchNearEntryId = "MapView_SearchNear";

        // Recherche Avancée
        public const string AdvancedSearchButtonId = "MapView_AdvancedSearch";
        // Recherche avancé Charge de projet
        public const string MapViewAdvancedChargeProjetEntryId = "AdvancedSearchView_ChargeProjet";
        // Filter
        public const string FilterButtonId = "MapView_Filter";
        // Liste Code Rip
        public const string MapViewAdvancedRipEntryId = "AdvancedSearchView_Rip";

        // Liste Code Affaire
        public const string MapViewAdvancedNumeroAffaireEntryId = "AdvancedSearchView_NumeroAffaire";
        /// <summary>
        /// The constant names begin MapViewAdvanced while the values begin AdvancedSearchView_. The
        /// value is what identifies the element, so the AdvancedSearchView_ prefix is what matters
        /// to callers.
        /// </summary>
        public const string MapViewAdvancedRafraichirSuggestionButtonId = "AdvancedSearchView_RafraichirSuggestion";

        /// <summary>
        /// The search button on the advanced search view; the suggestion-refresh button above is a
        /// separate control on the same view.
        /// </summary>
        public const string MapViewAdvancedRechercherButtonId = "AdvancedSearchView_Rechercher";

        /// <summary>
        /// Root element of the map view, as opposed to MapRenderer below, which names the map
        /// drawing element inside it.
        /// </summary>
        public const string MapViewId = "MapView_Root";


        /// <summary>
        /// Search_AllAffaire and Search_OnlyMine name the two search-scope choices, all affaires or
        /// only the user's own.
        /// </summary>
        public const string SearchAllAffaire = "Search_AllAffaire";

        public const string SearchOnlyMine = "Search_OnlyMine";

        /// <summary>
        /// Title and subtitle labels of the map, declared as a pair under the Map_ prefix.
        /// </summary>
        public const string MapLabelTitle = "Map_LabelTitle";

        public const string MapLabelSubtitle = "Map_LabelSubtitle";

        /// <summary>
        /// Close control of the affaire card shown on the map, which uses Map_ rather than the
        /// MapView_ prefix of the selection identifiers that follow.
        /// </summary>
        public const string MapCloseAffaireCard = "Map_CloseAffaireCard";

        /// <summary>
        /// Réseau and branchement selections get separate identifiers, so each kind of selected
        /// affaire can be located on its own.
        /// </summary>
        public const string MapSelectedAffaireReseau = "MapView_SelectedAffaireReseau";
        
        public const string MapSelectedAffaireBranchement = "MapView_SelectedAffaireBranchement";

        /// <summary>
        /// Two busy indicators on the map: this one for the autocomplete refresh, the next one for
        /// the map refresh. Note that the map one's value drops the "Activity" word its constant
        /// name carries.
        /// </summary>
        public const string MapActivityIsAutocompleteRefreshingId = "MapView_ActivityIsAutocompleteRefreshing";

        public const string MapActivityIsMapRefreshingId = "MapView_MapRefreshing";
        /// <summary>
        /// Identifies the element that renders the map inside MapView_Root.
        /// </summary>
        public const string MapRenderer = "MapView_MapRenderer";

        /// <summary>
        /// The direction, update-position and validate-position buttons all live under the MapView_
        /// prefix and differ only in their final segment.
        /// </summary>
        public const string MapShowDirectionButton = "MapView_ShowDirectionButton";

        public const string MapUpdatePositionButton = "MapView_UpdatePositionButton";

        public const string MapValidatePositionButton = "MapView_ValidatePositionButton";

        /// <summary>
        /// Filter list items for the two affaire kinds, réseau and branchement, mirroring the two
        /// map selection identifiers above.
        /// </summary>
        public const string FiltersAffaireReseauItem = "Filters_AffaireReseauItem";
        public const string FiltersAffaireBranchementItem = "Filters_AffaireBranchementItem";

        /// <summary>
        /// Apply and reset actions of the filter panel.
        /// </summary>
        public const string FiltersApply  = "Filters_Apply";
        public const string FiltersReset = "Filters_Reset";

        // [Menu]Page Paramètres Bouton
        public const string PreferencesButtonId = "DashboardView_Preferences";
        // [Menu]Page Espace UT Bouton
        public const string EspaceUtButtonId = "DashboardView_EspaceUt";
        // [Menu]Page Aide bouton
        public const string AideButtonId = "DashboardView_Aide";

        // Synchro données and Frequence
        public const string SynchroDonneesLabelId = "ParametersView_SynchroDonnees";

        /// <summary>
        /// Parameters view controls for sync frequency, download condition and immediate sync.
        /// </summary>
        public const string FreqSynchroId = "ParametersView_FreqSynchro";
        /// <summary>
        /// This value joins ParametersView and ConditionTelechargement with no underscore, unlike
        /// the two lines around it. It has to be used exactly in that form.
        /// </summary>
        public const string ConditionTelechargementId = "ParametersViewConditionTelechargement";
        /// <summary>
        /// Button that starts a synchronisation right away, next to the frequency and condition
        /// settings.
        /// </summary>
        public const string SynchroniserMaintenantId = "ParametersView_SynchroniserMaintenant";

        /// <summary>
        /// StorageView_ identifiers cover the storage summary and the per-affaire storage section.
        /// </summary>
        public const string ResumeId = "StorageView_Resume";

        /// <summary>
        /// Storage entry listing affaires, under the same StorageView_ prefix as the summary above.
        /// </summary>
        public const string AffairesParamId = "StorageView_Affaires";

        /// <summary>
        /// Each sync setting has a page identifier and a radio identifier: this page pairs with
        /// ParametersSyncRadio, and the condition page with ParametersSyncConditionRadio.
        /// </summary>
        public const string ParametersSyncPage = "Parameters_SyncPage";

        /// <summary>
        /// Radio choice on the sync frequency page.
        /// </summary>
        public const string ParametersSyncRadio = "Parameters_SyncRadio";

        /// <summary>
        /// Page that holds the sync-condition choices.
        /// </summary>
        public const string ParametersSyncConditionPage = "Parameters_SyncConditionPage";

        /// <summary>
        /// Radio choice on the sync-condition page.
        /// </summary>
        public const string ParametersSyncConditionRadio = "Parameters_SyncConditionRadio";

        // Delete All (Right)
        public const string ParametersStorageDeleteAll = "ParametersStorageDeleteAll";

        /// <summary>
        /// Deletes documents only, as distinct from ParametersStorageDeleteAll above. Neither value
        /// has an underscore separator.
        /// </summary>
        public const string ParametersStorageDeleteDocuments = "ParametersStorageDeleteDocuments";

        // [Menu]Page Tous Bouton
        public const string ATraiterLabelId = "À traiter";

        /// <summary>
        /// Bouton permettant d'acceder à la page des points d'arret
        /// </summary>
        public const string ATraiterPointArretTagId = "DashboardView_ATraiterPointDarret";

        /// <summary>
        /// Bouton permettant d'acceder à la page des contacts
        /// </summary>
        public const string ATraiterContactTagId = "DashboardView_ATraiterContact";

        /// <summary>
        /// Bouton permettant d'acceder à la page des contrèles de chantier
        /// </summary>
        public const string ATraiterControleTagId = "DashboardView_ATraiterControle";

        /// <summary>
        /// Bouton permettant d'acceder à la page des marquages et piquetages
        /// </summary>
        public const string ATraiterMarquagePiquetageTagId = "DashboardView_ATraiterMarquagePiquetage";

        /// <summary>
        /// Identifiers for the contact page switch and its busy indicator, both under the
        /// ATraiterContact_ prefix.
        /// </summary>
        public const  string ATraiterPageContactsSwitchId = "ATraiterContact_ContactSwitch";
        public const string ATraiterPageActivityIndicator = "ATraiterContact_ActivityIndicator";
        /// <summary>
        /// Count keys, one per to-do page, all ending in _ItemCount: Pa, Contact, MarquagePiquetage
        /// and ControleChantier. They identify an item count rather than a control.
        /// </summary>
        public const string ATraiterPaCountKey = "ATraiterPaPage_ItemCount";
        public const string ATraiterContactCountKey = "ATraiterContactPage_ItemCount";
        /// <summary>
        /// Count key for the marquage-piquetage to-do page.
        /// </summary>
        public const string ATraiterMarquagePiquetageCountKey = "ATraiterMarquagePiquetagePage_ItemCount";
        /// <summary>
        /// Count key for the site-check to-do page, the last of the four _ItemCount keys.
        /// </summary>
        public const string ATraiterControleChantierCountKey = "ATraiterControleChantierPage_ItemCount";

        // [Menu]Page Affaire
        public const string AffairesLabelId = "DashboardView_AffairesLabel";

        // ItemLibelle numéroAffaire reseau et affaire branchement
        public const string NumeroAffaireLibelId = "AffaireCardStrippedView_NumeroAffaire";

        // Selecteur réseau
        public const string ReseauSelectId = "DashboardView_ReseauSelect";

        // Selecteur Branchement
        public const string BranchementSelectId = "DashboardView_BranchementSelect";


        // Bloc Affaire dans Select Branchement
        public const string BranchementBlocAffaires = "Branchement";

        //PJ bouton Affaire Branchement
        public const string AffaireBranchementPieceJointeButton = "AffaireBranchement_PiecesJointesButton";

        // Bouton liste intervenant
        public const string ListeIntervenantsId = "AffaireApercuView_ListesIntervenantsButton";

        // Boutons Tabs(Page affaire)
        public const string ApercuAffButtonId = "AffaireTabbedPage_ApercuButton";
        /// <summary>
        /// Affaire tab buttons share the AffaireTabbedPage_ prefix: apercu, contact and point
        /// d'arrêt.
        /// </summary>
        public const string ContactAffButtonId = "AffaireTabbedPage_ContactButton";
        /// <summary>
        /// Tab button for the points d'arrêt, the third AffaireTabbedPage_ identifier.
        /// </summary>
        public const string PointArretAffButtonId = "AffaireTabbedPage_PointdarretButton";

        // Telecharger Doc
        public const string TelechargerDocButtonId = "AffaireApercuView_TelechargerLabelButton";

        /// <summary>
        /// Documentation label and its "see all" button belong to the affaire overview, like the
        /// download button above.
        /// </summary>
        public const string DocumentationLabelId = "AffaireApercuView_DocumentationLabel";

        /// <summary>
        /// The value ends in VoirTousLesDocuments, while the constant name says ToutVoir; callers
        /// must use the value.
        /// </summary>
        public const string DocumentationToutVoirButtonId = "AffaireApercuView_VoirTousLesDocuments";

        // PageSaisi contact/Arret
        public const string DynamicContactArretButtonId = "ToDoListContentView_ButtonDynamique";
        public const string SaisiContactArretActivityIndicatorId = "ToDoChooseView_ActivityIndicator";
        /// <summary>
        /// Block for choosing the step on the choose view.
        /// </summary>
        public const string BlocEtapeArretContactButtonId = "ToDoChooseView_BlocEtapeArretContact";

        /// <summary>
        /// Recipient, copy recipient and subject fields of the add view. Each one is a separate
        /// identifier, so each field is located on its own.
        /// </summary>
        public const string SaisiContactArretDestinataireEntryId = "ToDoAddView_SaisiContactArretDestinataire";

        /// <summary>
        /// Copy recipient field of the add view.
        /// </summary>
        public const string SaisiContactArretDestinataireCcEntryId = "ToDoAddView_SaisiContactArretDestinataireCc";

        /// <summary>
        /// Subject field of the add view.
        /// </summary>
        public const string SaisiContactArretObjetEntryId = "ToDoAddView_SaisiContactArretObjet";

        public const string SaisiArretProblemeASignalerEntryId = "ToDoAddView_SaisiArretProbleme";

        /// <summary>
        /// Proposed-solution field, the companion of the problem field above.
        /// </summary>
        public const string SaisiArretSolutionProposeEntryId = "ToDoAddView_SaisiArretSolutionPropose";

        /// <summary>
        /// Message box of the add view, shared by the contact and stop cases.
        /// </summary>
        public const string SaisiContactArretMessageEntryId = "ToDoAddView_SaisiContactArretMessageBox";

        /// <summary>
        /// Take-a-photo and attach-a-file buttons of the same add view.
        /// </summary>
        public const string SaisiContactArretPrendreUnePhotoButtonId = "ToDoAddView_SaisiContactArretPrendreUnePhoto";
        /// <summary>
        /// Attach-a-file button, next to the photo button.
        /// </summary>
        public const string SaisiContactArretJoindreUnePieceJointeButtonId = "ToDoAddView_SaisiContactArretJoindreUnePieceJointe";

        /// <summary>
        /// One identifier serves the final action, which the value calls SignalerOuEnvoyer, so the
        /// same element is found whichever label the flow gives it.
        /// </summary>
        public const string SaisiArretSignalerCePointDarretEnvoyerButtonId = "ToDoAddView_SaisiContactArretSignalerOuEnvoyer";

        /// <summary>
        /// A generic validation-error identifier with no page prefix. Any page that uses it shares
        /// this one value.
        /// </summary>
        public const string ErrorValidation = "ErrorValidation";

        public const string EtapeChoosePointArretActivityIndicatorId = "PointArretEtapeChooseView_ActivityIndicator";

        // Controle Chantier
        public const string ControleChantierButtonId = "Affaire_BtnControleChantier";
        /// <summary>
        /// Card, label and step identifiers of the site-check flow carry no page prefix and are
        /// named after the step they belong to.
        /// </summary>
        public const string ControleChantierCard = "ControleChantierCard";
        /// <summary>
        /// Label field on step 1 of a new site check.
        /// </summary>
        public const string NewControleChantierLibelle = "NewControleChantierStep1Libelle";
        // Contrôle chantier Step 1
        public const string NewControleChantierStep1Next = "NewControleChantierStep1Next";
        // Contrôle chantier Step 2
        public const string NewControleChantierStep2Page = "NewControleChantierStep2Page";
        /// <summary>
        /// Step 2 has both a page identifier and a next button; steps 1 and 3 only have their next
        /// buttons here.
        /// </summary>
        public const string NewControleChantierStep2Next = "NewControleChantierStep2Next";
        // Contrôle chantier Step 3
        public const string NewControleChantierStep3Next = "NewControleChantierStep3Next";
        /// <summary>
        /// Step 3 lists, for contributors, tranches, gammes and niveaux, each identified on its
        /// own.
        /// </summary>
        public const string NewControleChantierContributors = "NewControleChantierContributors";
        /// <summary>
        /// Tranches list on step 3.
        /// </summary>
        public const string NewControleChantierTranches = "NewControleChantierTranches";
        /// <summary>
        /// Gammes list on step 3.
        /// </summary>
        public const string NewControleChantierGammes = "NewControleChantierGammes";
        /// <summary>
        /// Niveaux list on step 3.
        /// </summary>
        public const string NewControleChantierNiveaux = "NewControleChantierNiveaux";
        // Page de bottomsheet du choix du valideur
        public const string ControleChantierValideurItem = "ControleChantierValideurItem";
        /// <summary>
        /// Validator bottom sheet: select one validator item, send with that validator, or open the
        /// selection from the step page.
        /// </summary>
        public const string ControleChantierSelectValideur = "ControleChantierSelectValideur";
        /// <summary>
        /// Sends the site check with the chosen validator.
        /// </summary>
        public const string ControleChantierSendWithValideur = "ControleChantierSendWithValideur";
        /// <summary>
        /// Opens the validator selection from the step page.
        /// </summary>
        public const string ControleChantierGoToValideurSelection = "ControleChantierGoToValideurSelection";
        /// <summary>
        /// Draft save, delete and busy indicator of the site-check flow.
        /// </summary>
        public const string ControleChantierSaveDraft = "ControleChantierSaveDraft";
        /// <summary>
        /// Deletes the site check.
        /// </summary>
        public const string ControleChantierDelete = "ControleChantierDelete";
        /// <summary>
        /// Busy indicator of the site-check flow.
        /// </summary>
        public const string ControleChantierActivityIndicator = "ControleChantierActivityIndicator";
        // Controle chantier Step Question
        public const string ControleChantierItem = "ControleChantierItem";
        /// <summary>
        /// The three answer choices of a question item, conforme, non conforme and non observé,
        /// each with its own identifier.
        /// </summary>
        public const string ControleChantierItemConforme = "ControleChantierItemConforme";
        /// <summary>
        /// Non-conforme answer of a question item.
        /// </summary>
        public const string ControleChantierItemNonConforme = "ControleChantierItemNonConforme";
        /// <summary>
        /// Non-observé answer of a question item.
        /// </summary>
        public const string ControleChantierItemNonObserve = "ControleChantierItemNonObserve";
        /// <summary>
        /// Justification field of a question item; the value repeats the constant name's spelling
        /// exactly.
        /// </summary>
        public const string ControleChantierJusitification = "ControleChantierJusitification";
        /// <summary>
        /// Photo and attachment controls attached to a question item.
        /// </summary>
        public const string ControleChantierItemPhoto = "ControleChantierItemPhoto";
        /// <summary>
        /// Attachment control of a question item.
        /// </summary>
        public const string ControleChantierItemPj = "ControleChantierItemPj";
        /// <summary>
        /// Validates one question item.
        /// </summary>
        public const string ControleChantierItemValidate = "ControleChantierItemValidate";
        /// <summary>
        /// Two comment filters, all comments or Solrenor comments only.
        /// </summary>
        public const string ControleChantierCommentsAll = "ControleChantierCommentsAll";
        /// <summary>
        /// Filter showing only the Solrenor comments.
        /// </summary>
        public const string ControleChantierCommentsSolrenor = "ControleChantierCommentsSolrenor";
        /// <summary>
        /// List of questions and the scroll view that contains it, kept as separate identifiers.
        /// </summary>
        public const string ControleChantierQuestionList = "ControleChantierQuestionList";
        /// <summary>
        /// Scroll view around the question list.
        /// </summary>
        public const string ControleChantierQuestionScroll = "ControleChantierQuestionScroll";

        // Marquage et Piquettage
        public const string MarqPiqHomeList = "MarqPiqHomeList";
        /// <summary>
        /// The entry button on the affaire page uses the Affaire_ prefix, like the site-check, AAT,
        /// order and contradictory-survey buttons, while the steps inside use MarquagePiquetage_.
        /// </summary>
        public const string MarqPiqButtonId = "Affaire_BtnMarquagePiquetage";
        /// <summary>
        /// Add button on the marquage-piquetage home page.
        /// </summary>
        public const string MarqPiqAddButtonId = "MarquagePiquetage_Home_ButtonAdd";
        /// <summary>
        /// Next-step button of the marquage-piquetage flow.
        /// </summary>
        public const string MarqPiqEtapSuivantButtonId = "MarquagePiquetage_ReferenceGU_stepsuivant";
        /// <summary>
        /// Validates the chosen type, étude or travaux, named by the two identifiers below.
        /// </summary>
        public const string MarqPiqEtapTypeValiderButtonId = "MarquagePiquetage_ValiderType";
        /// <summary>
        /// Étude type choice.
        /// </summary>
        public const string MarqPiqTypeEtude = "MarquagePiquetage_TypeEtude";
        /// <summary>
        /// Travaux type choice.
        /// </summary>
        public const string MarqPiqTypeTravaux = "MarquagePiquetage_TypeTravaux";

        // Marquage et Piquettage - eplan2 - étape1
        public const string MarqPiqEtap1ChoisirElementErrorId = "MarquagePiquetage_ChooseElements_stepchoisirelementerror";
        /// <summary>
        /// Step 1 validate button. Its error label is identified on the line above.
        /// </summary>
        public const string MarqPiqEtap1ValiderButtonId = "MarquagePiquetage_ChooseElements_stepvalider";
        /// <summary>
        /// Step 1 reference entry.
        /// </summary>
        public const string MarqPiqEtap1RefEntryId = "MarquagePiquetage_ReferenceGU_step1entry";

        /// <summary>
        /// Step 1 list; its value has no MarquagePiquetage_ prefix, unlike the other step 1
        /// identifiers.
        /// </summary>
        public const string MarqPiqEtap1List = "MarqPiqEtap1List";
        /// <summary>
        /// Computes the conjoint element identifiers at call time, not as constants, so the result
        /// cannot be used where C# needs a compile-time constant, such as an attribute argument or
        /// a switch case label.
        /// </summary>
        public static string[] GetElementsConjointes()
        {
            // Takes the sequence that In yields for TypeDtDictEnum.ElementConjointe, maps each
            // item through GetAutomationId, and copies the results into a new array on every call.
            // Order and count follow exactly what In returns, and an empty sequence gives an empty
            // array.
            return TypeElementPrisEnCompteEnumExtensions
                .In(TypeDtDictEnum.ElementConjointe)
                .Select(a => a.GetAutomationId()).ToArray();
        }
        /// <summary>
        /// Same construction as GetElementsConjointes, with TypeDtDictEnum.ElementDisjointe as the
        /// argument.
        /// </summary>
        public static string[] GetElementsDisjointes()
        {
            // Like the method above, it builds a fresh array on each call, so callers may change
            // the returned array without affecting later calls.
            return TypeElementPrisEnCompteEnumExtensions.
                In(TypeDtDictEnum.ElementDisjointe).
                Select(a => a.GetAutomationId()).ToArray();
        }
        /// <summary>
        /// Buttons choosing the conjoint or disjoint group on step 1, matching the two kinds the
        /// methods above turn into element identifier arrays.
        /// </summary>
        public const string MarqPiqEtap1ConjointeButtonId = "MarquagePiquetage_ReferenceGU_step1conjointe";
        /// <summary>
        /// Button choosing the disjoint group.
        /// </summary>
        public const string MarqPiqEtap1DisjointeButtonId = "MarquagePiquetage_ReferenceGU_step1disjointe";
        /// <summary>
        /// Label showing the elements taken into account on the choose-elements step.
        /// </summary>
        public const string MarqPiqEtap1ElementsPrisEnCompteLabelId = "MarquagePiquetage_ChooseElements_step1elementsprisencompte";

        // Quand CA ou il y a crash
        public const string ActivityIndicator = "ActivityIndicator";

        // Template si l'on veut ajouter un nom pour l'activity indicator dans la page
        public const string TemplateActivityIndicator = "TemplateActivityIndicator";

        // Marquage et Piquettage - eplan2 - étape2
        public const string MarqPiqEtap2NatureList = "MarquagePiquetage_MarqPiqEtap2NatureList";
        /// <summary>
        /// Step 2 nature label. The technique buttons below come in groups: one group button using
        /// ReferenceGU_step2, then its techniques using ChooseTechnique_ or ChooseTechniques_.
        /// </summary>
        public const string MarqPiqEtap2NatureTravauxLabeld = "MarquagePiquetage_ReferenceGU_step2naturetravaux";

        // Forage Hor/Oblique
        public const string MarqPiqEtap2ForageHorObliqButtonId = "MarquagePiquetage_ReferenceGU_step2ForageHorObliq";
        /// <summary>
        /// This value, like the remblaiement techniques and the step 2 autres entry, uses the
        /// plural ChooseTechniques_ prefix. The other techniques use the singular, so each value
        /// has to be copied exactly.
        /// </summary>
        public const string MarqPiqEtap2ForageHorObliqBattageTubeOuvertButtonId = "MarquagePiquetage_ChooseTechniques_TubeOuvert";
        /// <summary>
        /// Extraction-tube technique.
        /// </summary>
        public const string MarqPiqEtap2ForageHorObliqExtractionTubeButtonId = "MarquagePiquetage_ChooseTechnique_ExtractionTube";
        /// <summary>
        /// Foncage-tube technique.
        /// </summary>
        public const string MarqPiqEtap2ForageHorObliqFoncageTubeButtonId = "MarquagePiquetage_ChooseTechnique_FoncageTube";
        /// <summary>
        /// Static foncage technique.
        /// </summary>
        public const string MarqPiqEtap2ForageHorObliqFoncageStatiqueButtonId = "MarquagePiquetage_ChooseTechnique_FoncageStatique";
        /// <summary>
        /// Directed drilling technique.
        /// </summary>
        public const string MarqPiqEtap2ForageHorObliqForageDirigeButtonId = "MarquagePiquetage_ChooseTechnique_ForageDirige";
        /// <summary>
        /// Fusée-ogive technique.
        /// </summary>
        public const string MarqPiqEtap2ForageHorObliqFuseeOgiveButtonId = "MarquagePiquetage_ChooseTechnique_FuseeOgive";
        /// <summary>
        /// Mange-tube technique.
        /// </summary>
        public const string MarqPiqEtap2ForageHorObliqMangeTubeAbbatageButtonId = "MarquagePiquetage_ChooseTechnique_MangeTubeAbbatage";
        /// <summary>
        /// Microtunnelier technique.
        /// </summary>
        public const string MarqPiqEtap2ForageHorObliqMicrotunnelierButtonId = "MarquagePiquetage_ChooseTechnique_Microtunnelier";
        /// <summary>
        /// Tube-bursting technique, the last of the horizontal or oblique drilling group.
        /// </summary>
        public const string MarqPiqEtap2ForageHorObliqTubageEclatementButtonId = "MarquagePiquetage_ChooseTechnique_TubageEclatement";

        // Forage Vertical/Carrotage
        public const string MarqPiqEtap2ForageVerticalCarrotageButtonId = "MarquagePiquetage_ReferenceGU_step2ForageVerticalCarrotage";
        /// <summary>
        /// The only technique listed under vertical drilling and coring.
        /// </summary>
        public const string MarqPiqEtap2ForageVerticalCarrotageForageTariereButtonId = "MarquagePiquetage_ChooseTechnique_ForageTariere";

        // Pose réparation
        public const string MarqPiqEtap2PoseReparationButtonId = "MarquagePiquetage_ReferenceGU_step2PoseReparation";
        /// <summary>
        /// The only technique listed under pose and repair.
        /// </summary>
        public const string MarqPiqEtap2PoseReparationDecoupeBranchementButtonId = "MarquagePiquetage_ChooseTechnique_DecoupeBranchement";

        // Remblaiement
        public const string MarqPiqEtap2RemblaiementsButtonId = "MarquagePiquetage_ReferenceGU_step2Remblaiements";
        /// <summary>
        /// Remblaiement techniques, all with the plural ChooseTechniques_ prefix.
        /// </summary>
        public const string MarqPiqEtap2RemblaiementsEnginVibrantButtonId = "MarquagePiquetage_ChooseTechniques_EnginVibrant";
        /// <summary>
        /// The two mechanical shovel identifiers differ by a letter, RPellesMecanique here and
        /// FPellesMecanique under terrassement, so the same machine gets a distinct identifier in
        /// each group.
        /// </summary>
        public const string MarqPiqEtap2RemblaiementsPellesMecaniqueMiniPellesButtonId = "MarquagePiquetage_ChooseTechniques_RPellesMecanique";
        /// <summary>
        /// Other site machines under remblaiement.
        /// </summary>
        public const string MarqPiqEtap2RemblaiementsAutresEnginsChantierButtonId = "MarquagePiquetage_ChooseTechniques_AutresEnginChantier";

        // Terrassement/Fouille
        public const string MarqPiqEtap2TerassementFouilleButtonId = "MarquagePiquetage_ReferenceGU_step2TerassementFouilleExcavation";
        /// <summary>
        /// Terrassement and fouille techniques use the singular ChooseTechnique_ prefix.
        /// </summary>
        public const string MarqPiqEtap2TerassementFouilleBriseRocheButtonId = "MarquagePiquetage_ChooseTechnique_BriseRoche";
        /// <summary>
        /// Raboteuse technique.
        /// </summary>
        public const string MarqPiqEtap2TerassementFouilleRaboteuseButtonId = "MarquagePiquetage_ChooseTechnique_Raboteuse";
        /// <summary>
        /// Trancheuse technique.
        /// </summary>
        public const string MarqPiqEtap2TerassementFouilleTrancheuseButtonId = "MarquagePiquetage_ChooseTechnique_Trancheuse";
        /// <summary>
        /// Recycleuse-stabilisatrice technique.
        /// </summary>
        public const string MarqPiqEtap2TerassementFouilleRecycleuseStabilisatriceButtonId = "MarquagePiquetage_ChooseTechnique_RecycleuseStabilisatrice";
        /// <summary>
        /// Mechanical shovel under terrassement, the F counterpart of the remblaiement identifier.
        /// </summary>
        public const string MarqPiqEtap2TerassementFouillePellesMecaniqueMiniPellesButtonId = "MarquagePiquetage_ChooseTechnique_FPellesMecanique";
        /// <summary>
        /// Soft technique; its value segment starts with a lowercase t.
        /// </summary>
        public const string MarqPiqEtap2TerassementFouilleTechniqueDouceButtonId = "MarquagePiquetage_ChooseTechnique_techniqueDouce";

        // Autres
        public const string MarqPiqEtap2AutresButtonId = "MarquagePiquetage_ReferenceGU_step2Autres";
        /// <summary>
        /// Free-text entry used when the "autres" group is chosen.
        /// </summary>
        public const string MarqPiqEtap2AutresEntryButtonId = "MarquagePiquetage_ChooseTechniques_step2autre";

        /// <summary>
        /// Validate button and error label of the technique choice, shared by every technique group
        /// above.
        /// </summary>
        public const string MarqPiqEtap2ValiderButtonId = "MarquagePiquetage_ChooseTechniques_Valider";
        /// <summary>
        /// Error label for the technique choice.
        /// </summary>
        public const string MarqPiqEtap2ErrorChoisirLabelId = "MarquagePiquetage_ChooseTechniques_ErrorChoixTechnique";

        // Marquage et Piquettage - eplan2 - étape3
        public const string MarqPiqEtap3ZoneMarquageEntryId = "MarquagePiquetage_ReferenceGU_step3ZoneMarquage";

        // Marquage et Piquettage - eplan2 - étape4
        public const string MarqPiqEtap4ReseauxExploitantsChoixPossibleLabelId = "MarquagePiquetage_InventairesReseauxExploitants_ChoixPossible";
        /// <summary>
        /// Step 4 network identifiers: one button per network type, then labels for the selection
        /// text and its errors.
        /// </summary>
        public const string MarqPiqEtap4ReseauxExploitantsListLabelId = "MarquagePiquetage_InventairesReseauxExploitants_List";
        /// <summary>
        /// Electricity network button.
        /// </summary>
        public const string MarqPiqEtap4ReseauxExploitantsElectriciteButtonId = "MarquagePiquetage_InventairesReseauxExploitants_Electricite";
        /// <summary>
        /// Telecom network button.
        /// </summary>
        public const string MarqPiqEtap4ReseauxExploitantsTelecomButtonId = "MarquagePiquetage_InventairesReseauxExploitants_Telecom";
        /// <summary>
        /// Gas network button.
        /// </summary>
        public const string MarqPiqEtap4ReseauxExploitantsGazButtonId = "MarquagePiquetage_InventairesReseauxExploitants_Gaz";
        /// <summary>
        /// Public lighting network button.
        /// </summary>
        public const string MarqPiqEtap4ReseauxExploitantsEclairagePublicButtonId = "MarquagePiquetage_InventairesReseauxExploitants_EclairagePublic";
        /// <summary>
        /// Drinking water network button.
        /// </summary>
        public const string MarqPiqEtap4ReseauxExploitantsEauPotableButtonId = "MarquagePiquetage_InventairesReseauxExploitants_EauPotable";
        /// <summary>
        /// Other network button, the last network type.
        /// </summary>
        public const string MarqPiqEtap4ReseauxExploitantsAutreReseauButtonId = "MarquagePiquetage_InventairesReseauxExploitants_AutreReseau";
        /// <summary>
        /// Label showing the selected networks as fixed text, next to the dynamic version two lines
        /// below.
        /// </summary>
        public const string MarqPiqEtap4ReseauxExploitantsReseauxExploitantsSelectedLabelId = "MarquagePiquetage_InventairesReseauxExploitants_ResExplSelectedText";
        /// <summary>
        /// Next button of the network inventory step.
        /// </summary>
        public const string MarqPiqEtap4ReseauxExploitantsSuivantButtonId = "MarquagePiquetage_InventairesReseauxExploitants_Suivant";
        /// <summary>
        /// Error label when no network is chosen.
        /// </summary>
        public const string MarqPiqEtap4ReseauxExploitantsErrorChoixReseauxLabelId = "MarquagePiquetage_InventairesReseauxExploitants_ErrorChoixReseau";
        /// <summary>
        /// Label whose text is built from the networks currently selected.
        /// </summary>
        public const string MarqPiqEtap4ReseauxExploitantsDynamicSelectedReseauxLabelId = "MarquagePiquetage_InventairesReseauxExploitants_DynamicSelectedReseauxText";
        /// <summary>
        /// The exploitant choice has its own error label and validate button under
        /// ChooseExploitants_.
        /// </summary>
        public const string MarqPiqEtap4ChooseExploitantsErrorLabelId = "MarquagePiquetage_ChooseExploitants_Error";
        /// <summary>
        /// Validate button of the exploitant choice.
        /// </summary>
        public const string MarqPiqEtap4ChooseExploitantsValiderButtonId = "MarquagePiquetage_ChooseExploitants_Valider";
        // Marquage et Piquettage - eplan2 - étape6 Attestation
        public const string MarqPiqEtapAttestationsScroll = "MarqPiqEtapAttestationsScroll";
        /// <summary>
        /// Attestation recap actions: photo, attachment, draft save, submit and delete.
        /// </summary>
        public const string MarqPiqEtapAttestationsPrendrePhotoButtonId = "MarquagePiquetage_RecapitulatifAttestations_PrendrePhoto";
        /// <summary>
        /// Attachment button of the recap.
        /// </summary>
        public const string MarqPiqEtapAttestationsJoindrePieceJointeButtonId = "MarquagePiquetage_RecapitulatifAttestations_PieceJointe";
        /// <summary>
        /// Draft save button of the recap.
        /// </summary>
        public const string MarqPiqEtapAttestationsSauvegarderBrouillonButtonId = "MarquagePiquetage_RecapitulatifAttestations_SauvegarderBrouillon";
        /// <summary>
        /// Submit button of the recap.
        /// </summary>
        public const string MarqPiqEtapAttestationsSoumettreButtonId = "MarquagePiquetage_RecapitulatifAttestations_Soumettre";
        /// <summary>
        /// Delete button of the recap.
        /// </summary>
        public const string MarqPiqEtapAttestationsSupprimerButtonId = "MarquagePiquetage_RecapitulatifAttestations_Supprimer";
        /// <summary>
        /// Card label of an attestation.
        /// </summary>
        public const string MarqPiqEtapAttestationsLibelleCardLabelId = "MarquagePiquetage_Attestations_LibelleCard";
        /// <summary>
        /// Label checked on attestation validation; the value copies the constant's spelling.
        /// </summary>
        public const string MarqPiqEtapAttestationsTicnessValidateLabelId = "MarquagePiquetage_Attestations_TicnessValidate";

        /// <summary>
        /// The attestation questions follow one pattern: a question label, then one button per
        /// answer (Oui/Non here), all under MarquagePiquetage_Attestations_.
        /// </summary>
        public const string MarqPiqEtapAttestationsMarquageDoitIlEtreFaitParExploitantLabelId = "MarquagePiquetage_Attestations_DoitEtreFaitParExploitant";
        /// <summary>
        /// Oui answer to the exploitant question.
        /// </summary>
        public const string MarqPiqEtapAttestationsMarquageFaitExploitantOuiButtonId = "MarquagePiquetage_Attestations_FaitExploitantOui";
        /// <summary>
        /// Non answer to the exploitant question.
        /// </summary>
        public const string MarqPiqEtapAttestationsMarquageFaitExploitantNonButtonId = "MarquagePiquetage_Attestations_FaitExploitantNon";

        /// <summary>
        /// Question label on whether the marking was done, with Oui and Non buttons below.
        /// </summary>
        public const string MarqPiqEtapAttestationsLeMarquageAtIlEteRealiseLabelId = "MarquagePiquetage_Attestations_MarquageATilEteRealise";
        /// <summary>
        /// Oui answer to the marking-done question.
        /// </summary>
        public const string MarqPiqEtapAttestationsMarquageRealiseOuiButtonId = "MarquagePiquetage_Attestations_MarquageRealiseOui";
        /// <summary>
        /// Non answer to the marking-done question.
        /// </summary>
        public const string MarqPiqEtapAttestationsMarquageRealiseNonButtonId = "MarquagePiquetage_Attestations_MarquageRealiseNon";

        /// <summary>
        /// Free-text entries for the person present and a phone number, with no answer buttons.
        /// </summary>
        public const string MarqPiqEtapAttestationsNomEtPrenomPersonnePresenteEntryId = "MarquagePiquetage_Attestations_NomPrenomPersonnePresente";
        /// <summary>
        /// Phone number entry.
        /// </summary>
        public const string MarqPiqEtapAttestationsNumeroDeTelephoneEntryId = "MarquagePiquetage_Attestations_NumerodeTelephone";

        /// <summary>
        /// Question label on whether the report was handed over, with Oui and Non buttons below.
        /// </summary>
        public const string MarqPiqEtapAttestationsCompteRenduRemisLabelId = "MarquagePiquetage_Attestations_CompteRenduRemis";
        /// <summary>
        /// Oui answer to the report question.
        /// </summary>
        public const string MarqPiqEtapAttestationsCompteRenduRemisOuiButtonId = "MarquagePiquetage_Attestations_CompteRenduRemisOui";
        /// <summary>
        /// Non answer to the report question.
        /// </summary>
        public const string MarqPiqEtapAttestationsCompteRenduRemisNonButtonId = "MarquagePiquetage_Attestations_CompteRenduRemisNon";

        /// <summary>
        /// Nature of the work: three answers, flexible, rigid or underground civil engineering.
        /// </summary>
        public const string MarqPiqEtapAttestationsNatureDeLOuvrageLabelId = "MarquagePiquetage_Attestations_NatureOuvrage";
        /// <summary>
        /// Flexible work answer.
        /// </summary>
        public const string MarqPiqEtapAttestationsNatureOuvrageFlexibleButtonId = "MarquagePiquetage_Attestations_OuvrageFlexible";
        /// <summary>
        /// Rigid work answer.
        /// </summary>
        public const string MarqPiqEtapAttestationsNatureOuvrageRigideButtonId = "MarquagePiquetage_Attestations_OuvrageRigide";
        /// <summary>
        /// Underground civil engineering answer.
        /// </summary>
        public const string MarqPiqEtapAttestationsNatureOuvrageSouterrainGenieCivilButtonId = "MarquagePiquetage_Attestations_OuvrageSouterrain";

        /// <summary>
        /// Precision class question, with one button per class A, B and C.
        /// </summary>
        public const string MarqPiqEtapAttestationsQuelleEstLaClassePrecisionLabelId = "MarquagePiquetage_Attestations_QuelleEstLaClassePrecision";
        /// <summary>
        /// Class A answer.
        /// </summary>
        public const string MarqPiqEtapAttestationsClassePrecisionAButtonId = "MarquagePiquetage_Attestations_ClassePrecisionA";
        /// <summary>
        /// Class B answer.
        /// </summary>
        public const string MarqPiqEtapAttestationsClassePrecisionBButtonId = "MarquagePiquetage_Attestations_ClassePrecisionB";
        /// <summary>
        /// Class C answer.
        /// </summary>
        public const string MarqPiqEtapAttestationsClassePrecisionCButtonId = "MarquagePiquetage_Attestations_ClassePrecisionC";

        /// <summary>
        /// Marked elements question: theoretical axis or precaution zone.
        /// </summary>
        public const string MarqPiqEtapAttestationsQuelsSontLesElementsMarquesLabelId = "MarquagePiquetage_Attestations_QuelsSontLesElementsMarques";
        /// <summary>
        /// Theoretical axis answer.
        /// </summary>
        public const string MarqPiqEtapAttestationsElementsMarquesAxeTheoriquePresumeOuvrageButtonId = "MarquagePiquetage_Attestations_ElMarqAxeTheorique";
        /// <summary>
        /// Precaution zone answer.
        /// </summary>
        public const string MarqPiqEtapAttestationsElementsMarquesZoneDePrecautionButtonId = "MarquagePiquetage_Attestations_ElMarqZoneDePrecaution";

        /// <summary>
        /// Marking material question, with four material buttons whose values are shorter than
        /// their constant names.
        /// </summary>
        public const string MarqPiqEtapAttestationsMaterialiseAvecLabelId = "MarquagePiquetage_Attestations_MaterialiseAvec";
        /// <summary>
        /// Site tracer answer.
        /// </summary>
        public const string MarqPiqEtapAttestationsMaterialiseTraceurDeChantierButtonId = "MarquagePiquetage_Attestations_MaterialiseTraceurChantier";
        /// <summary>
        /// Paint, chalk or pencil answer.
        /// </summary>
        public const string MarqPiqEtapAttestationsMaterialisePeintureEnTubeCraieCrayonMarqueurFeutreButtonId = "MarquagePiquetage_Attestations_MaterialisePeintureTubeCraieCrayon";
        /// <summary>
        /// Nail, marker or washer answer.
        /// </summary>
        public const string MarqPiqEtapAttestationsMaterialiseClouMarqueurRondelleClouFicheButtonId = "MarquagePiquetage_Attestations_MaterialiseClouMarqueurRondelle";
        /// <summary>
        /// Marker post or stake answer.
        /// </summary>
        public const string MarqPiqEtapAttestationsMaterialiseBornePicJalonettePiquetBoisPlastiqueButtonId = "MarquagePiquetage_Attestations_MaterialiseBornePicJalonette";

        /// <summary>
        /// Numeric and text entries for length, estimated and regulatory depth, singular points and
        /// comments.
        /// </summary>
        public const string MarqPiqEtapAttestationsLongueurMetreLineaireEntryId = "MarquagePiquetage_Attestations_LongueurMetreLineaire";
        /// <summary>
        /// Estimated depth entry; its value segment reads Pronfondeur and must be used as written.
        /// </summary>
        public const string MarqPiqEtapAttestationsProfondeurEstimeOuvrageEntryId = "MarquagePiquetage_Attestations_PronfondeurEstimeOuvrage";
        /// <summary>
        /// Regulatory depth entry.
        /// </summary>
        public const string MarqPiqEtapAttestationsProfondeurReglementaireOuvrageEntryId = "MarquagePiquetage_Attestations_ProfondeurReglementaire";
        /// <summary>
        /// Singular points entry.
        /// </summary>
        public const string MarqPiqEtapAttestationsPointsSinguliersEventuelsEntryId = "MarquagePiquetage_Attestations_PointsSinguliers";
        /// <summary>
        /// Comments and observations entry.
        /// </summary>
        public const string MarqPiqEtapAttestationsCommentairesEtObservationsEntryId = "MarquagePiquetage_Attestations_CommentairesEtObservations";

        /// <summary>
        /// Save button and error message label of the attestation form.
        /// </summary>
        public const string MarqPiqEtapAttestationsEnregistrerButtonId = "MarquagePiquetage_Attestations_EnregistrerAttestations";
        /// <summary>
        /// Error message label of the attestation form.
        /// </summary>
        public const string MarqPiqEtapAttestationsErrorMessageLabelId = "MarquagePiquetage_Attestations_ErrorMessageAttestation";

        /// <summary>
        /// The value is only the shared MarquagePiquetage_Attestations_ prefix ending in an
        /// underscore. Appending a segment gives an identifier in the same form as the attestation
        /// constants above.
        /// </summary>
        public const string MarqPiqEtapAttestationsElement37 = "MarquagePiquetage_Attestations_";

        // Marquage et Piquettage - Recapitulatif
        public const string MarqPiqCancelDeletionOk = "MarquagePiquetage_CancelDeletion_Ok";
        /// <summary>
        /// Nok pairs with CancelDeletion_Ok on the line above: the two answers when cancelling a
        /// deletion.
        /// </summary>
        public const string MarqPiqCancelDeletionNok = "MarquagePiquetage_CancelDeletion_Nok";

        /// <summary>
        /// Save-and-validate and refuse actions on the recap, used alongside the submit and delete
        /// buttons declared earlier.
        /// </summary>
        public const string MarqPiqEtapAttestationsSauvegarderValiderButtonId = "MarquagePiquetage_RecapitulatifAttestations_SauvegarderEtValider";
        /// <summary>
        /// Refuse button of the recap.
        /// </summary>
        public const string MarqPiqEtapAttestationsRefuserButtonId = "MarquagePiquetage_RecapitulatifAttestations_Refuser";

        // marquage et PiquettageChoix valideur 
        public const string MarqChoixValideur = "MarquagePiquetage_ChoixValideur";
        /// <summary>
        /// The validate button of the validator choice extends the MarquagePiquetage_ChoixValideur
        /// value with _Valider.
        /// </summary>
        public const string MarqChoixValideurValider = "MarquagePiquetage_ChoixValideur_Valider";

        // AAt
        public const string AatBtnStartButtonId = "Affaire_BtnAttestationAchevementTravaux";
        /// <summary>
        /// The AAT add button uses the AAT_Home_ prefix, while its start button on the affaire page
        /// uses Affaire_.
        /// </summary>
        public const string AatAddButtonId = "AAT_Home_ButtonAdd";

        // Commande info
        public const string CommandeInfoButtonId = "Affaire_BtnCommandeInfo";
        /// <summary>
        /// Document list and section item identifiers have no page prefix.
        /// </summary>
        public const string DocumentList = "DocumentList";
        /// <summary>
        /// Section item inside the document list.
        /// </summary>
        public const string DocumentSectionItem = "DocumentSectionItem";
        /// <summary>
        /// New-control and control-list identifiers use the Controles_ prefix.
        /// </summary>
        public const string ControleAddNew = "Controles_AddNew";
        /// <summary>
        /// Control list.
        /// </summary>
        public const string ControleList = "Controles_List";
        /// <summary>
        /// Contradictory survey: start button on the affaire page and add button on its
        /// visualisation view.
        /// </summary>
        public const string RCBtnStartButtonId = "Affaire_BtnRelevesContradictoires";
        /// <summary>
        /// Add button on the contradictory survey visualisation view.
        /// </summary>
        public const string RCAddButtonId = "ReleveContradictoire_Visualisation_ButtonAdd";

        // Fiche de comptage
        public const string AffaireFicheComptageConsommation = "Affaire_FicheComptage_consommation";
        /// <summary>
        /// Consumption and production counting sheets each have their own entry identifier on the
        /// affaire page.
        /// </summary>
        public const string AffaireFicheComptageProduction = "Affaire_FicheComptage_production";
        /// <summary>
        /// List of counting sheets.
        /// </summary>
        public const string FicheComptageList = "FicheComptageList";
        /// <summary>
        /// Identifiers of the counting sheet form all share the FicheComptage_ prefix, and the
        /// constant names mostly repeat the value.
        /// </summary>
        public const string FicheComptageCreateNewFcButtonId = "FicheComptage_CreateNew";
        /// <summary>
        /// Submit button of the counting sheet.
        /// </summary>
        public const string FicheComptageSubmitButtonId = "FicheComptage_Submit";
        /// <summary>
        /// Button leading to the attachments.
        /// </summary>
        public const string FicheComptageNavigateToPjButtonId = "FicheComptage_NavigateToPj";
        /// <summary>
        /// PDL field.
        /// </summary>
        public const string FicheComptagePDL = "FicheComptage_PDL";
        /// <summary>
        /// Operation type field.
        /// </summary>
        public const string FicheComptageTypeOperation = "FicheComptage_TypeOperation";
        /// <summary>
        /// The constant says NatureElement while the value says NatureBranchementElement; callers
        /// must use the value.
        /// </summary>
        public const string FicheComptageNatureElement = "FicheComptage_NatureBranchementElement";
        /// <summary>
        /// Next button; its value uses Next, not the Suivant of the constant name.
        /// </summary>
        public const string FicheComptageSuivant = "FicheComptage_Next";
        /// <summary>
        /// Cut-off accessibility field.
        /// </summary>
        public const string FicheComptageCoupureAccessibility = "FicheComptage_CoupureAccessibility";
        /// <summary>
        /// CCPI location field.
        /// </summary>
        public const string FicheComptageEmplacementCcpi = "FicheComptage_EmplacementCcpi";
        /// <summary>
        /// Consuel number field.
        /// </summary>
        public const string FicheComptageNumConsuel = "FicheComptage_NumConsuel";
        /// <summary>
        /// Element fields from here on end in Element: constructor, technology, meter type and
        /// generation.
        /// </summary>
        public const string FicheComptageConstructeurElement = "FicheComptage_ConstructeurElement";
        /// <summary>
        /// Technology element field.
        /// </summary>
        public const string FicheComptageTechnologieElement = "FicheComptage_TechnologieElement";
        /// <summary>
        /// Meter type element field.
        /// </summary>
        public const string FicheComptageTypeCompteurElement = "FicheComptage_TypeCompteurElement";
        /// <summary>
        /// Generation element field.
        /// </summary>
        public const string FicheComptageGenerationElement = "FicheComptage_GenerationElement";
        /// <summary>
        /// Distributor grid element field.
        /// </summary>
        public const string FicheComptageGrilleDistributeurElement = "FicheComptage_GrilleDistributeurElement";
        /// <summary>
        /// Calibre element field.
        /// </summary>
        public const string FicheComptageCalibreElement = "FicheComptage_CalibreElement";
        /// <summary>
        /// Physical situation element field.
        /// </summary>
        public const string FicheComptageSituationPhysiqueElement = "FicheComptage_SituationPhysiqueElement";
        /// <summary>
        /// Identifier and key are separate fields with separate identifiers.
        /// </summary>
        public const string FicheComptageIdentifiantElement = "FicheComptage_IdentifiantElement";
        /// <summary>
        /// Identifier key field.
        /// </summary>
        public const string FicheComptageIdentifiantCleElement = "FicheComptage_IdentifiantCleElement";
        /// <summary>
        /// The Type*Element fields cover location, pole count, calibre, setting and protection
        /// nature.
        /// </summary>
        public const string FicheComptageTypeEmplacementElement = "FicheComptage_TypeEmplacementElement";
        /// <summary>
        /// Pole count field.
        /// </summary>
        public const string FicheComptageTypeNbPoleElement = "FicheComptage_TypeNbPoleElement";
        /// <summary>
        /// Calibre type field; a distinct identifier from FicheComptage_CalibreElement above.
        /// </summary>
        public const string FicheComptageTypeCalibreElement = "FicheComptage_TypeCalibreElement";
        /// <summary>
        /// Setting type field.
        /// </summary>
        public const string FicheComptageTypeReglageElement = "FicheComptage_TypeReglageElement";
        /// <summary>
        /// Protection nature field.
        /// </summary>
        public const string FicheComptageTypeNatureProtectionElement = "FicheComptage_TypeNatureProtectionElement";
        /// <summary>
        /// Save, finish, complete and back controls of the counting sheet, each with its own
        /// identifier.
        /// </summary>
        public const string FicheComptageSave = "FicheComptage_Save";
        /// <summary>
        /// Finish control.
        /// </summary>
        public const string FicheComptageFinish = "FicheComptage_Finish";
        /// <summary>
        /// Complete control.
        /// </summary>
        public const string FicheComptageComplete = "FicheComptage_Complete";
        /// <summary>
        /// Back control.
        /// </summary>
        public const string FicheComptageBack = "FicheComptage_Back";

        /// <summary>
        /// Barcode buttons come in pairs, pose and dépose, for the meter and for the circuit
        /// breaker. Their values repeat the constant name after the FicheComptage_ prefix.
        /// </summary>
        public const string BarCodeCompteurPoseButtonId = "FicheComptage_BarCodeCompteurPoseButtonId";
        /// <summary>
        /// Dépose barcode button for the meter.
        /// </summary>
        public const string BarCodeCompteurDeposeButtonId = "FicheComptage_BarCodeCompteurDeposeButtonId";
        /// <summary>
        /// Pose barcode button for the circuit breaker.
        /// </summary>
        public const string BarCodeDisjoncteurPoseButtonId = "FicheComptage_BarCodeDisjoncteurPoseButtonId";
        /// <summary>
        /// Dépose barcode button for the circuit breaker.
        /// </summary>
        public const string BarCodeDisjoncteurDeposeButtonId = "FicheComptage_BarCodeDisjoncteurDeposeButtonId";


        /// <summary>
        /// Close control of a popup page. The PopupPage_ prefix is not tied to any one feature, so
        /// every popup that uses it shares this one identifier.
        /// </summary>
        public const string PopupPage_Close = "PopupPage_Close";
    }
}
