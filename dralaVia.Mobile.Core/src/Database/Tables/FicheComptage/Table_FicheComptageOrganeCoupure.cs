/*
 * Describes the cut-off device of a counting sheet, stored as one row per sheet under
 * FkIdFicheComptage. As in the breaker table, the copy constructor takes each value from an
 * IOrganeCoupure. It also fills a null IsModified from the forTemplate argument.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using Microsoft.EntityFrameworkCore;

namespace dralaVia.Mobile.Core.Database.Tables.FicheComptage
{
    [Table(TableName)]
    public class Table_FicheComptageOrganeCoupure : IOrganeCoupure
    {
        public const string TableName = "FicheComptageOrganeCoupure";

        public Table_FicheComptageOrganeCoupure() { }

        /// <summary>
        /// The other argument is not null-checked, so passing null throws on the first property
        /// read.
        /// </summary>
        public Table_FicheComptageOrganeCoupure(IOrganeCoupure other, bool forTemplate)
        {
            FkIdFicheComptage = other.FkIdFicheComptage;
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
            // Example: a source IsModified of null gives false when forTemplate is true and true
            // when it is false. A source value of false stays false even for a non-template copy.
            IsModified = other.IsModified ?? !forTemplate;
        }


        /// <summary>
        /// Using the sheet id as the primary key allows one cut-off device per sheet. The value is
        /// supplied, not generated.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int FkIdFicheComptage { get; set; }
        public TypeCalibreOrganeCoupure Calibre { get; set; }
        public TypeFusible TypeFusible { get; set; }
        /// <summary>
        /// CapaciteFusible is a nullable short, so values above 32767 cannot be held and an absent
        /// capacity is stored as NULL.
        /// </summary>
        public short? CapaciteFusible { get; set; }
        public TypeNombreFilsComptageEnum NbreFils { get; set; }
        public string AnneeFabrication { get; set; }
        public bool AccesCcpi { get; set; }
        public TypeCoupureAccessible CoupurePlusAccesssible { get; set; }
        public TypeNatureOperationTechnique AlimentationApresCompteur { get; set; }
        public TypeEmplacementEquipement EmplacementCcpi { get; set; }
        public string PointCoupureBranchement { get; set; }
        public TypeNatureOperationTechnique TypeNatureOperation { get; set; }
        public string ModeExecution { get; set; }
        public bool? IsModified { get; set; }
    }
}
