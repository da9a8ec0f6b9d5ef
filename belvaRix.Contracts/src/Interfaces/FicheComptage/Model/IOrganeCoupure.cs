/*
 * Holds the organe de coupure section of one fiche de comptage, linked by FkIdFicheComptage. It
 * has the same fields as IOrganeCoupureViewModel plus IsModified.
 */
using belvaRix.Contracts.Enum.FicheComptage;

namespace belvaRix.Contracts.Interfaces.FicheComptage.Model
{
    public interface IOrganeCoupure
    {
        int FkIdFicheComptage { get; set; }

        TypeCalibreOrganeCoupure Calibre { get; set; }

        TypeFusible TypeFusible { get; set; }

        /// <summary>
        /// Nullable short, so an unrecorded capacity stays distinct from zero.
        /// </summary>
        short? CapaciteFusible { get; set; }

        TypeNombreFilsComptageEnum NbreFils { get; set; }

        string AnneeFabrication { get; set; }

        bool AccesCcpi { get; set; }

        TypeCoupureAccessible CoupurePlusAccesssible { get; set; }

        /// <summary>
        /// Shares the TypeNatureOperationTechnique enum with TypeNatureOperation, so both accept
        /// the same set of values.
        /// </summary>
        TypeNatureOperationTechnique AlimentationApresCompteur { get; set; }

        TypeEmplacementEquipement EmplacementCcpi { get; set; }

        string PointCoupureBranchement { get; set; }

        TypeNatureOperationTechnique TypeNatureOperation { get; set; }

        string ModeExecution { get; set; }

        bool? IsModified { get; set; }
    }
}
