/*
 * Builds download URIs as plain strings for pièces jointes, affaire files, coordination sécurité
 * files and branchement files; unlike the other contracts, these methods are synchronous and take
 * no cancellation token.
 */
namespace belvaRix.Contracts.Api
{
    public interface IWebServiceDownload
    {
        #region Pièces jointes

        string GeneratePieceJointeDownloadUri(int id);

        #endregion

        #region Files affaires

        string GenerateAffaireFileDownloadUri(int id);

        #endregion

        #region Decouverte fichiers liés aux CS

        string GenerateCoordinationSecuriteFileDownloadUri(int id, int type);

        #endregion

        string GenerateBranchementPjFileDownloadUri(string ogedId, int typeCodeDoc, int affaireId);
    }
}
