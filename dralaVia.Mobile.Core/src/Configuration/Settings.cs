using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;

namespace dralaVia.Mobile.Core.Configuration
{
    /// <summary>
    /// Classe des valeurs de configuration/paramétrage de l'appli
    /// </summary>
    public class Settings
    {
        #region Variables

        /// <summary>
        /// Instance statique pour ce Singleton
        /// </summary>
        private static Settings _singleton;

        /// <summary>
        /// Separator for int lists stored as one string, for example [3, 7] is stored as "3;7".
        /// </summary>
        private const char _listSeparator = ';';

        /// <summary>
        /// Requires at least 8 characters with a digit, a lowercase letter, an uppercase letter and
        /// one of the listed symbols.
        /// </summary>
        public const string ValidPazzw0rdRegex =
            @"^.*(?=.{8,})(?=.*\d)(?=.*[a-z])(?=.*[A-Z])(?=.*[@$%&=?'*\+#\-_.,;:/<{[()\]\}>\\!]).*$"; // https://docs.microsoft.com/fr-fr/dotnet/api/system.text.regularexpressions.regex?view=netstandard-2.1
        #endregion

        #region Constructors

        /// <summary>
        /// Accesseur pour le Singleton
        /// </summary>
        public static Settings Current => _singleton ?? (_singleton = new Settings());

        /// <summary>
        /// Protection du constructeur par défaut, car le singleton doit être utilisé via son accesseur
        /// </summary>
        private Settings()
        {
        }

        #endregion

        #region Setting Helpers

        /// <summary>
        /// Récupérer une valeur stockée ou la valeur par défaut si elle n'existe pas.
        /// </summary>
        private async Task<T> GetValueOrDefault<T>(string name, T defaultValue)
        {
            // Nullable types are reduced to their underlying type so a DateTime? setting is parsed
            // as a DateTime.
            var returnedType = typeof(T);
            if (returnedType.IsGenericType && returnedType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                returnedType = Nullable.GetUnderlyingType(returnedType);
            }
            try
            {
                var svalue = await SecureStorage.GetAsync(name).ConfigureAwait(false);
                // A missing key returns the default without parsing.
                if (svalue == null) return defaultValue;
                var typeCode = Type.GetTypeCode(returnedType);
                // Values are stored as ToString() output, so parsing must match the same culture;
                // DateTime uses CurrentCulture, and a change of device culture can make a stored
                // date fail to parse.
                object result = typeCode switch
                {
                    TypeCode.Boolean => Convert.ToBoolean(svalue),
                    TypeCode.Int16 => Convert.ToInt16(svalue),
                    TypeCode.Int32 => Convert.ToInt32(svalue),
                    TypeCode.Int64 => Convert.ToInt64(svalue),
                    TypeCode.Decimal => Convert.ToDecimal(svalue),
                    TypeCode.Double => Convert.ToDouble(svalue),
                    TypeCode.Single => Convert.ToSingle(svalue),
                    TypeCode.DateTime => Convert.ToDateTime(svalue, System.Globalization.CultureInfo.CurrentCulture),
                    TypeCode.String => svalue,
                    _ => defaultValue is Guid ? Guid.TryParse(svalue, out var guid) ? guid : (object) Guid.Empty : throw new ArgumentException($"Value of type {typeCode} is not supported.")
                };
                return result != null
                           ? (T) result
                           : defaultValue;
            }
            catch (ArgumentException)
            {
                // Unsupported types are rethrown so the mistake surfaces, whereas parse or storage
                // failures are reported and fall back to the default.
                throw;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string,string>{{ "typeOf", returnedType?.ToString() ?? string.Empty }});
            }

            return defaultValue;
        }


        /// <summary>
        /// Récupérer une valeur list Int stockée ou la valeur par défaut si elle n'existe pas.
        /// </summary>
        private static async Task<List<int>> GetListIntValueOrDefault(string name, List<int> defaultValue)
        {
            try
            {
                var ret = new List<int>();
                var svalue = await SecureStorage.GetAsync(name).ConfigureAwait(false);
                // A missing key returns an empty list, not defaultValue; defaultValue is only
                // returned when reading fails.
                if (svalue == null) return ret;
                foreach (var strSessionType in svalue.Split(_listSeparator))
                {
                    // Entries that are not integers are skipped silently, so "3;x;7" reads as [3,
                    // 7].
                    if (int.TryParse(strSessionType, out var sessionType)) ret.Add(sessionType);
                }

                return ret;
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }

            return defaultValue;
        }

