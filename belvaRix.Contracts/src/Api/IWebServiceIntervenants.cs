/*
 * Declares async lists of the intervenants who validate marquage piquetage and attestations
 * achèvement travaux; neither takes parameters.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Api
{
    public interface IWebServiceIntervenants
    {
        Task<IEnumerable<IIntervenantAffaire>> ListeValideursMarquagePiquetage(CancellationToken ctk = default);
        Task<IEnumerable<IIntervenantAffaire>> ListeValideursAttestationAchevementTravaux(CancellationToken ctk = default);

    }
}
