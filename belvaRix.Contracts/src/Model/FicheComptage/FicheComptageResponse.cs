using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Model.FicheComptage
{
    /// <summary>
    /// FicheComptage avec les messages
    /// </summary>
    [DataContract]
    [ProtobufCompatible]
    public class FicheComptageResponse
    {
        /// <summary>
        /// Leaves FicheComptage and Messages null.
        /// </summary>
        public FicheComptageResponse()
        {
        }

        /// <summary>
        /// The messages list is stored by reference, not copied, so later changes the caller makes
        /// to it show in this response.
        /// </summary>
        public FicheComptageResponse(IFicheComptage ficheComptage, List<string> messages)
        {
            FicheComptage = new FicheComptage(ficheComptage, false);
            Messages = messages;
        }

        /// <summary>
        /// Fiche de comptage
        /// </summary>
        [DataMember(Order = 0)]
        public FicheComptage FicheComptage { get; set; }

        /// <summary>
        /// Liste de messages a transmettre
        /// </summary>
        [DataMember(Order = 1)]
        public List<string> Messages { get; set; }
    }
}
