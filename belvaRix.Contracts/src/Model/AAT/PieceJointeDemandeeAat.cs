/*
 * Serializable entry implementing IPieceJointeDemandeeAat and ISynchronizable, with nullable
 * Created and Modified dates. SyncStatus, LastSync and nombrePJ carry no DataMember, so they are
 * not part of the data contract and keep their defaults after deserialization.
 */
using System;
using System.Runtime.Serialization;
using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Model.AAT
{
    [DataContract]
    [ProtobufCompatible]
    public class PieceJointeDemandeeAat : IPieceJointeDemandeeAat, ISynchronizable
    {
        [DataMember(Order = 1)]
        public int Id { get; set; }

        [DataMember(Order = 2)]
        new public string Libelle { get; set; }

        [DataMember(Order = 3)]
        new public DateTime? Created { get; set; }

        [DataMember(Order = 4)]
        new public DateTime? Modified { get; set; }

        [DataMember(Order = 5)]
        new public string Author { get; set; }

        [DataMember(Order = 6)]
        public int FkIdPlaqueVALNODEX { get; set; }

        public SyncStatus SyncStatus { get; set; }

        public DateTime LastSync { get; set; }

        /// <summary>
        /// Not serialized, so it must be set again after each deserialization.
        /// </summary>
        public int nombrePJ { get; set; }

        public PieceJointeDemandeeAat()
        {
        }
    }
}
