/*
 * Stores one step of an affaire locally, keyed by the source's Id. The constructor copies every
 * source field except FkIdAffaire.
 */
using belvaRix.Contracts.Interfaces;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace dralaVia.Mobile.Core.Database.Tables
{
    [Table("AffaireEtape")]
    public class Table_AffaireEtape : IAffaireEtape
    {
        public Table_AffaireEtape() { }

        public Table_AffaireEtape(IAffaireEtape other)
        {
            Id = other.Id;
            FkIdWorkflowEtape = other.FkIdWorkflowEtape;
            FkIdTypeEtatEtape = other.FkIdTypeEtatEtape;
            Libelle = other.Libelle;
            FkIdEntreprise = other.FkIdEntreprise;
            Tranche = other.Tranche;
            NomTranche = other.NomTranche;
        }

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        /// <summary>
        /// The constructor does not set this field, so it stays 0 until the caller links the step
        /// to its affaire.
        /// </summary>
        public int FkIdAffaire { get; set; }

        public int FkIdWorkflowEtape { get; set; }

        public int FkIdTypeEtatEtape { get; set; }

        public string Libelle { get; set; }

        public string FkIdEntreprise { get; set; }

        public int Tranche { get; set; }

        public string NomTranche { get; set; }
    }
}
