using System.Runtime.Serialization;

namespace belvaRix.Contracts.Model
{
    /// <summary>
    /// Workflow of an affaire in one call: the workflow steps, the steps of the affaire and the
    /// files attached to them.
    /// </summary>
    [DataContract]
    public class AffaireWorkflowWithFiles
    {
        [DataMember(Order = 1)]
        public EtapeWorkflow[] Workflows { get; set; }

        [DataMember(Order = 2)]
        public AffaireEtape[] Etapes { get; set; }

        [DataMember(Order = 3)]
        public AffaireFile[] Files { get; set; }
    }
}
