namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Step of the workflow of an affaire (FkIdWorkflowEtape), for one tranche.
    /// </summary>
    public interface IAffaireEtape
    {
        int Id { get; }
        int FkIdWorkflowEtape { get; }
        int FkIdTypeEtatEtape { get; }
        string Libelle { get; }
        string FkIdEntreprise { get; }
        int Tranche { get; }
        string NomTranche { get; }
    }
}
