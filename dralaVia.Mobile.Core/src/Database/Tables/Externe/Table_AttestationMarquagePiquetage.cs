using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables.Externe
{
    /// <summary>
    /// Certificate given by a network operator for a marking-staking; the operator row points to
    /// it through FkIdAttestation. Ids below zero are local ones.
    /// </summary>
    [Table(TableName)]
    public class Table_AttestationMarquagePiquetage : IAttestationMarquagePiquetage
    {
        public const string TableName = "AttestationMarquagePiquetage";

        public Table_AttestationMarquagePiquetage() { }

        public Table_AttestationMarquagePiquetage(IAttestationMarquagePiquetage other)
        {
            Id = other.Id;
            IsMarquageDone = other.IsMarquageDone;
            IsMarquageByExploitant = other.IsMarquageByExploitant;
            IsCompteRenduRemis = other.IsCompteRenduRemis;
            PersonName = other.PersonName;
            Telephone = other.Telephone;
            Commentaire = other.Commentaire;
            TypeNatureOuvrageEnum = other.TypeNatureOuvrageEnum;
            TypeClassePrecisionEnum = other.TypeClassePrecisionEnum;
            TypeElementsMarquesEnum = other.TypeElementsMarquesEnum;
            TypeMaterialisationEnum = other.TypeMaterialisationEnum;
            LongueurMetreLineaire = other.LongueurMetreLineaire;
            ProfondeurEstimeeOuvrage = other.ProfondeurEstimeeOuvrage;
            ProfondeurReglementaireOuvrage = other.ProfondeurReglementaireOuvrage;
        }

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public bool? IsMarquageDone { get; set; }
        public bool? IsMarquageByExploitant { get; set; }
        public bool? IsCompteRenduRemis { get; set; }
        public string PersonName { get; set; }
        public string Telephone { get; set; }
        public string Commentaire { get; set; }
        public int TypeNatureOuvrageEnum { get; set; }
        public int TypeClassePrecisionEnum { get; set; }
        public int TypeElementsMarquesEnum { get; set; }
        public int TypeMaterialisationEnum { get; set; }
        public double? LongueurMetreLineaire { get; set; }
        public int? ProfondeurEstimeeOuvrage { get; set; }
        public int? ProfondeurReglementaireOuvrage { get; set; }
    }
}
