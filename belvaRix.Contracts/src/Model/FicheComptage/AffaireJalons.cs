using System.Collections.Generic;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Model.FicheComptage
{
    /// <summary>
    /// Connection affaire with the milestones (jalons) of its prestations and its connection
    /// technique.
    /// </summary>
    [DataContract]
    public class AffaireJalons
    {
        [DataMember(Order = 1)]
        public AffairePartial Affaire { get; set; }

        [DataMember(Order = 2)]
        public string TechniqueBranchement { get; set; }

        [DataMember(Order = 3)]
        public List<PrestationJalon> Jalons { get; set; } = new List<PrestationJalon>();
    }
}
