/*
 * Declares async reads of an affaire's workflow, either as a list of étapes or as an
 * AffaireWorkflowWithFiles.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;

namespace belvaRix.Contracts.Api
{
    public interface IWebServiceWorkflow
    {
        Task<IEnumerable<IEtapeWorkflow>> WorkflowByIdAffaire(int idAffaire, CancellationToken ctk = default);

        Task<AffaireWorkflowWithFiles> WorkflowWithFilesByIdAffaire(int idAffaire, CancellationToken ctk = default);
    }
}
