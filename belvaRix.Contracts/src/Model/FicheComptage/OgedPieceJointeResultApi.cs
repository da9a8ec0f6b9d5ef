/*
 * Result of an attachment lookup for one NumAff, carrying the attachments, the related
 * prestations, and an error flag with its text.
 */
using belvaRix.Contracts.Attributes;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Model.FicheComptage
{
    [ProtobufCompatible]
    [DataContract]
    public class OgedPieceJointeResultApi
    {
        [DataMember(Order = 1)]
        public string NumAff { get; set; }

        [DataMember(Order = 2)]
        public bool Error { get; set; }

        [DataMember(Order = 3)]
        public string ErrorInfo { get; set; }

        /// <summary>
        /// Nothing here initializes PJs or Prestations, so readers should expect null when they
        /// were not set.
        /// </summary>
        [DataMember(Order = 4)]
        public IReadOnlyList<OgedPieceJointePpOsrApi> PJs { get; set; }

        [DataMember(Order = 5)]
        public IReadOnlyList<PrestationApi> Prestations { get; set; }
    }
}
