/*
 * Holds the editable organe de coupure fields. They are the same as IOrganeCoupure without
 * FkIdFicheComptage and IsModified.
 */
using belvaRix.Contracts.Enum.FicheComptage;

namespace belvaRix.Contracts.Interfaces.FicheComptage.ViewModel
{
    public interface IOrganeCoupureViewModel
    {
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

        TypeNatureOperationTechnique AlimentationApresCompteur { get; set; }

        TypeEmplacementEquipement EmplacementCcpi { get; set; }

        string PointCoupureBranchement { get; set; }

        TypeNatureOperationTechnique TypeNatureOperation { get; set; }

        string ModeExecution { get; set; }
    }
}
