/*
 * Flat data contract for a stop point, with its step id, recipients and notification recipients as
 * plain string lists, the texts, and the identifier in the last order slot.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Model.EchangeInformation
{
    [DataContract]
    public class PointArretApi
    {
        [DataMember(Order = 1)]
        public int IdAffaireEtape { get; set; }

        /// <summary>
        /// Nothing in this class creates Destinataires or DestinatairesNotification, so both are
        /// null until a caller sets them.
        /// </summary>
        [DataMember(Order = 2)]
        public IList<string> Destinataires { get; set; }

        [DataMember(Order = 3)]
        public IList<string> DestinatairesNotification { get; set; }

        [DataMember(Order = 4)]
        public string Objet { get; set; }

        [DataMember(Order = 5)]
        public string Probleme { get; set; }

        [DataMember(Order = 6)]
        public string SolutionProposee { get; set; }

        [DataMember(Order = 7)]
        public string Reponse { get; set; }

        [DataMember(Order = 8)]
        public int Id { get; set; }
    }
}
