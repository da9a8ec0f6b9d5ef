/*
 * Holds an affaire's id and number and loads the tranches offered for starting a new attestation,
 * keyed by id with a display name. Initialize fetches them through AatService from the
 * application's Autofac scope. Any failure leaves an empty dictionary, so the view shows
 * EmptyMessage rather than an error.
 */
using Autofac;
using dralaVia.Mobile.Core.Services.Externes;
using dralaVia.Mobile.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace dralaVia.Mobile.ViewModels.AAT
{
    public class AatStarterViewModel: PageViewModelBase, IHaveMessageBox
    {
        private readonly ILifetimeScope _scope = ((App)Xamarin.Forms.Application.Current).ApplicationScope;

        public int IdAffaire { get; }
        public string NumeroAffaire { get; }

        private AatService AatService => _scope?.Resolve<AatService>();

        private Dictionary<int, string> _tranchesPossibles;
        public Dictionary<int, string> TranchesPossibles
        {
            get => _tranchesPossibles;
            set
            {
                // Dictionaries compare by reference here, so each newly assigned dictionary raises
                // a notification even when its contents match.
                if (Equals(_tranchesPossibles, value))
                {
                    return;
                }
                _tranchesPossibles = value;
                OnPropertyChanged();
            }
        }

        public string EmptyMessage
        {
            get { return "Aucune tranche AAT existante..."; }
        }

        public AatStarterViewModel(int idAffaire, string numeroAffaire)
        {
            IdAffaire = idAffaire;
            NumeroAffaire = numeroAffaire;
        }

        public async Task Initialize()
        {
            try
            {
                var result = await AatService.StarterTranches(IdAffaire);
                TranchesPossibles = result;
            }
            catch
            {
                // Replacing the dictionary with an empty one rather than null keeps bindings
                // enumerable after a failed load.
                TranchesPossibles =  new Dictionary<int, string>();
            }
        }

    }
}
