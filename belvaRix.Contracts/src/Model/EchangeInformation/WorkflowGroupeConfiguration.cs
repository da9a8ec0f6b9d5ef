using System.Collections.Generic;
using System.Runtime.Serialization;
using belvaRix.Contracts.Interfaces.Echanges;

namespace belvaRix.Contracts.Model.EchangeInformation
{
    /// <summary>
    /// Group of the workflow of an affaire, as offered when choosing the step of a new point
    /// d'arrêt: group, then presentation group, then workflow step, then step of the affaire (one
    /// per tranche).
    /// </summary>
    [DataContract]
    public class WorkflowGroupeConfiguration
    {
        [DataMember(Order = 1)]
        public int WorkflowGroupeId { get; set; }

        [DataMember(Order = 2)]
        public string WorkflowGroupeLibelle { get; set; }

        [DataMember(Order = 3)]
        public List<WorkflowPresentationGroupeConfiguration> WorkflowPresentationGroupeConfigurationList { get; set; } = new List<WorkflowPresentationGroupeConfiguration>();
    }

    [DataContract]
    public class WorkflowPresentationGroupeConfiguration
    {
        [DataMember(Order = 1)]
        public int WorkflowPresentationGroupeId { get; set; }

        [DataMember(Order = 2)]
        public string WorkflowPresentationGroupeLibelle { get; set; }

        [DataMember(Order = 3)]
        public List<WorkflowEtapeConfiguration> WorkflowEtapeConfigurationList { get; set; } = new List<WorkflowEtapeConfiguration>();
    }

    [DataContract]
    public class WorkflowEtapeConfiguration
    {
        [DataMember(Order = 1)]
        public int WorkflowEtapeId { get; set; }

        [DataMember(Order = 2)]
        public string WorkflowEtapeLibelle { get; set; }

        [DataMember(Order = 3)]
        public List<AffaireEtapeWorkflowConfiguration> AffaireEtapeWorkflowConfigurationList { get; set; } = new List<AffaireEtapeWorkflowConfiguration>();
    }

    /// <summary>
    /// Step of the affaire (one tranche) on which a point d'arrêt can be created.
    /// </summary>
    [DataContract]
    public class AffaireEtapeWorkflowConfiguration : ICreatePointArret
    {
        [DataMember(Order = 1)]
        public int AffaireEtapeId { get; set; }

        [DataMember(Order = 2)]
        public string AffaireEtapeLibelle { get; set; }

        [DataMember(Order = 3)]
        public int AffaireEtapeTranche { get; set; }
    }
}
