/*
 * Local database row for a prestation, keyed by the server's Id and tied to its affaire through
 * AffaireId. The copy constructor fills a row from an IPrestationApi and the owning affaire id.
 * ToPrestationApi maps the row back and leaves AffaireId out.
 */
using belvaRix.Contracts.Interfaces;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Enum.Branchement;
using belvaRix.Contracts.Model.FicheComptage;

namespace dralaVia.Mobile.Core.Database.Tables.Externe
{
    [Table(TableName)]
    public class Table_Prestation : IPrestationApi
    {
        public const string TableName = "Prestations";

        public Table_Prestation()
        {
            
        }

        /// <summary>
        /// affaireId comes from the caller and is not read from other, so the row is linked to
        /// whichever affaire is passed in.
        /// </summary>
        public Table_Prestation(IPrestationApi other, int affaireId)
        {
            Id = other.Id;
            AffaireId = affaireId;
            EntrepriseName = other.EntrepriseName;
            NumeroPrestationOsr = other.NumeroPrestationOsr;
            TypePrestationTyped = other.TypePrestationTyped;
            EtatPrestation = other.EtatPrestation;
            IsModifiableByIntervenant = other.IsModifiableByIntervenant;
        }

        /// <summary>
        /// DatabaseGeneratedOption.None means the database assigns no key, so Id must be set before
        /// the row is saved. The copy constructor takes it from other.Id.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        public int AffaireId { get; set; }
        public string EntrepriseName { get; set; }
        public string NumeroPrestationOsr { get; set; }
        public TypePrestationPposr TypePrestationTyped { get; set; }
        public EtatPrestationPposrEnum EtatPrestation { get; set; }
        public bool IsModifiableByIntervenant { get; set; }

        public PrestationApi ToPrestationApi()
        {
            return new PrestationApi
            {
                EntrepriseName = EntrepriseName,
                Id = Id,
                NumeroPrestationOsr = NumeroPrestationOsr,
                TypePrestationTyped = TypePrestationTyped,
                EtatPrestation = EtatPrestation,
                IsModifiableByIntervenant = IsModifiableByIntervenant
            };
        }
    }
}