        /// <summary>
        /// Ajouter ou mettre à jour une valeur
        /// </summary>
        private async Task AddOrUpdateValue<T>(string name, T value)
        {
            switch (value)
            {
                // Setting null removes the key, so the next read returns the getter's default.
                case null:
                    SecureStorage.Remove(name);
                    return;
                // Int lists are joined with the separator so GetListIntValueOrDefault can split
                // them back.
                case IList<int> list:
                    var strList = string.Join(_listSeparator.ToString(), list);
                    await SecureStorage.SetAsync(name, strList).ConfigureAwait(false);
                    return;
                default:
                    await SecureStorage.SetAsync(name, value.ToString()).ConfigureAwait(false);
                    break;
            }
        }
        #endregion

        // réécrire les settings ici sous la forme :
        // public property type Keyname {get => GetValueOrDefault(); set => AddOrUpdateValue(); }
        #region Setting Properties

        #region info from SSO

        /// <summary>
        /// User Unique Identifier
        /// </summary>
        public string IdentityToken
        {
            // Every property blocks on the async storage call with Result or Wait, so each get or
            // set is a synchronous round trip to secure storage.
            get => GetValueOrDefault(nameof(IdentityToken), string.Empty).Result;
            set => AddOrUpdateValue(nameof(IdentityToken), value).Wait();
        }

        /// <summary>
        /// Numéro portable
        /// </summary>
        public string MobilePhone
        {
            get => GetValueOrDefault(nameof(MobilePhone), string.Empty).Result;
            set => AddOrUpdateValue(nameof(MobilePhone), value).Wait();
        }

        /// <summary>
        /// Test si le numéro de téléphone est confirmé
        /// </summary>
        public bool MobileConfirmed
        {
            get => GetValueOrDefault(nameof(MobileConfirmed), false).Result;
            set => AddOrUpdateValue(nameof(MobileConfirmed), value).Wait();
        }

        /// <summary>
        /// User Unique Identifier
        /// </summary>
        public string UserId
        {
            get => GetValueOrDefault(nameof(UserId), string.Empty).Result;
            set => AddOrUpdateValue(nameof(UserId), value).Wait();
        }

        /// <summary>
        /// Type de l'utilisateur de la mobile
        /// </summary>
        public string UserType
        {
            get => GetValueOrDefault(nameof(UserType), (string)null).Result;
            set => AddOrUpdateValue(nameof(UserType), value).Wait();
        }

        /// <summary>
        /// Adresse mail de l'utilisateur de la mobile
        /// </summary>
        public string Mail
        {
            get => GetValueOrDefault(nameof(Mail), (string)null).Result;
            set => AddOrUpdateValue(nameof(Mail), value).Wait();
        }

        /// <summary>
        /// Position du centre de la carte
        /// </summary>
        public double LastMapPositionLat
        {
            // The default map centre is used until a position has been saved.
            get => GetValueOrDefault(nameof(LastMapPositionLat), 46.683381).Result;
            set => AddOrUpdateValue(nameof(LastMapPositionLat), value).Wait();
        }

        public double LastMapPositionLng
        {
            get => GetValueOrDefault(nameof(LastMapPositionLng), -1.449111).Result;
            set => AddOrUpdateValue(nameof(LastMapPositionLng), value).Wait();
        }

        /// <summary>
        /// Zoom de la map
        /// </summary>
        public float LastMapZoom
        {
            get => GetValueOrDefault(nameof(LastMapZoom), 16f).Result;
            set => AddOrUpdateValue(nameof(LastMapZoom), value).Wait();
        }

        /// <summary>
        /// Date of last Instant
        /// </summary>
        public DateTime? ContactUserLastUserSync
        {
            get => GetValueOrDefault(nameof(ContactUserLastUserSync), default(DateTime?)).Result;
            set => AddOrUpdateValue(nameof(ContactUserLastUserSync), value).Wait();
        }

        /// <summary>
        /// Date of last instant
        /// </summary>
        public DateTime? GammesControleLastSync
        {
            get => GetValueOrDefault(nameof(GammesControleLastSync), default(DateTime?)).Result;
            set => AddOrUpdateValue(nameof(GammesControleLastSync), value).Wait();
        }

        /// <summary>
        /// Date of last Instant
        /// </summary>
        public DateTime? ControleChantiersUserLastUserSync
        {
            get => GetValueOrDefault(nameof(ControleChantiersUserLastUserSync), default(DateTime?)).Result;
            set => AddOrUpdateValue(nameof(ControleChantiersUserLastUserSync), value).Wait();
        }

        /// <summary>
        /// True if user is an internal employee, else false
        /// </summary>
        public bool IsInterne
        {
            get => GetValueOrDefault(nameof(IsInterne), false).Result;
            set => AddOrUpdateValue(nameof(IsInterne), value).Wait();
        }

        #region Habilitations

        /// <summary>
        /// True if user has ERoleType.OSR_USER_RAC_USER or ERoleType.OSR_USER_RAC_ADMIN roles, else false
        /// </summary>
        public bool CanDisplayRechercheAvanceeTabbedPage => (this.Habilitations & (int)ERoleType.OSR_USER_RAC_USER) > 0;

