using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.Models;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.ToDo
{
    /// <summary>
    /// Choice of the workflow step a new contact is about, the steps grouped by tranche.
    /// </summary>
    public class ToDoChooseViewModel : PageViewModelBase
    {
        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        private IList<ToDoChooseGroup> _groups;
        private bool _isWorking;

        public int AffaireId { get; set; }

        public ToDoType ToDoType { get; set; }

        public IList<ToDoChooseGroup> Groups
        {
            get => _groups;
            set { if (Equals(_groups, value)) return; _groups = value; OnPropertyChanged(); }
        }

        public bool IsWorking
        {
            get => _isWorking;
            set { if (_isWorking == value) return; _isWorking = value; OnPropertyChanged(); }
        }

        public async Task Initialize()
        {
            IsWorking = true;
            try
            {
                var configurations = await _scope.Resolve<ContactService>().GetAffaireWorkflowConfigurationContact(AffaireId, _cancellationTokenSource.Token);
                if (configurations == null)
                {
                    MessageBox.SetMessage(MessageType.Warning, "Les étapes de l'affaire n'ont pas pu être récupérées.");
                    return;
                }

                Groups = configurations
                    .GroupBy(c => c.Tranche)
                    .OrderBy(g => g.Key)
                    .Select(g => new ToDoChooseGroup(TrancheLibelle(g.First()), g.ToList()))
                    .ToList();
            }
            catch (TaskCanceledException) { }
            catch (ApiException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Erreur de communication avec le serveur..");
            }
            finally
            {
                IsWorking = false;
            }
        }

        private static string TrancheLibelle(IAffaireWorkflowConfiguration configuration)
        {
            if (!string.IsNullOrEmpty(configuration.NomTranche)) return configuration.NomTranche;
            return configuration.Tranche > 0 ? "Tranche " + configuration.Tranche : "Étapes";
        }
    }

    /// <summary>
    /// Steps of one tranche.
    /// </summary>
    public class ToDoChooseGroup
    {
        public ToDoChooseGroup(string libelle, IList<IAffaireWorkflowConfiguration> steps)
        {
            Libelle = libelle;
            Steps = steps;
        }

        public string Libelle { get; }

        public IList<IAffaireWorkflowConfiguration> Steps { get; }
    }
}
