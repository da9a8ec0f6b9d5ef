using System;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Workflow step of an affaire (for one tranche) that contacts can be sent about. AffaireId,
    /// AffaireEtapeId, WorkflowEtapeId and EtapeActionPossibleId together identify it.
    /// </summary>
    public interface IAffaireWorkflowConfiguration
    {
        int AffaireId { get; }
        int AffaireEtapeId { get; }
        int WorkflowEtapeId { get; }
        int? EtapeActionPossibleId { get; }
        string WorkflowEtapeLibelle { get; }
        string AffaireEtapeLibelle { get; }
        string EtapeActionPossibleLibelle { get; }
        int Tranche { get; }
        string NomTranche { get; }
        int TypeLiaison { get; }
    }

    /// <summary>
    /// Recipient of the contacts about a workflow step of an affaire (keyed like
    /// IAffaireWorkflowConfiguration).
    /// </summary>
    public interface IAffaireWorkflowConfigurationMail : IMailResolverResult
    {
        int AffaireId { get; }
        int AffaireEtapeId { get; }
        int WorkflowEtapeId { get; }
        int? EtapeActionPossibleId { get; }
    }
}
