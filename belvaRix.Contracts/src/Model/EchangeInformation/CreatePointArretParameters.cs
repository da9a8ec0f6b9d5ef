using System.Collections.Generic;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Model.EchangeInformation
{
    /// <summary>
    /// Paramètre simplifié de création de point d'arret
    /// </summary>
    [DataContract]
    public class CreatePointArretParameters
    {
        /// <summary>
        /// Tous les destinataire possible du point d'arret
        /// </summary>
        [DataMember(Order = 1)]
        public IList<DestinataireSimple> DestinatairesDefault { get; set; }

        /// <summary>
        /// Standard subjects offered when creating a stop point.
        /// </summary>
        [DataMember(Order = 2)]
        public IList<string> ListObjetsStandard { get; set; }

        public CreatePointArretParameters() { }

        /// <summary>
        /// other and both of its lists must be non-null, or the List constructor throws. The lists
        /// are new, but the DestinataireSimple items are shared with other.
        /// </summary>
        public CreatePointArretParameters(CreatePointArretParameters other)
        {
            this.DestinatairesDefault = new List<DestinataireSimple>(other.DestinatairesDefault);
            this.ListObjetsStandard = new List<string>(other.ListObjetsStandard);
        }
    }
}
