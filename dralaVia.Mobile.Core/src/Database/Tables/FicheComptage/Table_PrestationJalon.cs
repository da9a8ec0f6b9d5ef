/*
 * Stores one milestone of a service. FkAffaireId, TechniqueBranchement and TypePrestationOsr are
 * filled from the caller's arguments rather than from the IPrestationJalon source. The constructor
 * sets the key once and delegates every other field to UpdateFrom, so the same method can refresh
 * an existing row in place.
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
    public class Table_PrestationJalon : IPrestationJalon
    {
        public const string TableName = "PrestationJalon";

        public Table_PrestationJalon() { }

        /// <summary>
        /// The defaults null and 0 are what get stored when the caller passes no branching
        /// technique or service type.
        /// </summary>
        public Table_PrestationJalon(IPrestationJalon other, int affaireId, string techniqueBranchement = null, int typePrestationOsr = 0)
        {
            // Id is set only here, and UpdateFrom never touches it, so refreshing a tracked entity
            // keeps its key.
            Id = other.Id;

            UpdateFrom(other, affaireId, techniqueBranchement, typePrestationOsr);
        }

        /// <summary>
        /// Overwrites every non-key field, including TechniqueBranchement and TypePrestationOsr,
        /// even when the arguments are null or 0. A caller refreshing a row must pass the current
        /// values to keep them.
        /// </summary>
        public void UpdateFrom(IPrestationJalon other, int affaireId, string techniqueBranchement, int typePrestationOsr)
        {
            TypeJalonTyped = other.TypeJalonTyped;
            TypeJalonString = other.TypeJalonString;
            FkIdPrestation = other.FkIdPrestation;
            TypeJalon = other.TypeJalon;
            DatePrevue = other.DatePrevue;
            DateRealisee = other.DateRealisee;
            DateRealiseeUpdated = other.DateRealiseeUpdated;
            DateRealiseeUpdator = other.DateRealiseeUpdator;
            FkAffaireId = affaireId;
            TechniqueBranchement = techniqueBranchement;
            TypePrestationOsr = typePrestationOsr;
        }


        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        /// <summary>
        /// The milestone type is held three ways, as an enum, a string and a short. UpdateFrom
        /// copies each one separately with no cross-check between them.
        /// </summary>
        public TypeJalonEnum TypeJalonTyped { get; set; }
        public string TypeJalonString { get; set; }
        public int FkIdPrestation { get; set; }
        public int FkAffaireId { get; set; }
        public string TechniqueBranchement { get; set; }
        public short TypeJalon { get; set; }
        public DateTime? DatePrevue { get; set; }
        public DateTime? DateRealisee { get; set; }
        public DateTime? DateRealiseeUpdated { get; set; }
        public string DateRealiseeUpdator { get; set; }
        public int TypePrestationOsr { get; set; }
    }
}