        /// <summary>
        /// True if user has ERoleType.OSR_USER_MAP_USER or ERoleType.OSR_USER_MAP_ADMIN roles, else false
        /// </summary>
        public bool CanDisplayMapTabbedPage => (this.Habilitations & (int)ERoleType.OSR_USER_MAPS_USER) > 0;

        /// <summary>
        /// True if user has ERoleType.OSR_USER_VOL_USER or ERoleType.OSR_USER_VOL_ADMIN roles, else false
        /// </summary>
        public bool CanDisplayATraiterTabbedPage => (this.Habilitations & (int)ERoleType.OSR_USER_VOL_USER) > 0;

        /// <summary>
        /// True if user has ERoleType.OSR_USER_RAC_ADMIN or ERoleType.OSR_USER_HAB_ADMIN or ERoleType.OSR_USER_VOL_ADMIN roles, else False
        /// </summary>
        public bool CanDisplayOngletReseau => (this.Habilitations & (int)ERoleType.OSR_USER_RESEAU) > 0;

        /// <summary>
        /// True if user has ERoleType.OSR_USER_HAB_USER or ERoleType.OSR_USER_HAB_ADMIN roles, else False
        /// </summary>
        public bool CanDisplayOngletBranchement => (this.Habilitations & (int)ERoleType.OSR_USER_BRANCHEMENT) > 0;

        /// <summary>
        /// True if user has ERoleType.OSR_USER_VALID_MP roles, else False
        /// </summary>
        public bool CanValidateMp => (this.Habilitations & (int)ERoleType.OSR_USER_VALIDATION_MP) > 0;

        /// <summary>
        /// True if user has ERoleType.OSR_USER_VALID_AAT roles, else False
        /// </summary>
        public bool CanValidateAat => (this.Habilitations & (int)ERoleType.OSR_USER_VALIDATION_AAT) > 0;

        /// <summary>
        /// True if user has ERoleType.OSR_USER_COMMANDES role, else False
        /// </summary>
        public bool CanDisplayCommandes => (this.Habilitations & (int)ERoleType.OSR_USER_COMMANDES) > 0;

        /// <summary>
        /// True if user has ERoleType.OSR_USER_RAC_ADMIN roles, else False
        /// </summary>
        public bool CanUseMoreFiltresRechercheAvancee => (this.Habilitations & (int)ERoleType.OSR_USER_FILTRES_AVANCES_RAC) > 0;


        public bool CanDisplayToDoPA => (Habilitations & (int)ERoleType.OSR_USER_TODO_PA) > 0;

        public bool CanDisplayToDoContact => (Habilitations & (int)ERoleType.OSR_USER_TODO_CONTACT) > 0;

        public bool AnyRolesControles => (Habilitations & (int)ERoleType.OSR_RC_USER) > 0;

        public bool CanAccessRC => (Habilitations & (int)ERoleType.OSR_USER_CONTROLE) > 0;

        public bool CanCreateOrReadRc => (Habilitations & (int)ERoleType.OSR_USER_RC_CREATE_OR_READ) > 0;

        public bool CanDoControleNiveau1 => (Habilitations & (int)ERoleType.OSR_USER_CONTROLE_NIVEAU_1) > 0;

        public bool CanDoControleNiveau2 => (Habilitations & (int)ERoleType.OSR_USER_CONTROLE_NIVEAU_2) > 0;

        public bool CanDoControleNiveauVPS => (Habilitations & (int)ERoleType.OSR_USER_VPS_CDS) > 0;

        /// <summary>
        /// Tests != 0 where the others test &gt; 0; the two differ only if the flag is the sign
        /// bit.
        /// </summary>
        public bool CanAccessDonneesPiecesJointes =>
            (this.Habilitations & (int) ERoleType.OSR_USER_PIECES_JOINTES) != 0;

        /// <summary>
        /// True if user has ERoleType.OSR_USER_FICHE_COMPTAGE roles, else False
        /// </summary>
        public bool CanCreateOrEditFicheComptage => (Habilitations & (int)ERoleType.OSR_USER_FICHE_COMPTAGE) > 0;

        public bool CanAddOrRemovePhotosBranchementMobile => (Habilitations & (int)ERoleType.OSR_USER_UPLOAD_PHOTOS_BRANCHEMENT_MOBILE) > 0;

        /// <summary>
        /// Flags of ERoleType
        /// </summary>
        public int Habilitations
        {
            // Bit flags of ERoleType stored as a single integer.
            get => GetValueOrDefault(nameof(Habilitations), default(int)).Result;
            set => AddOrUpdateValue(nameof(Habilitations), value).Wait();
        }

