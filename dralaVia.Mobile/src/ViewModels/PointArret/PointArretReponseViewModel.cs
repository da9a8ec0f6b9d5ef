/*
 * Shows an existing point d'arrêt and lets the user answer it, building on PointArretViewModel for
 * its service access and its PiecesJointes list. InitializeReponse copies the exchange's fields
 * into bindable properties once. It derives which parts of the screen are visible from whether a
 * reply exists and the authorisation level, and wraps the question and reply attachments in
 * PieceJointeFileViewModel items. Reply then sends the typed Reponse and the attachments gathered
 * in the base class through PointArretService, and returns the errors dictionary from the service.
 * InitializeReponse must run before Reply, because Reply reads the Id from the stored exchange.
 */
using belvaRix.Contracts.Interfaces.Echanges;
using belvaRix.Contracts.Model.EchangeInformation;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;
using System.Linq;
using System.Threading.Tasks;

namespace dralaVia.Mobile.ViewModels.PointArret
{
    class PointArretReponseViewModel : PointArretViewModel
    {
        #region attributes
        /// <summary>
        /// Assigned only in InitializeReponse. Reply reads its Id, so Reply depends on
        /// initialization having happened first.
        /// </summary>
        private IEchangePointArret pointArretApi;

        private string destinatairesA;
        private string destinatairesCC;
        private string emetteur;
        private string objet;
        private string problemeRencontre;
        private string solutionPropose;
        private string reponse;

        private bool hasNoReponse;
        private bool canSubmitReponse;
        private bool showAlert;
        private bool showReponse;
        private bool showReponseFiles;
        private bool showEditableReponse;

        private bool isContentVisible;

        /// <summary>
        /// Makes InitializeReponse one-shot: once true, later calls return at the guard and ignore
        /// their arguments.
        /// </summary>
        private bool _isInitialized;
        #endregion

