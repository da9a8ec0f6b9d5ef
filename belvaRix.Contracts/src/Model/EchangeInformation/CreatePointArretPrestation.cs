using belvaRix.Contracts.Interfaces.Echanges;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Model.EchangeInformation
{
    /// <summary>
    /// Input identifying the step and prestation a new stop point is created for.
    /// </summary>
    [DataContract]
    public class CreatePointArretPrestation : ICreatePointArret
    {
        /// <summary>
        /// Id de l'étape à laquelle le point d'arrêt appartient
        /// </summary>
        [DataMember(Order = 1)]
        public int AffaireEtapeId { get; set; }

        /// <summary>
        /// Libelle de la prestation
        /// </summary>
        [DataMember(Order = 2)]
        public string PrestationLibelle { get; set; }

        /// <summary>
        /// Nature de la prestation
        /// </summary>
        [DataMember(Order = 3)]
        public string PrestationNature { get; set; }
    }
}
