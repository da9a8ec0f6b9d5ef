/*
 * Serializable data-contract class implementing IAttestationAchevementTravaux and ISynchronizable.
 * Its DataMember Order values fix each member's position in the contract, while SyncStatus and
 * LastSync stay outside it. The copy constructor fills an instance from any
 * IAttestationAchevementTravaux through CopyTo and then takes its own copy of the ids of
 * attachments to delete, so the two objects never share that list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Model.AAT
{
    [DataContract]
    [ProtobufCompatible]
    public class AttestationAchevementTravaux : IAttestationAchevementTravaux, ISynchronizable
    {
        /// <summary>
        /// Order numbers place members in the serialized form; renumbering or reusing one changes
        /// the layout that existing serialized data was written with.
        /// </summary>
        [DataMember(Order = 1)]
        public int Id { get; set; }

        [DataMember(Order = 2)]
        new public string Author { get; set; }

        [DataMember(Order = 3)]
        new public System.DateTime Modified { get; set; }

        [DataMember(Order = 4)]
        new public System.DateTime Created { get; set; }

        [DataMember(Order = 5)]
        public int FkIdAffaireEtape { get; set; }

        [DataMember(Order = 6)]
        public int FkIdAffaire { get; set; }

        [DataMember(Order = 7)]
        public int Status { get; set; }

        [DataMember(Order = 8)]
        public string ConsistanceTravaux { get; set; }

        [DataMember(Order = 9)]
        public string PlansConcernes { get; set; }

        [DataMember(Order = 10)]
        public string TravauxRestants { get; set; }

        [DataMember(Order = 11)]
        public string FkIdValideurVoulu { get; set; }

        /// <summary>
        /// Nullable, so null stays distinct from an explicit false.
        /// </summary>
        [DataMember(Order = 12)]
        public bool? IsTravauxDone { get; set; }

        [DataMember(Order = 13)]
        public bool IsPrestaPresice1 { get; set; }

        [DataMember(Order = 14)]
        public bool IsPrestaPresice2 { get; set; }

        [DataMember(Order = 15)]
        public bool IsPrestaPresice3 { get; set; }

        [DataMember(Order = 16)]
        public bool IsPrestaInterdit { get; set; }

        /// <summary>
        /// Ids of attachments to delete. This is null after the default constructor; the copy
        /// constructor sets a list whenever its argument is not null.
        /// </summary>
        [DataMember(Order = 17)]
        public List<int> PieceJointeToDelete { get; set; }

        [DataMember(Order = 18)]
        new public System.DateTime? DateValidation { get; set; }

        [DataMember(Order = 19)]
        new public string FkIdValideur { get; set; }

        [DataMember(Order = 20)]
        new public string FkIdEntreprise { get; set; }

        [DataMember(Order = 21)]
        new public string FkIdCreator { get; set; }

        [DataMember(Order = 22)]
        new public string TrancheName { get; set; }

        /// <summary>
        /// Without DataMember, these sync fields are not part of the data contract and keep their
        /// defaults after deserialization.
        /// </summary>
        public SyncStatus SyncStatus { get; set; }
        public System.DateTime LastSync { get; set; }

        /// <summary>
        /// Exposes the same list read-only through the interface; a null list is returned as null.
        /// </summary>
        IReadOnlyList<int> IAttestationAchevementTravaux.PieceJointeToDelete
        {
            get
            {
                return PieceJointeToDelete;
            }
        }

        [DataMember(Order = 23)]
        public bool HasAnyPgocFile { get; set; }

        public AttestationAchevementTravaux()
        {
        }

        public AttestationAchevementTravaux(IAttestationAchevementTravaux aat)
        {
            // A null source leaves every property at its default, including a null
            // PieceJointeToDelete.
            if (aat == null)
                return;

            aat.CopyTo(this);
            // CopyTo skips this list because the interface offers it only read-only, so a new list
            // receives the source's ids here; later changes to either list do not affect the
            // other.
            PieceJointeToDelete = new List<int>();
            if (aat.PieceJointeToDelete != null)
                PieceJointeToDelete.AddRange(aat.PieceJointeToDelete);
        }
    }
}
