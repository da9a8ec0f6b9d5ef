/*
 * Maps one counting sheet row for Entity Framework Core and implements the IFicheComptage,
 * IFicheComptagePartial and ISynchronizable contracts. The copy constructor turns any
 * IFicheComptage into a storable row: scalar and sync fields are copied from the source, and the
 * local flags come from the constructor arguments. The five child members are marked NotMapped, so
 * they are not columns of this table, and the copy constructor leaves them null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using Microsoft.EntityFrameworkCore;

namespace dralaVia.Mobile.Core.Database.Tables.FicheComptage
{
    [Table(TableName)]
    public class Table_FicheComptage : IFicheComptage, IFicheComptagePartial, ISynchronizable
    {
        public const string TableName = "FicheComptage";

        public Table_FicheComptage() { }

        /// <summary>
        /// Builds a row from another sheet. IsTemplate and ReadyForSubmission come from the
        /// arguments, while SyncStatus and LastSync are copied from the source as they are.
        /// </summary>
        public Table_FicheComptage(IFicheComptage other, bool isTemplate, bool completedByUser, bool readyForSubmission)
        {
            Id = other.Id;
            FkIdAffaire = other.FkIdAffaire;
            FkIdEntreprise = other.FkIdEntreprise;
            TypeUtilisation = other.TypeUtilisation;
            BpNatureBranchement = other.BpNatureBranchement;
            TypeStatutEnum = other.TypeStatutEnum;
            Modified = other.Modified;
            Created = other.Created;
            Author = other.Author;
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;

            IsTemplate = isTemplate;
            // On a fresh instance J7Di and J7Lr are still null, so the ?? takes the source's
            // dates.
            J7Di = J7Di ?? other.J7Di;
            J7Lr = J7Lr ?? other.J7Lr;

            // CompletedByUser starts false on a new instance, so the OR leaves it equal to the
            // completedByUser argument.
            CompletedByUser |= completedByUser;
            ReadyForSubmission = readyForSubmission;
        }



        /// <summary>
        /// The id is supplied with the data rather than generated by the database, so every insert
        /// must carry it.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public int FkIdAffaire { get; set; }
        public Guid FkIdEntreprise { get; set; }
        public TypeUtilisationEnum TypeUtilisation { get; set; }
        public TypeBpNatureBranchementEnum BpNatureBranchement { get; set; }

        public int TypeStatutEnum { get; set; } // TYPE_STATUT
        public DateTime Modified { get; set; }
        public DateTime Created { get; set; }
        public string Author { get; set; }

        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }



        public bool IsTemplate { get; set; }
        public DateTime? J7Di { get; set; }
        public DateTime? J7Lr { get; set; }
        public bool CompletedByUser { get; set; }
        public bool ReadyForSubmission { get; set; }


        /// <summary>
        /// NotMapped stops EF from creating columns or relationships for these contract-typed
        /// members.
        /// </summary>
        [NotMapped]
        public IInformationsGenerales InformationsGenerales { get; set; }

        [NotMapped]
        public IReadOnlyList<IDisjoncteur> Disjoncteurs { get; set; }

        [NotMapped]
        public IReadOnlyList<ICompteur> Compteurs { get; set; }

        [NotMapped]
        public IOrganeCoupure OrganeCoupure { get; set; }

        [NotMapped]
        public IReadOnlyList<IConsuel> Consuels { get; set; }
    }
}