        /// <summary>
        /// List des idCheckPoint de controle ou l'utilisateur peut valider une fiche plaque
        /// </summary>
        public List<int> CanSubmitFicheComptageByPlaque
        {
            get => GetListIntValueOrDefault(nameof(CanSubmitFicheComptageByPlaque), new List<int>()).Result;
            set => AddOrUpdateValue(nameof(CanSubmitFicheComptageByPlaque), value).Wait();
        }

        #endregion

        #endregion

        /// <summary>
        /// Date de synchro pour le Workflow
        /// </summary>
        public DateTime? WorkflowLastSync
        {
            get => GetValueOrDefault(nameof(WorkflowLastSync), default(DateTime?)).Result;
            set => AddOrUpdateValue(nameof(WorkflowLastSync), value).Wait();
        }

        /// <summary>
        /// Firebase token (ie SENDER_ID)
        /// </summary>
        public string GcmToken
        {
            get => GetValueOrDefault(nameof(GcmToken), (string)null).Result;
            set => AddOrUpdateValue(nameof(GcmToken), value).Wait();
        }

        /// <summary>
        /// Nom de l'utilisateur
        /// </summary>
        public string Nom
        {
            get => GetValueOrDefault(nameof(Nom), (string)null).Result;
            set => AddOrUpdateValue(nameof(Nom), value).Wait();
        }

        /// <summary>
        /// Prenom de l'utilisateur
        /// </summary>
        public string Prenom
        {
            get => GetValueOrDefault(nameof(Prenom), (string)null).Result;
            set => AddOrUpdateValue(nameof(Prenom), value).Wait();
        }

        /// <summary>
        /// Est-ce que le token de notifications push a été correctement envoyé au serveur
        /// </summary>
        public bool GcmTokenRegistered
        {
            get => GetValueOrDefault(nameof(GcmTokenRegistered), false).Result;
            set => AddOrUpdateValue(nameof(GcmTokenRegistered), value).Wait();
        }

        /// <summary>
        /// Date de dernière synchro des Affaires
        /// </summary>
        public DateTime? LastSyncDate
        {
            get => GetValueOrDefault(nameof(LastSyncDate), default(DateTime?)).Result;
            set => AddOrUpdateValue(nameof(LastSyncDate), value).Wait();
        }

        /// <summary>
        /// Fréquence de synchro en secondes
        /// </summary>
        public int SyncFrequency
        {
            // Default is 180 seconds, that is 3 minutes between syncs.
            get => GetValueOrDefault(nameof(SyncFrequency), 180).Result;
            set => AddOrUpdateValue(nameof(SyncFrequency), value).Wait();
        }

        public int InitializedVersionCode
        {
            get => GetValueOrDefault(nameof(InitializedVersionCode), -1).Result;
            set => AddOrUpdateValue(nameof(InitializedVersionCode), value).Wait();
        }

        public DownloadSyncModeEnum DownloadSyncMode
        {
            // Stored as the enum's integer value because the generic reader does not handle enums.
            get => (DownloadSyncModeEnum) GetValueOrDefault(nameof(DownloadSyncMode), (int)DownloadSyncModeEnum.WifiOnly).Result;
            set => AddOrUpdateValue(nameof(DownloadSyncMode), (int)value).Wait();
        }

        public bool UserAcknoledgedNotes
        {
            get => GetValueOrDefault(nameof(UserAcknoledgedNotes), false).Result;
            set => AddOrUpdateValue(nameof(UserAcknoledgedNotes), value).Wait();
        }
        
        public bool UserAcknoledgedSoldeContact
        {
            get => GetValueOrDefault(nameof(UserAcknoledgedSoldeContact), false).Result;
            set => AddOrUpdateValue(nameof(UserAcknoledgedSoldeContact), value).Wait();
        }

        /// <summary>
        /// These URLs are built on UrlWeb and end with a slash, so callers append the identifier
        /// directly.
        /// </summary>
        public string UrlVisualiserICP => $@"{UrlWeb}Affaire/DisplayICP/";

        public string UrlVisualiserFAR => $@"{UrlWeb}Affaire/DisplayFAR/";

        public string UrlGenererPlanning => $@"{UrlWeb}Affaire/GetPlanningPartialForApi/";

        #endregion

        public bool EnablePiecesJointesRisques = false;

        private const string UrlWeb = "https://www.webapp.example/";


        public void ClearSettings()
        {
            // Removes every stored setting, including rights and user identity.
            SecureStorage.RemoveAll();
        }

        /// <summary>
        /// Only removes the push token state and the identity token; rights and other user data
        /// stay stored. Returns the instance so calls can be chained.
        /// </summary>
        public Settings ClearUserInfo()
        {
            SecureStorage.Remove(nameof(GcmToken));
            SecureStorage.Remove(nameof(GcmTokenRegistered));
            SecureStorage.Remove(nameof(IdentityToken));
            return this;
        }
    }
}
