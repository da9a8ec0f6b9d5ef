/*
 * Declares the async branchement calls: uploading or deleting a pièce jointe described by
 * OgedPieceJointePpOsrApi, and reading jalons and Oged documents for affaires.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model.FicheComptage;

namespace belvaRix.Contracts.Api
{
    public interface IWebServiceBranchement
    {
        Task<string> DeposePieceJointeBranchementMultipart(OgedPieceJointePpOsrApi pjApi, IUploadPieceJointe pj, CancellationToken ctk = default);

        /// <summary>
        /// Of the two Branchement overloads, this one filters by date and contract number and pages
        /// with skip/take to return many; the next returns one by affaire id.
        /// </summary>
        Task<IEnumerable<AffaireJalons>> Branchement(System.DateTime date, string numContrat, int skip, int take, CancellationToken ctk = default);

        Task<AffaireJalons> Branchement(int affaireId, CancellationToken ctk = default);

        Task<OgedPieceJointeResultApi> OgedDocuments(int affaireId, TypeModeleDocumentOgedEnum typeModeleDoc, CancellationToken ctk = default);

        Task<ResponseValidity> DeletePieceJointeBranchement(OgedPieceJointePpOsrApi fileInfo, CancellationToken ctk = default);


    }
}
