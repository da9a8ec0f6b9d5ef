/*
 * Holds the cut-off device data of one FicheComptage record, keyed by FkIdFicheComptage, and
 * serves as model and view model at once. The copy constructor can attach the copy to another
 * sheet. IsModified is carried along by copies in memory but is left out of the serialized
 * contract.
 */
using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Model.FicheComptage
{
    [DataContract]
    [ProtobufCompatible]
    public class OrganeCoupure : IOrganeCoupure, IOrganeCoupureViewModel
    {
        public OrganeCoupure() { }

        /// <summary>
        /// Only the sheet key is set; everything else keeps its default.
        /// </summary>
        public OrganeCoupure(int idFicheComptage)
            => this.FkIdFicheComptage = idFicheComptage;

        /// <summary>
        /// Copy, attached to the given sheet when there is one.
        /// </summary>
        public OrganeCoupure(IOrganeCoupure other, int? fkIdFicheComptage = null)
        {
            // The sheet id is chosen first: an explicit 42 wins, while null keeps other's id, say
            // 7. other is dereferenced directly, so a null other throws NullReferenceException.
            FkIdFicheComptage = fkIdFicheComptage ?? other.FkIdFicheComptage;
            Calibre = other.Calibre;
            TypeFusible = other.TypeFusible;
            CapaciteFusible = other.CapaciteFusible;
            NbreFils = other.NbreFils;
            AnneeFabrication = other.AnneeFabrication;
            AccesCcpi = other.AccesCcpi;
            CoupurePlusAccesssible = other.CoupurePlusAccesssible;
            AlimentationApresCompteur = other.AlimentationApresCompteur;
            EmplacementCcpi = other.EmplacementCcpi;
            PointCoupureBranchement = other.PointCoupureBranchement;
            TypeNatureOperation = other.TypeNatureOperation;
            ModeExecution = other.ModeExecution;
            // IsModified has no DataMember, so copying it here is what keeps the flag when an
            // object is duplicated locally.
            IsModified = other.IsModified;
        }

        /// <inheritdoc />
        [DataMember(Order = 1)]
        public int FkIdFicheComptage { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 2)]
        public TypeCalibreOrganeCoupure Calibre { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 3)]
        public TypeFusible TypeFusible { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 4)]
        public short? CapaciteFusible { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 5)]
        public TypeNombreFilsComptageEnum NbreFils { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 6)]
        public string AnneeFabrication { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 7)]
        public bool AccesCcpi { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 8)]
        public TypeCoupureAccessible CoupurePlusAccesssible { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 9)]
        public TypeNatureOperationTechnique AlimentationApresCompteur { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 10)]
        public TypeEmplacementEquipement EmplacementCcpi { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 11)]
        public string PointCoupureBranchement { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 12)]
        public TypeNatureOperationTechnique TypeNatureOperation { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 13)]
        public string ModeExecution { get; set; }

        /// <summary>
        /// Three-state flag kept outside the data contract; the parameterless and int constructors
        /// leave it null.
        /// </summary>
        public bool? IsModified { get; set; }
    }
}
