/*
 * Describes one attachment document as a serialized contract, with its title, name, document type
 * codes, keywords, dates and business identifiers, plus five local-only members for
 * synchronization and the local file location.
 */
using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Interfaces;
using System;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Model.FicheComptage
{
    [ProtobufCompatible]
    [DataContract]
    public class OgedPieceJointePpOsrApi : IOgedPieceJointePpOsrApi, ISynchronizable
    {
        [DataMember(Order = 1)]
        public string Title { get; set; }

        [DataMember(Order = 2)]
        public string Name { get; set; }

        [DataMember(Order = 3)]
        public string TypeDoc { get; set; }

        [DataMember(Order = 4)]
        public string TypeDocLabel { get; set; }

        /// <summary>
        /// TypeCodeDocId and TypeCodeDoc are two separate integers; neither is derived from the
        /// other in this class.
        /// </summary>
        [DataMember(Order = 5)]
        public int TypeCodeDocId { get; set; }

        [DataMember(Order = 6)]
        public int TypeCodeDoc { get; set; }

        [DataMember(Order = 7)]
        public string Keywords { get; set; }

        [DataMember(Order = 8)]
        public string Modele { get; set; }

        [DataMember(Order = 9)]
        public string Id { get; set; }

        [DataMember(Order = 10)]
        public string NumAffaire { get; set; }

        [DataMember(Order = 11)]
        public string AppSource { get; set; }

        [DataMember(Order = 12)]
        public string NNI { get; set; }

        [DataMember(Order = 13)]
        public string Email { get; set; }

        /// <summary>
        /// Date and DateC are DateTime values, while DateT at order 16 is a plain string that this
        /// class does not derive from them.
        /// </summary>
        [DataMember(Order = 14)]
        public DateTime Date { get; set; }

        [DataMember(Order = 15)]
        public DateTime DateC { get; set; }

        [DataMember(Order = 16)]
        public string DateT { get; set; }

        /// <summary>
        /// Marked Obsolete with error set to false, so using it only raises a build warning; its
        /// message points to NumeroPrestation at order 22 as the member holding the prestation
        /// number, while IdPrestation at order 24 is a separate integer.
        /// </summary>
        [DataMember(Order = 17)]
        [Obsolete("EPL-5797 : Ce champ était mal nommé, ce n'est pas l'Id de la prestation mais son numéro." +
                  "Rétrocompatibilité à supprimer le 01/04/2020", false)]
        public string IdPresta { get; set; }

        [DataMember(Order = 18)]
        public string Siret { get; set; }

        [DataMember(Order = 19)]
        public string NumRC { get; set; }

        [DataMember(Order = 20)]
        public string NumCmd { get; set; }

        [DataMember(Order = 21)]
        public string NumFss { get; set; }

        [DataMember(Order = 22)]

        public string NumeroPrestation { get; set; }

        [DataMember(Order = 23)]
        public int AffaireId { get; set; }

        [DataMember(Order = 24)]
        public int IdPrestation { get; set; }

        /// <summary>
        /// These five members carry no DataMember, so they are not part of the serialized exchange
        /// and stay on the local side.
        /// </summary>
        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }
        public int IdLocal { get; set; }
        public string LocalPath { get; set; }
        public string LocalUri { get; set; }
    }
}
