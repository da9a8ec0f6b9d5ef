using System;
using System.Runtime.Serialization;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Model
{
    /// <summary>
    /// Workflow step of an affaire that contacts can be sent about. AffaireId, AffaireEtapeId,
    /// WorkflowEtapeId and EtapeActionPossibleId together identify it.
    /// </summary>
    [DataContract]
    public class AffaireWorkflowConfiguration : IAffaireWorkflowConfiguration
    {
        [DataMember(Order = 1)] public int AffaireId { get; set; }
        [DataMember(Order = 2)] public int AffaireEtapeId { get; set; }
        [DataMember(Order = 3)] public int WorkflowEtapeId { get; set; }
        [DataMember(Order = 4)] public int? EtapeActionPossibleId { get; set; }
        [DataMember(Order = 5)] public string WorkflowEtapeLibelle { get; set; }
        [DataMember(Order = 6)] public string AffaireEtapeLibelle { get; set; }
        [DataMember(Order = 7)] public string EtapeActionPossibleLibelle { get; set; }
        [DataMember(Order = 8)] public int Tranche { get; set; }
        [DataMember(Order = 9)] public string NomTranche { get; set; }
        [DataMember(Order = 10)] public int TypeLiaison { get; set; }
    }

    /// <summary>
    /// Recipient of the contacts about a workflow step of an affaire.
    /// </summary>
    [DataContract]
    public class AffaireWorkflowConfigurationMail : ApiMailResolverResult, IAffaireWorkflowConfigurationMail
    {
        [DataMember] public int AffaireId { get; set; }
        [DataMember] public int AffaireEtapeId { get; set; }
        [DataMember] public int WorkflowEtapeId { get; set; }
        [DataMember] public int? EtapeActionPossibleId { get; set; }
    }

    /// <summary>
    /// Recipient resolved for a prestation of an affaire.
    /// </summary>
    [DataContract]
    public class PrestationMailResolverResult : ApiMailResolverResult, IPrestationMailResolverResult
    {
        public PrestationMailResolverResult() { }

        public PrestationMailResolverResult(IPrestationMailResolverResult other) : base(other)
        {
            if (other == null)
                return;
            Entreprise = other.Entreprise;
            TypePrestation = other.TypePrestation;
            if (other is ApiMailResolverResult api)
                ForTypeString = api.ForTypeString;
        }

        [DataMember] public string Entreprise { get; set; }
        [DataMember] public int TypePrestation { get; set; }
    }
}
