using System.Collections.Generic;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Step of a workflow. TypeLiaison holds a CoreTypeLiaisonEnum value (see EtapeWorkflowMixins).
    /// </summary>
    public interface IEtapeWorkflow
    {
        int Id { get; }
        int FkIdWorkflowGroupe { get; }
        string GroupeLibelle { get; }
        string Libelle { get; }
        int TypeLiaison { get; }
        bool HasTranches { get; }
        int FkIdTypeWorkflowProcessus { get; }
        int Priorite { get; }
        int TypeLiaisonContacts { get; }
        bool DossierERDF { get; }
        bool DossierER { get; }
        bool DossierBranchement { get; }
        IReadOnlyList<IEtapeWorkflowFichierAttendu> Fichiers { get; }
    }

    /// <summary>
    /// File expected at a workflow step.
    /// </summary>
    public interface IEtapeWorkflowFichierAttendu
    {
        int Id { get; }
        string Libelle { get; }
        int Ordre { get; }
    }
}
