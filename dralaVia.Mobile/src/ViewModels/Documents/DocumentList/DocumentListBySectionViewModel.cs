using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.Network;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.Models.Documents;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Documents.DocumentList
{
    /// <summary>
    /// Base of the pages that list files by section, tranche and folder; the page builds its views
    /// each time Documents changes.
    /// </summary>
    public abstract class DocumentListBySectionViewModel : PageViewModelBase
    {
        protected readonly ILifetimeScope Scope = ((App)Application.Current).ApplicationScope;
        protected readonly CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();

        protected IAffaireExterneService AffairesExterneService => Scope?.Resolve<IAffaireExterneService>();
        protected IAffaireService AffaireService => Scope?.Resolve<IAffaireService>();

        private IList<DocumentDetailsSection> _documents = new List<DocumentDetailsSection>();
        private bool _hasDocuments = true;

        public IList<DocumentDetailsSection> Documents
        {
            get => _documents;
            set
            {
                if (Equals(_documents, value)) return;
                _documents = value ?? new List<DocumentDetailsSection>();
                OnPropertyChanged();
                HasDocuments = _documents.Any();
            }
        }

        public bool HasDocuments
        {
            get => _hasDocuments;
            set { if (_hasDocuments == value) return; _hasDocuments = value; OnPropertyChanged(); }
        }

        public Command RefreshCommand => new Command(async () =>
        {
            IsBusy = true;
            await Load(true);
            IsBusy = false;
        });

        public Task Initialize() => Load(false);

        private async Task Load(bool force)
        {
            try
            {
                await Refresh(force);
            }
            catch (TaskCanceledException) { }
            catch (ApiTimeoutException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Temps d'attente du serveur dépassé.");
            }
            catch (ApiException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Erreur de communication avec le serveur..");
            }
        }

        /// <summary>
        /// Fills Documents; force asks the services to bypass their caches.
        /// </summary>
        protected abstract Task Refresh(bool force);

        /// <summary>
        /// Deletes on the server the attachment whose delete button was tapped (only connection
        /// attachments can be deleted), then reloads the list.
        /// </summary>
        public async Task DeletePieceJointe(object file)
        {
            if (!(file is BranchementPieceJointeViewModel pieceJointe)) return;
            if (!ViewModelHelper.CheckInternetAvailability(Scope.Resolve<IConnectivityService>(), MessageBox)) return;

            var result = await pieceJointe.DeletePieceJointe();
            pieceJointe.DeleteResponseValidity = result;

            if (!result.IsSuccess)
            {
                var messages = result.Content?.Messages;
                MessageBox.SetMessage(MessageType.Warning, messages != null && messages.Any()
                    ? string.Join("\n", messages)
                    : "La pièce jointe n'a pas pu être supprimée.");
                return;
            }

            MessageBox.SetMessage(MessageType.Success, "La pièce jointe a été supprimée.", true);
            await Load(true);
        }
    }
}
