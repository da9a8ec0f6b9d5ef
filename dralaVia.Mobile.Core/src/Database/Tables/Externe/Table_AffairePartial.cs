using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables.Externe
{
    /// <summary>
    /// Short form of an affaire, stored with the branchement milestones; keyed by the server id.
    /// </summary>
    [Table(TableName)]
    public class Table_AffairePartial : IAffairePartial
    {
        public const string TableName = "AffairePartial";

        public Table_AffairePartial() { }

        public Table_AffairePartial(IAffairePartial other)
        {
            Id = other.Id;
            UpdateFrom(other);
        }

        /// <summary>
        /// Copies every field but the key.
        /// </summary>
        public void UpdateFrom(IAffairePartial other)
        {
            NumAffaire = other.NumAffaire;
            Libelle = other.Libelle;
            TypeDossier = other.TypeDossier;
            Lat = other.Lat;
            Lng = other.Lng;
            Adresse = other.Adresse;
            CodeInsee = other.CodeInsee;
            Commune = other.Commune;
            CodePostal = other.CodePostal;
            IsMine = other.IsMine;
            StatutTravaux = other.StatutTravaux;
            NomCP = other.NomCP;
            DateDebutTravauxPrevue = other.DateDebutTravauxPrevue;
            DateFinTravauxPrevue = other.DateFinTravauxPrevue;
            DateDebutTravauxRealise = other.DateDebutTravauxRealise;
            DateFinTravauxRealise = other.DateFinTravauxRealise;
        }

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string NumAffaire { get; set; }
        public string Libelle { get; set; }
        public int TypeDossier { get; set; }
        public double? Lat { get; set; }
        public double? Lng { get; set; }
        public string Adresse { get; set; }
        public string CodeInsee { get; set; }
        public string Commune { get; set; }
        public string CodePostal { get; set; }
        public bool IsMine { get; set; }
        public int StatutTravaux { get; set; }
        public string NomCP { get; set; }
        public DateTime? DateDebutTravauxPrevue { get; set; }
        public DateTime? DateFinTravauxPrevue { get; set; }
        public DateTime? DateDebutTravauxRealise { get; set; }
        public DateTime? DateFinTravauxRealise { get; set; }
    }
}
