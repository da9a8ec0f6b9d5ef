namespace dralaVia.Mobile
{
    /// <summary>
    /// The public const values are inlined into any assembly that references them, so changing one
    /// requires rebuilding those assemblies. The instance properties are separate from these
    /// constants.
    /// </summary>
    public class AppConfig : dralaVia.Mobile.Core.Interfaces.IInfoApp
    {
        public const int TakeAffairesAdvancedSearch = 15;
        public const int MinWebserviceDelay = 500;
        public const bool EnableTracking = true;
        public const string AppCenterAndroidKey = "<APPCENTER_ANDROID_KEY>";
        public const string AppCenteriOSKey = "<APPCENTER_IOS_KEY>";
        /// <summary>
        /// Base URL of the Google Maps geocoding JSON endpoint, held with no query parameters.
        /// </summary>
        public const string UrlRecupCoordination = "https://maps.googleapis.com/maps/api/geocode/json";
        public const int WorkflowSpecifiqueCoordSecu = 14;
        public const int WorkflowEtapeCommandesDematerialiseesEtude = 108;
        public const int WorkflowEtapeCommandesDematerialiseesTravaux = 109;
        public const int WorkflowsReglementationGenerale = 238;
        public const int GammeVpsId = 26;
        public const string GoogleApiKey = "<GOOGLE_API_KEY>";
        /// <summary>
        /// Both ERC URLs end in '=', so an identifier can be appended directly as the query value.
        /// </summary>
        public const string UrlErcCreate = "erc://?NoAffaire=";
        public const string UrlErcEdit = "erc://?NoRC=";
        /// <summary>
        /// Colours are '#rrggbb' hex strings in mixed case, such as '#fff3e0' and '#E5F0F9'. Both
        /// forms are equivalent.
        /// </summary>
        public const string LightOrange = "#fff3e0";
        public const string LightGreen = "#e8f5e9";
        public const string TextRed = "#e53935";
        public const string BackRed = "#ffcdd2";
        public const string BackOrange = "#ffe0b2";
        public const string TextOrangeDarker = "#ef6c00";
        public const string TextOrange = "#ff9800";
        public const string BackBlue = "#E5F0F9";
        public const string TextSecondary = "#9DA7B2";
        public const string TextBlue = "#046FCA";

        /// <summary>
        /// Has no initializer, setter or constructor, so it stays false. IsNewApp is the only
        /// settable property.
        /// </summary>
        public bool EnableAat { get; }

        public bool IsNewApp { get; set; } = true;

        public int CacheDurationAffaireCommande { get; } = 120;

        public int CacheDurationOgedDocuments { get; } = 120;

        public int CacheDurationAffaireCommandeInfos { get; } = 120;

        /// <summary>
        /// Set to 24, unlike the four other cache durations, which are all 120.
        /// </summary>
        public int CacheDurationGamme { get; } = 24;

        public int CacheDurationAffaireWorkflows { get; } = 120;

        public bool EnableErc { get; } = true;

        public bool EnableInterne { get; } = true;

        public bool EnableBranchement { get; } = true;

        /// <summary>
        /// static readonly rather than const, so these values are read at run time and not inlined.
        /// </summary>
        public static readonly string EntityIdAlex = "IDP_SOLRENOR-prodn1";
        public static readonly string EntityIdGardian = "idp://PROD-STANDARD.MULTIAUTH-SESAME-SOLRENOR/20211106";
    }
}
