using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Enum.MarquagePiquetage;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.Services.Externes;
using dralaVia.Mobile.Models;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.MarquagePiquetage
{
    /// <summary>
    /// Read-only summary of a submitted or validated marquage-piquetage: its affaire, reference,
    /// place, DT/DICT elements, works and techniques, networks' operators and their attestations.
    /// </summary>
    public class MarquagePiquetageDetailsViewModel : PageViewModelBase
    {
        private readonly ILifetimeScope _scope = ((App) Application.Current).ApplicationScope;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private IMarquagePiquetage _marquage;
        private IAffaire _affaire;
        private bool _workInProgress;
        private IList<SectionModel> _travaux;
        private IList<SectionModel> _inventaire;

        public MarquagePiquetageDetailsViewModel()
        {
            Title = "Marquage piquetage";
        }

        public bool WorkInProgress
        {
            get => _workInProgress;
            set
            {
                if (_workInProgress == value) return;
                _workInProgress = value;
                OnPropertyChanged();
            }
        }

        public IMarquagePiquetage Marquage
        {
            get => _marquage;
            private set
            {
                _marquage = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(TypeStatus));
                OnPropertyChanged(nameof(TypeDt));
                OnPropertyChanged(nameof(TypeElementPrisEnCompte));
                OnPropertyChanged(nameof(ExploitantsComments));
            }
        }

        public IAffaire Affaire
        {
            get => _affaire;
            private set
            {
                _affaire = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(Ville));
            }
        }

        public string Ville => Affaire == null ? null : $"{Affaire.CodePostal} {Affaire.Commune}".Trim();

        public TypeStatusMarquagePiquetageEnum TypeStatus => (TypeStatusMarquagePiquetageEnum) (Marquage?.Status ?? 0);

        public string TypeDt
        {
            get
            {
                switch ((TypeDtDictEnum) (Marquage?.TypeDt ?? 0))
                {
                    case TypeDtDictEnum.DtDictConjointe:
                        return "conjointe";
                    case TypeDtDictEnum.DtDictDisjointe:
                        return "disjointe";
                    default:
                        return null;
                }
            }
        }

        public IList<string> TypeElementPrisEnCompte => Marquage?.TypeElementList() ?? new List<string>();

        public IList<SectionModel> Travaux
        {
            get => _travaux;
            private set
            {
                _travaux = value;
                OnPropertyChanged();
            }
        }

        public IList<SectionModel> Inventaire
        {
            get => _inventaire;
            private set
            {
                _inventaire = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The operators whose attestation carries a comment.
        /// </summary>
        public IList<IExploitantReseau> ExploitantsComments => Marquage?.Exploitants?
            .Where(a => !string.IsNullOrWhiteSpace(a.Attestation?.Commentaire))
            .ToList() ?? new List<IExploitantReseau>();

        public async Task Initialize(int marquagePiquetageId)
        {
            WorkInProgress = true;
            try
            {
                var marquage = await _scope.Resolve<MarquagePiquetageService>().OneAsync(marquagePiquetageId, _cancellationTokenSource.Token);
                if (marquage == null)
                {
                    MessageBox.SetMessage(MessageType.Danger, "Impossible de récupérer le marquage piquetage.", false);
                    MessageBox.Visible = true;
                    return;
                }

                Marquage = marquage;
                Title = string.IsNullOrEmpty(marquage.GuichetUnique) ? "Marquage piquetage" : marquage.GuichetUnique;
                Travaux = marquage.TypeNatureTravauxList();
                Inventaire = marquage.TypeReseauList();
                Affaire = await _scope.Resolve<IAffaireService>().OneAsync(marquage.FkIdAffaire, _cancellationTokenSource.Token);
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception)
            {
                MessageBox.SetMessage(MessageType.Warning, "Erreur de communication avec le serveur.", false);
                MessageBox.Visible = true;
            }
            finally
            {
                WorkInProgress = false;
            }
        }
    }
}
