using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces.Echanges;
using belvaRix.Contracts.Model.EchangeInformation;
using dralaVia.Mobile.Core.WebServices.Exceptions;

namespace dralaVia.Mobile.ViewModels.PointArret
{
    /// <summary>
    /// Form of a new point d'arrêt on the chosen step: recipients (the first one proposed is
    /// preselected), object (picked from the standard list, with a precision for "Autre"),
    /// problem, proposed solution and attachments. Sending needs a connection.
    /// </summary>
    public class PointArretCreateViewModel : PointArretViewModel
    {
        private const string ObjetAutre = "Autre";

        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        private ICreatePointArret _etape;
        private IList<string> _objectList;
        private string _objet2;
        private bool _showObject2;
        private bool _isWorkingOrSending;

        public IList<string> ObjectList
        {
            get => _objectList;
            set { if (Equals(_objectList, value)) return; _objectList = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Precision typed when the object chosen is "Autre".
        /// </summary>
        public string Objet2
        {
            get => _objet2;
            set { if (string.Equals(_objet2, value, StringComparison.Ordinal)) return; _objet2 = value; OnPropertyChanged(); }
        }

        public bool ShowObject2
        {
            get => _showObject2;
            set { if (_showObject2 == value) return; _showObject2 = value; OnPropertyChanged(); }
        }

        public bool IsWorkingOrSending
        {
            get => _isWorkingOrSending;
            set { if (_isWorkingOrSending == value) return; _isWorkingOrSending = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Loads the recipients and standard objects of the step, once (the page calls it each
        /// time it appears, also after the object picker closes).
        /// </summary>
        public async Task InitializeCreate(ICreatePointArret etape)
        {
            if (_etape != null || etape == null) return;
            _etape = etape;

            IsBusy = true;
            IsWorkingOrSending = true;
            try
            {
                var parameters = await PointArretService.GetCreatePointArretParameters(etape.AffaireEtapeId, _cancellationTokenSource.Token)
                                 ?? new CreatePointArretParameters();
                parameters.DestinatairesDefault = parameters.DestinatairesDefault ?? new List<DestinataireSimple>();

                CreatePointArretParameters = parameters;
                ObjectList = parameters.ListObjetsStandard;
                DestinatairesChoosable = new ObservableCollection<DestinataireSimple>(parameters.DestinatairesDefault);
                CcChoosable = new ObservableCollection<DestinataireSimple>(parameters.DestinatairesDefault);
                SetDefaultDestinataire();
            }
            catch (TaskCanceledException) { }
            catch (ApiException)
            {
                _etape = null;
                MessageBox.SetMessage(Models.MessageType.Warning, "Les destinataires du point d'arrêt n'ont pas pu être récupérés.");
            }
            finally
            {
                IsBusy = false;
                IsWorkingOrSending = false;
            }
        }

        /// <summary>
        /// Called once an object has been picked: "Autre" asks for a precision.
        /// </summary>
        public void UpdateObjet2()
        {
            ShowObject2 = string.Equals(Objet?.Trim(), ObjetAutre, StringComparison.OrdinalIgnoreCase);
            if (!ShowObject2) Objet2 = null;
        }

        /// <summary>
        /// Checks the form then sends it. Returns the errors by field name ("Destinataires",
        /// "Objet", "Objet2", "Probleme"; string.Empty for the form as a whole), empty on success.
        /// </summary>
        public async Task<IDictionary<string, string>> Create()
        {
            var errors = Validate();
            if (errors.Any()) return errors;

            if (!IsConnected)
            {
                return new Dictionary<string, string> { { string.Empty, "Cette fonctionnalité n'est pas disponible en mode hors ligne" } };
            }

            IsBusy = true;
            IsWorkingOrSending = true;
            try
            {
                var pointArret = new PointArretApi
                {
                    IdAffaireEtape = _etape.AffaireEtapeId,
                    Destinataires = Destinataires.Select(d => d.Key).ToList(),
                    DestinatairesNotification = Cc.Select(d => d.Key).ToList(),
                    Objet = ShowObject2 ? $"{Objet} - {Objet2}" : Objet,
                    Probleme = Probleme,
                    SolutionProposee = SolutionProposee
                };

                return await PointArretService.CreatePointArret(pointArret, PiecesJointes.ToList(), _cancellationTokenSource.Token)
                       ?? new Dictionary<string, string>();
            }
            catch (ApiException)
            {
                return new Dictionary<string, string> { { string.Empty, "Une erreur est survenue durant la création" } };
            }
            finally
            {
                IsBusy = false;
                IsWorkingOrSending = false;
            }
        }

        private IDictionary<string, string> Validate()
        {
            var errors = new Dictionary<string, string>();
            if (_etape == null) errors[string.Empty] = "Les destinataires du point d'arrêt n'ont pas pu être récupérés.";
            if (!Destinataires.Any()) errors["Destinataires"] = "Au moins un destinataire est obligatoire";
            if (string.IsNullOrWhiteSpace(Objet)) errors["Objet"] = "L'objet est obligatoire";
            if (ShowObject2 && string.IsNullOrWhiteSpace(Objet2)) errors["Objet2"] = "La précision de l'objet est obligatoire";
            if (string.IsNullOrWhiteSpace(Probleme)) errors["Probleme"] = "Le problème est obligatoire";
            return errors;
        }
    }
}