        #region properties
        /// <summary>
        /// The string setters compare ordinally, so they notify only on an exact change. null to
        /// empty counts as a change, and a difference in case does too.
        /// </summary>
        public string DestinatairesA
        {
            get
            {
                return destinatairesA;
            }
            set
            {
                if (string.Equals(destinatairesA, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                destinatairesA = value;
                InvokePropertyChanged(nameof(DestinatairesA));
            }
        }

        public string DestinatairesCC
        {
            get
            {
                return destinatairesCC;
            }
            set
            {
                if (string.Equals(destinatairesCC, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                destinatairesCC = value;
                InvokePropertyChanged(nameof(DestinatairesCC));
            }
        }
        public string Emetteur
        {
            get
            {
                return emetteur;
            }
            set
            {
                if (string.Equals(emetteur, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                emetteur = value;
                InvokePropertyChanged(nameof(Emetteur));
            }
        }

        public string Objet
        {
            get
            {
                return objet;
            }
            set
            {
                if (string.Equals(objet, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                objet = value;
                InvokePropertyChanged(nameof(Objet));
            }
        }

        public string ProblemeRencontre
        {
            get
            {
                return problemeRencontre;
            }
            set
            {
                if (string.Equals(problemeRencontre, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                problemeRencontre = value;
                InvokePropertyChanged(nameof(ProblemeRencontre));
            }
        }

        public string SolutionPropose
        {
            get
            {
                return solutionPropose;
            }
            set
            {
                if (string.Equals(solutionPropose, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                solutionPropose = value;
                InvokePropertyChanged(nameof(SolutionPropose));
            }
        }

        public string Reponse
        {
            get
            {
                return reponse;
            }
            set
            {
                if (string.Equals(reponse, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                reponse = value;
                InvokePropertyChanged(nameof(Reponse));
            }
        }

        /// <summary>
        /// Set from whether the exchange's Reponse is null. An empty string therefore counts as an
        /// existing reply.
        /// </summary>
        public bool HasNoReponse
        {
            get
            {
                return hasNoReponse;
            }
            set
            {
                if (hasNoReponse == value)
                {
                    return;
                }
                hasNoReponse = value;
                InvokePropertyChanged(nameof(HasNoReponse));
            }
        }

        /// <summary>
        /// This flag and the three Show flags below are all computed together in InitializeReponse;
        /// see the derivation there.
        /// </summary>
        public bool CanSubmitReponse
        {
            get
            {
                return canSubmitReponse;
            }
            set
            {
                if (canSubmitReponse == value)
                {
                    return;
                }
                canSubmitReponse = value;
                InvokePropertyChanged(nameof(CanSubmitReponse));
            }
        }

        public bool ShowAlert
        {
            get
            {
                return showAlert;
            }
            set
            {
                if (showAlert == value)
                {
                    return;
                }
                showAlert = value;
                InvokePropertyChanged(nameof(ShowAlert));
            }
        }

        public bool ShowReponse
        {
            get
            {
                return showReponse;
            }
            set
            {
                if (showReponse == value)
                {
                    return;
                }
                showReponse = value;
                InvokePropertyChanged(nameof(ShowReponse));
            }
        }

        public bool ShowReponseFiles
        {
            get
            {
                return showReponseFiles;
            }
            set
            {
                if (showReponseFiles == value)
                {
                    return;
                }
                showReponseFiles = value;
                InvokePropertyChanged(nameof(ShowReponseFiles));
            }
        }

        public bool ShowEditableReponse
        {
            get
            {
                return showEditableReponse;
            }
            set
            {
                if (showEditableReponse == value)
                {
                    return;
                }
                showEditableReponse = value;
                InvokePropertyChanged(nameof(ShowEditableReponse));
            }
        }

        public bool IsContentVisible
        {
            get
            {
                return isContentVisible;
            }
            set
            {
                if (isContentVisible == value)
                {
                    return;
                }
                isContentVisible = value;
                InvokePropertyChanged(nameof(IsContentVisible));
            }
        }

        private bool showFiles;
        public bool ShowFiles
        {
            get
            {
                return showFiles;
            }
            set
            {
                if (showFiles == value)
                {
                    return;
                }

                showFiles = value;
                InvokePropertyChanged(nameof(ShowFiles));
            }
        }

        /// <summary>
        /// Starts as an empty, non-null collection, so InitializeReponse can append to it directly.
        /// Assigning a different instance through the setter raises a notification for the new
        /// reference.
        /// </summary>
        ObservableRangeCollection<PieceJointeFileViewModel> piecesJointesReponse = new ObservableRangeCollection<PieceJointeFileViewModel>();
        public ObservableRangeCollection<PieceJointeFileViewModel> PiecesJointesReponse
        {
            get
            {
                return piecesJointesReponse;
            }
            set
            {
                if (Equals(piecesJointesReponse, value))
                {
                    return;
                }
                piecesJointesReponse = value;
                InvokePropertyChanged(nameof(PiecesJointesReponse));
            }
        }
        ObservableRangeCollection<PieceJointeFileViewModel> piecesJointesQuestion = new ObservableRangeCollection<PieceJointeFileViewModel>();
        public ObservableRangeCollection<PieceJointeFileViewModel> PiecesJointesQuestion
        {
            get
            {
                return piecesJointesQuestion;
            }
            set
            {
                if (Equals(piecesJointesQuestion, value))
                {
                    return;
                }
                piecesJointesQuestion = value;
                InvokePropertyChanged(nameof(PiecesJointesQuestion));
            }
        }
        #endregion

        /// <summary>
        /// The view starts busy with its content hidden, and stays so until InitializeReponse
        /// reaches its end.
        /// </summary>
        public PointArretReponseViewModel()
        {
            IsBusy = true;
            IsContentVisible = false;
        }

        #region methods
        /// <summary>
        /// Contains no await, so all the work runs synchronously on the caller's thread before the
        /// returned task completes.
        /// </summary>
        public async Task InitializeReponse(IEchangePointArret paApi, System.Collections.Generic.IReadOnlyList<belvaRix.Contracts.Interfaces.IPieceJointe> pieceJointes)
        {
            // A second call changes nothing, even if it is given a different exchange.
            if (_isInitialized)
            {
                return;
            }

            pointArretApi = paApi;

            DestinatairesA = pointArretApi.DestinatairesA;
            DestinatairesCC = pointArretApi.DestinatairesCc;
            Objet = pointArretApi.Objet;
            Emetteur = pointArretApi.Author;
            ProblemeRencontre = pointArretApi.Probleme;
            SolutionPropose = pointArretApi.SolutionProposee;

            // Worked cases: with no reply and authorised, CanSubmit=true, ShowAlert=false,
            // ShowEditable=true and ShowReponse=true. With no reply and not authorised,
            // CanSubmit=false, ShowAlert=true, ShowEditable=false and ShowReponse=false. With a
            // reply, CanSubmit, ShowAlert and ShowEditable are false and ShowReponse is true.
            // ShowEditableReponse always equals CanSubmitReponse, because CanSubmit already
            // requires HasNoReponse.
            HasNoReponse = pointArretApi.Reponse == null;
            bool hasRight = paApi.Autorisation == belvaRix.Contracts.Enum.Echanges.PointArretAutorisationLevelEnum.Authorized;
            CanSubmitReponse = HasNoReponse && hasRight;
            ShowAlert = !CanSubmitReponse && HasNoReponse;
            ShowEditableReponse = CanSubmitReponse && HasNoReponse;
            ShowReponse = !ShowAlert;

            // Copied after the flags are computed. When no reply exists this stays null, so the
            // editable field starts empty.
            Reponse = paApi.Reponse;

            // Both attachment lists of the exchange are read through Count, so they have to be
            // non-null here.
            ShowReponseFiles = pointArretApi.PiecesJointesReponse.Count > 0;
            ShowFiles = pointArretApi.PiecesJointesQuestion.Count > 0;

            // Set before the attachment loops run, so the guard blocks repeated calls from this
            // point even while the lists are still being filled.
            _isInitialized = true;

            if (pointArretApi.PiecesJointesReponse.Count > 0)
            {
                foreach (belvaRix.Contracts.Interfaces.IPieceJointe pieceJointe in pointArretApi.PiecesJointesReponse)
                {
                    // Each attachment is wrapped together with the affaire id as text, and
                    // TryGetFilePath is called on it before the wrapper joins the bound
                    // collection. The question attachments below follow the same steps.
                    var fileModel = new PieceJointeFileViewModel(pieceJointe, pointArretApi.IdAffaire.ToString());
                    fileModel.TryGetFilePath(out string pathFile);
                    PiecesJointesReponse.Add(fileModel);
                }
            }

            if (pointArretApi.PiecesJointesQuestion.Count > 0)
            {
                foreach (belvaRix.Contracts.Interfaces.IPieceJointe pieceJointe in pointArretApi.PiecesJointesQuestion)
                {
                    var fileModel = new PieceJointeFileViewModel(pieceJointe, pointArretApi.IdAffaire.ToString());
                    fileModel.TryGetFilePath(out string pathFile);
                    PiecesJointesQuestion.Add(fileModel);
                }
            }
            // These are reached only after both lists are filled. An exception earlier in the
            // method leaves the view busy and its content hidden.
            IsBusy = false;
            IsContentVisible = true;
        }

        /// <summary>
        /// Sends only the exchange Id and the current Reponse text. The attachments sent come from
        /// the base PiecesJointes, which the add and delete commands fill; PiecesJointesReponse is
        /// not used. IsBusy is true for the duration of the call.
        /// </summary>
        public async Task<System.Collections.Generic.IDictionary<string, string>> Reply()
        {
            IsBusy = true;
            try
            {
                // ToList takes a copy of the attachment list at this moment, so the list that is
                // sent does not change if PiecesJointes is edited while the call is awaited.
                System.Collections.Generic.IDictionary<string, string> errors = await PointArretService.ReplyPointArret(new PointArretApi()
                {
                    Id = pointArretApi.Id,
                    Reponse = Reponse
                }, PiecesJointes.ToList());
                return errors;
            }
            finally
            {
                // Reset even if the service call throws.
                IsBusy = false;
            }
        }

        #endregion
    }
}
