/*
 * Loads the attestations of one affaire and exposes them as card view models for the home page,
 * together with an edit flag and the text shown when the list is empty. Initialize must be called
 * after construction. It sets CanEdit, fetches through AatService resolved from the application's
 * Autofac scope, and projects each record into an AatCardViewModel. Any failure during the fetch
 * is treated as missing access: the message switches to the no-access text and the list becomes
 * empty. Each setter raises a change notification only when the value differs.
 */
using Autofac;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Services.Externes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using dralaVia.Mobile.Interfaces;

namespace dralaVia.Mobile.ViewModels.AAT
{
    public class AatHomeViewModel : PageViewModelBase
    {
        private readonly ILifetimeScope _scope = ((App)Xamarin.Forms.Application.Current).ApplicationScope;
        /// <summary>
        /// Its token is handed to the service call in Initialize.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Resolved again on every access. A null scope yields null here, and the call in
        /// Initialize then throws inside its try, which lands in the no-access branch.
        /// </summary>
        private AatService AatService => _scope?.Resolve<AatService>();

        private string _emptyOrNotAuthorized = "Aucune attestation d'achévement de travaux n'a été créée sur l'affaire";
        public string EmptyOrNotAuthorized
        {
            get => _emptyOrNotAuthorized;
            set
            {
                if (string.Equals(_emptyOrNotAuthorized,value,StringComparison.Ordinal))
                {
                    return;
                }

                _emptyOrNotAuthorized = value;
                OnPropertyChanged();
            }
        }

        private IEnumerable<AatCardViewModel> _aatCards;
        public IEnumerable<AatCardViewModel> AatCards
        {
            get => _aatCards;
            set
            {
                // Equals on sequences compares references, so assigning any new sequence raises a
                // notification.
                if (Equals(_aatCards, value))
                {
                    return;
                }

                _aatCards = value;
                OnPropertyChanged();
            }
        }

        private bool _canEdit = false;
        public bool CanEdit
        {
            get => _canEdit;
            set {
                if (_canEdit == value)
                {
                    return;
                }

                _canEdit = value;
                OnPropertyChanged();
            }
        }

        public async Task Initialize(int idAffaire, bool canWrite)
        {
            CanEdit = canWrite;
            try
            {
                var result = await AatService.AttestationsAchevementTravauxByAffaire(idAffaire, _cancellationTokenSource.Token);
                // Select is lazy, so card view models are built when the view enumerates AatCards,
                // and a fresh set is built on each enumeration.
                AatCards = result.Select(a => new AatCardViewModel(a));
                
            }
            catch
            {
                EmptyOrNotAuthorized = "Vous n'avez pas accès à ce module";
                AatCards = new List<AatCardViewModel>();
            }
        }
    }
}
