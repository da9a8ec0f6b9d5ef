using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Model.EchangeInformation;
using belvaRix.Models;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Models;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.PointArret
{
    /// <summary>
    /// Choice of where a new point d'arrêt applies: a service (prestation) for a connection
    /// affaire, or a step of the workflow, by group, for a network affaire.
    /// </summary>
    public class PointArretEtapeChooseViewModel : PageViewModelBase
    {
        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        private IList<CreatePointArretPrestation> _prestations;
        private IList<WorkflowGroupeConfiguration> _groups;

        public int AffaireId { get; set; }

        public TypeDossierEnum TypeDosser { get; set; }

        /// <summary>
        /// The affaire page gives BrancheTravaux for a connection affaire (and BranchementEtude
        /// for a network one), as it does to choose its overview.
        /// </summary>
        private bool IsBranchement => TypeDosser == TypeDossierEnum.BrancheTravaux;

        public IList<CreatePointArretPrestation> Prestations
        {
            get => _prestations;
            set { if (Equals(_prestations, value)) return; _prestations = value; OnPropertyChanged(); }
        }

        public IList<WorkflowGroupeConfiguration> Groups
        {
            get => _groups;
            set { if (Equals(_groups, value)) return; _groups = value; OnPropertyChanged(); }
        }

        public async Task Initialize()
        {
            IsBusy = true;
            try
            {
                var service = _scope.Resolve<PointArretService>();
                if (IsBranchement)
                {
                    Prestations = (await service.GetAffairePrestations(AffaireId, _cancellationTokenSource.Token))?.ToList();
                }
                else
                {
                    Groups = (await service.GetAffaireWorkflowConfiguration(AffaireId, _cancellationTokenSource.Token))?.ToList();
                }

                // The service answers null when the configuration could not be had.
                if (Prestations == null && Groups == null)
                {
                    MessageBox.SetMessage(MessageType.Warning, "Les étapes de l'affaire n'ont pas pu être récupérées.");
                }
            }
            catch (TaskCanceledException) { }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
