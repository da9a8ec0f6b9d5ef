using System.Runtime.Serialization;
using belvaRix.Contracts.Enum.Branchement;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Model
{
    /// <summary>
    /// Person to reach about a connection service (prestation) of an affaire.
    /// </summary>
    [DataContract]
    public class InterlocuteurAffaire : IInterlocuteur
    {
        [DataMember(Order = 1)]
        public string NomPrenom { get; set; }

        [DataMember(Order = 2)]
        public string Tel { get; set; }

        [DataMember(Order = 3)]
        public TypeInterlocuteurBranchement Type { get; set; }

        [DataMember(Order = 4)]
        public CategoryInterlocuteurBranchement Category { get; set; }

        [DataMember(Order = 5)]
        public string RoleName { get; set; }

        [DataMember(Order = 6)]
        public int PrestationId { get; set; }

        [DataMember(Order = 7)]
        public string PrestationName { get; set; }

        [DataMember(Order = 8)]
        public string EntrepriseName { get; set; }
    }
}
