/*
 * Keeps the general information block of a counting sheet. Because the sheet's id is the primary
 * key, there is one row per sheet. The copy constructor transfers address, power, operation, PDL,
 * location and realisation date from an IInformationsGenerales so the block can be persisted.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using Microsoft.EntityFrameworkCore;

namespace dralaVia.Mobile.Core.Database.Tables.FicheComptage
{
    [Table(TableName)]
    public class Table_FicheComptageInformationsGenerales : IInformationsGenerales
    {
        public const string TableName = "FicheComptageInformationsGenerales";

        public Table_FicheComptageInformationsGenerales() { }

        /// <summary>
        /// Copies values from the source without checks. A null other throws NullReferenceException
        /// on the first property read.
        /// </summary>
        public Table_FicheComptageInformationsGenerales(IInformationsGenerales other)
        {
            FkIdFicheComptage = other.FkIdFicheComptage;
            NumeroAffaire = other.NumeroAffaire;
            AdresseTravaux = other.AdresseTravaux;
            CodePostal = other.CodePostal;
            Ville = other.Ville;
            PuissanceRaccordement = other.PuissanceRaccordement;
            TypeIntervention = other.TypeIntervention;
            TechniqueBranchement = other.TechniqueBranchement;
            TypeOperation = other.TypeOperation;
            TypeTravaux = other.TypeTravaux;
            NumeroPdl = other.NumeroPdl;
            Latitude = other.Latitude;
            Longitude = other.Longitude;
            DateRealisationComptage = other.DateRealisationComptage;
        }


        /// <summary>
        /// The key equals the owning sheet's id and is never generated by the database, so the
        /// caller supplies it.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int FkIdFicheComptage { get; set; }
        public int IdAffaire { get; set; }
        public Guid IdEntreprise { get; set; }
        public string NumeroAffaire { get; set; }
        public string AdresseTravaux { get; set; }
        public string CodePostal { get; set; }
        public string Ville { get; set; }
        /// <summary>
        /// PuissanceRaccordement and TypeIntervention can be NULL. The other enum columns fall back
        /// to their zero value when unset.
        /// </summary>
        public int? PuissanceRaccordement { get; set; }
        public TypeIntervention? TypeIntervention { get; set; }
        public TypeTechniqueBranchementEnum TechniqueBranchement { get; set; }
        public TypeOperation TypeOperation { get; set; }
        public TypeTravauxEnum TypeTravaux { get; set; }
        public string NumeroPdl { get; set; }
        /// <summary>
        /// Coordinates are kept as text, so this class enforces no numeric format or range on them.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        /// <summary>
        /// The realisation date stays null until the source provides one.
        /// </summary>
        public DateTime? DateRealisationComptage { get; set; }
    }
}
