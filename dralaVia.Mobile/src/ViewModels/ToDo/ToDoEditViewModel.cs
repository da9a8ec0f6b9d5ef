using System;
using System.Collections.Generic;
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

namespace dralaVia.Mobile.ViewModels.ToDo
{
    /// <summary>
    /// An exchange opened from a list: shows it and, while it is open, lets the user reply with
    /// attachments (or close a contact, "Solder", with a fixed reply).
    /// </summary>
    public class ToDoEditViewModel : ToDoFormViewModelBase
    {
        private Contact _contact;
        private EchangePointArret _pointArret;
        private IReadOnlyList<IPieceJointe> _anciennesPiecesJointes = new List<IPieceJointe>();
        private bool _isClosed;
        private string _author;
        private string _destinataire;
        private string _objet;
        private string _solutionProposee;
        private string _reponseError;

        /// <summary>
        /// A copy of the contact: the reply typed goes into its Reponse.
        /// </summary>
        public Contact Contact
        {
            get => _contact;
            set { if (Equals(_contact, value)) return; _contact = value; OnPropertyChanged(); }
        }

        public EchangePointArret PointArret
        {
            get => _pointArret;
            set { if (Equals(_pointArret, value)) return; _pointArret = value; OnPropertyChanged(); }
        }

        public IReadOnlyList<IPieceJointe> AnciennesPiecesJointes
        {
            get => _anciennesPiecesJointes;
            set { if (Equals(_anciennesPiecesJointes, value)) return; _anciennesPiecesJointes = value; OnPropertyChanged(); OnPropertyChanged(nameof(HaveAnciennePj)); }
        }

        public bool HaveAnciennePj => AnciennesPiecesJointes != null && AnciennesPiecesJointes.Any();

        /// <summary>
        /// Already answered or closed when opened: nothing more can be sent.
        /// </summary>
        public bool IsClosed
        {
            get => _isClosed;
            set { if (_isClosed == value) return; _isClosed = value; OnPropertyChanged(); }
        }

        public string Author
        {
            get => _author;
            set { if (string.Equals(_author, value, StringComparison.Ordinal)) return; _author = value; OnPropertyChanged(); }
        }

        public string Destinataire
        {
            get => _destinataire;
            set { if (string.Equals(_destinataire, value, StringComparison.Ordinal)) return; _destinataire = value; OnPropertyChanged(); }
        }

        public string Objet
        {
            get => _objet;
            set { if (string.Equals(_objet, value, StringComparison.Ordinal)) return; _objet = value; OnPropertyChanged(); }
        }

        public string SolutionProposee
        {
            get => _solutionProposee;
            set { if (string.Equals(_solutionProposee, value, StringComparison.Ordinal)) return; _solutionProposee = value; OnPropertyChanged(); }
        }

        public string ReponseError
        {
            get => _reponseError;
            set { if (string.Equals(_reponseError, value, StringComparison.Ordinal)) return; _reponseError = value; OnPropertyChanged(); }
        }

        public Task Initialize(ToDoItemViewModel item)
        {
            ToDoType = item.Type;
            ReponseError = null;

            if (item.Contact != null)
            {
                Contact = new Contact(item.Contact);
                IsClosed = Contact.Reponse != null || Contact.Closed != null;
                AnciennesPiecesJointes = Contact.PiecesJointes;
                Title = Contact.Objet;
                Author = Contact.Author;
                Destinataire = Contact.Destinataire;
                Objet = Contact.Objet;
                SolutionProposee = Contact.Message;
            }
            else if (item.PointArret != null)
            {
                PointArret = new EchangePointArret(item.PointArret);
                IsClosed = PointArret.Reponse != null;
                AnciennesPiecesJointes = PointArret.PiecesJointesQuestion;
                Title = PointArret.Objet;
                Author = PointArret.Author;
                Destinataire = PointArret.DestinatairesA;
                Objet = PointArret.Objet;
                SolutionProposee = PointArret.SolutionProposee;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Null when nothing was sent (no reply typed, or offline for a point d'arrêt), otherwise
        /// whether the reply was taken.
        /// </summary>
        public async Task<bool?> Send()
        {
            var reponse = ToDoType == ToDoType.PointDArret ? PointArret?.Reponse : Contact?.Reponse;
            ReponseError = string.IsNullOrWhiteSpace(reponse) ? "La réponse est obligatoire" : null;
            if (ReponseError != null || IsClosed) return null;

            if (ToDoType == ToDoType.PointDArret && !IsConnected)
            {
                MessageBox.SetMessage(MessageType.Info, "Cette fonctionnalité n'est pas disponible en mode hors ligne", false);
                return null;
            }

            IsSending = true;
            try
            {
                if (ToDoType == ToDoType.PointDArret)
                {
                    var errors = await Scope.Resolve<IWebServiceEchangePointArret>().ReplyPointArret(
                        new PointArretApi { Id = PointArret.Id, Reponse = reponse }, PiecesJointes.ToList(), CancellationTokenSource.Token);
                    return errors == null || !errors.Any();
                }

                // Offline, the service keeps the reply to send it later.
                var result = await Scope.Resolve<ContactService>().ReponseAsync(Contact, PiecesJointes.ToList(), CancellationTokenSource.Token);
                return result != null;
            }
            catch (TaskCanceledException)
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
    }
}
