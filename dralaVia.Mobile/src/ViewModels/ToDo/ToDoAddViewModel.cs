using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Model.EchangeInformation;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.Models;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.ToDo
{
    /// <summary>
    /// Form of a new exchange on a workflow step: a contact (recipient, copies, object, message)
    /// or a point d'arrêt (recipient, object, problem, proposed solution), with attachments.
    /// </summary>
    public class ToDoAddViewModel : ToDoFormViewModelBase
    {
        private IAffaireWorkflowConfiguration _configuration;
        private IList<IAffaireWorkflowConfigurationMail> _mails = new List<IAffaireWorkflowConfigurationMail>();
        private IList<DestinataireSimple> _destinatairesPointArret = new List<DestinataireSimple>();

        private IList<string> _choixDestinataires;
        private string _destinataire;
        private string _destinataireError;
        private string _copiesCarbonnesError;
        private string _objet;
        private string _objetError;
        private string _probleme;
        private string _problemeError;
        private string _solutionProposee;
        private string _message;
        private string _messageError;

        public IList<string> ChoixDestinataires
        {
            get => _choixDestinataires;
            set { if (Equals(_choixDestinataires, value)) return; _choixDestinataires = value; OnPropertyChanged(); }
        }

        public string Destinataire
        {
            get => _destinataire;
            set { if (string.Equals(_destinataire, value, StringComparison.Ordinal)) return; _destinataire = value; OnPropertyChanged(); }
        }

        public string DestinataireError
        {
            get => _destinataireError;
            set { if (string.Equals(_destinataireError, value, StringComparison.Ordinal)) return; _destinataireError = value; OnPropertyChanged(); }
        }

        public ObservableCollection<object> CopiesCarbonnes { get; } = new ObservableCollection<object>();

        public string CopiesCarbonnesError
        {
            get => _copiesCarbonnesError;
            set { if (string.Equals(_copiesCarbonnesError, value, StringComparison.Ordinal)) return; _copiesCarbonnesError = value; OnPropertyChanged(); }
        }

        public string Objet
        {
            get => _objet;
            set { if (string.Equals(_objet, value, StringComparison.Ordinal)) return; _objet = value; OnPropertyChanged(); }
        }

        public string ObjetError
        {
            get => _objetError;
            set { if (string.Equals(_objetError, value, StringComparison.Ordinal)) return; _objetError = value; OnPropertyChanged(); }
        }

        public string Probleme
        {
            get => _probleme;
            set { if (string.Equals(_probleme, value, StringComparison.Ordinal)) return; _probleme = value; OnPropertyChanged(); }
        }

        public string ProblemeError
        {
            get => _problemeError;
            set { if (string.Equals(_problemeError, value, StringComparison.Ordinal)) return; _problemeError = value; OnPropertyChanged(); }
        }

        public string SolutionProposee
        {
            get => _solutionProposee;
            set { if (string.Equals(_solutionProposee, value, StringComparison.Ordinal)) return; _solutionProposee = value; OnPropertyChanged(); }
        }

        public string Message
        {
            get => _message;
            set { if (string.Equals(_message, value, StringComparison.Ordinal)) return; _message = value; OnPropertyChanged(); }
        }

        public string MessageError
        {
            get => _messageError;
            set { if (string.Equals(_messageError, value, StringComparison.Ordinal)) return; _messageError = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Loads the recipients the step allows, once.
        /// </summary>
        public async Task Initialize(IAffaireWorkflowConfiguration configuration)
        {
            if (_configuration != null || configuration == null) return;
            _configuration = configuration;

            IsWorking = true;
            try
            {
                if (ToDoType == ToDoType.PointDArret)
                {
                    var parameters = await Scope.Resolve<IWebServiceEchangePointArret>().GetCreatePointArretParameters(configuration.AffaireEtapeId, CancellationTokenSource.Token);
                    _destinatairesPointArret = parameters?.DestinatairesDefault ?? new List<DestinataireSimple>();
                    ChoixDestinataires = _destinatairesPointArret.Select(d => d.Value).ToList();
                }
                else
                {
                    var mails = await Scope.Resolve<ContactService>().GetAffaireWorkflowConfigurationMailContact(
                        configuration.AffaireId, configuration.AffaireEtapeId, configuration.WorkflowEtapeId, CancellationTokenSource.Token);
                    _mails = mails?.Where(m => !string.IsNullOrEmpty(m.Mail)).ToList() ?? new List<IAffaireWorkflowConfigurationMail>();
                    ChoixDestinataires = _mails.Select(m => m.Mail).Distinct().ToList();
                }

                Destinataire = ChoixDestinataires.Count == 1 ? ChoixDestinataires[0] : Destinataire;
            }
            catch (System.Threading.Tasks.TaskCanceledException) { }
            catch (ApiException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Les destinataires n'ont pas pu être récupérés.");
            }
            finally
            {
                IsWorking = false;
            }
        }

        /// <summary>
        /// Null when the form is incomplete (the errors show on the fields), otherwise whether the
        /// server took the exchange.
        /// </summary>
        public async Task<bool?> Send()
        {
            if (!Validate()) return null;

            IsSending = true;
            try
            {
                return ToDoType == ToDoType.PointDArret ? await SendPointArret() : await SendContact();
            }
            catch (System.Threading.Tasks.TaskCanceledException)
            {
                return null;
            }
            catch (ApiException)
            {
                return false;
            }
            finally
            {
                IsSending = false;
            }
        }

        private async Task<bool> SendContact()
        {
            var mail = _mails.FirstOrDefault(m => string.Equals(m.Mail, Destinataire, StringComparison.OrdinalIgnoreCase));
            var contact = new Contact
            {
                FkIdAffaire = _configuration.AffaireId,
                FkIdAffaireEtape = _configuration.AffaireEtapeId,
                FkIdEtapeActionPossible = _configuration.EtapeActionPossibleId,
                Tranche = _configuration.Tranche,
                Created = DateTime.Now,
                Objet = Objet,
                Message = Message,
                Destinataire = Destinataire,
                DestinataireId = mail?.Id,
                DestinataireType = mail?.ForType ?? 0,
                Cc = string.Join(";", CopiesCarbonnes.Select(c => c.ToString()))
            };

            var result = await Scope.Resolve<ContactService>().DeposeAsync(contact, PiecesJointes.ToList(), CancellationTokenSource.Token);
            // The affaire's Contact tab reloads on this message.
            if (result != null) MessagingCenter.Send(nameof(ToDoAddViewModel), "AddNew", ToDoType);
            return result != null;
        }

        private async Task<bool> SendPointArret()
        {
            var destinataire = _destinatairesPointArret.FirstOrDefault(d => d.Value == Destinataire);
            var pointArret = new PointArretApi
            {
                IdAffaireEtape = _configuration.AffaireEtapeId,
                Destinataires = new List<string> { destinataire?.Key ?? Destinataire },
                DestinatairesNotification = new List<string>(),
                Objet = Objet,
                Probleme = Probleme,
                SolutionProposee = SolutionProposee
            };

            var errors = await Scope.Resolve<IWebServiceEchangePointArret>().CreatePointArret(pointArret, PiecesJointes.ToList(), CancellationTokenSource.Token);
            return errors == null || !errors.Any();
        }

        private bool Validate()
        {
            DestinataireError = string.IsNullOrWhiteSpace(Destinataire) ? "Le destinataire est obligatoire" : null;
            ObjetError = string.IsNullOrWhiteSpace(Objet) ? "L'objet est obligatoire" : null;
            ProblemeError = ToDoType == ToDoType.PointDArret && string.IsNullOrWhiteSpace(Probleme) ? "Le problème est obligatoire" : null;
            MessageError = ToDoType == ToDoType.Contact && string.IsNullOrWhiteSpace(Message) ? "Le message est obligatoire" : null;
            CopiesCarbonnesError = null;

            return DestinataireError == null && ObjetError == null && ProblemeError == null && MessageError == null;
        }
    }
}
