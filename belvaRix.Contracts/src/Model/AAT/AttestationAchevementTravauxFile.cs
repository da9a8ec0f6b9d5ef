/*
 * Serializable description of a file attached to an attestation. It implements IAffaireFile too,
 * so affaire-file helpers such as IsAutoSyncable apply to it. The copy constructor takes all seven
 * properties from any IAttestationAchevementTravauxFile, and a null source leaves the defaults.
 */
using System.Runtime.Serialization;
using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Model.AAT
{
    [DataContract]
    [ProtobufCompatible]
    public class AttestationAchevementTravauxFile : IAttestationAchevementTravauxFile, IAffaireFile
    {
        public AttestationAchevementTravauxFile()
        {
        }

        public AttestationAchevementTravauxFile(IAttestationAchevementTravauxFile other)
        {
            if (other == null)
                return;

            Id = other.Id;
            Name = other.Name;
            Size = other.Size;
            AffaireId = other.AffaireId;
            EtapeId = other.EtapeId;
            ChampsId = other.ChampsId;
            FkIdAAT = other.FkIdAAT;
        }

        /// <summary>
        /// Members are numbered in the same order the copy constructor assigns them; a property
        /// added here needs both a new Order and a line in that constructor.
        /// </summary>
        [DataMember(Order = 1)]
        public int Id { get; set; }

        [DataMember(Order = 2)]
        public string Name { get; set; }

        /// <summary>
        /// A long, so sizes beyond the int range fit.
        /// </summary>
        [DataMember(Order = 3)]
        public long Size { get; set; }

        [DataMember(Order = 4)]
        public int AffaireId { get; set; }

        [DataMember(Order = 5)]
        public int EtapeId { get; set; }

        [DataMember(Order = 6)]
        public int ChampsId { get; set; }

        [DataMember(Order = 7)]
        public int FkIdAAT { get; set; }
    }
}
