/*
 * Declares the async calls for attestations achèvement travaux: listing them for an affaire,
 * fetching one with its files, saving one, and reading the tranches and expected pièces jointes.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Api
{
    public interface IWebServiceAttestationAchevementTravaux
    {
        Task<IEnumerable<IAttestationAchevementTravaux>> AttestationAchevementTravauxByAffaire(int idAffaire, CancellationToken ctk = default);
        Task<IAttestationAchevementTravaux> GetAttestationAchevementTravaux(int idAat, CancellationToken ctk = default);
        /// <summary>
        /// Returns an int-keyed dictionary of strings for one affaire.
        /// </summary>
        Task<Dictionary<int, string>> StarterTranches(int idAffaire, CancellationToken ctk = default);
        Task<IEnumerable<IAttestationAchevementTravauxFile>> AttestationAchevementTravauxFiles(int id, CancellationToken ctk = default);
        Task<IAttestationAchevementTravaux> SaveAttestationAchevementTravaux(IAttestationAchevementTravaux aat, CancellationToken ctk = default);
        Task<IEnumerable<IPieceJointeDemandeeAat>> ListePiecesJointes(int idAffaire, CancellationToken ctk = default);
    }
}
