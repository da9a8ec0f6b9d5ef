using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables.Externe
{
    /// <summary>
    /// One workflow configuration of an affaire, as last fetched; LastSync is when it was stored.
    /// </summary>
    [Table(TableName)]
    public class Table_AffaireWorkflowConfiguration : IAffaireWorkflowConfiguration
    {
        public const string TableName = "AffairesWorkflowConfiguration";

        public Table_AffaireWorkflowConfiguration() { }

        public Table_AffaireWorkflowConfiguration(IAffaireWorkflowConfiguration other)
        {
            AffaireId = other.AffaireId;
            AffaireEtapeId = other.AffaireEtapeId;
            WorkflowEtapeId = other.WorkflowEtapeId;
            EtapeActionPossibleId = other.EtapeActionPossibleId;
            WorkflowEtapeLibelle = other.WorkflowEtapeLibelle;
            AffaireEtapeLibelle = other.AffaireEtapeLibelle;
            EtapeActionPossibleLibelle = other.EtapeActionPossibleLibelle;
            Tranche = other.Tranche;
            NomTranche = other.NomTranche;
            TypeLiaison = other.TypeLiaison;
            LastSync = DateTime.UtcNow;
        }

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int AffaireId { get; set; }
        public int AffaireEtapeId { get; set; }
        public int WorkflowEtapeId { get; set; }
        public int? EtapeActionPossibleId { get; set; }
        public string WorkflowEtapeLibelle { get; set; }
        public string AffaireEtapeLibelle { get; set; }
        public string EtapeActionPossibleLibelle { get; set; }
        public int Tranche { get; set; }
        public string NomTranche { get; set; }
        public int TypeLiaison { get; set; }
        public DateTime LastSync { get; set; }
    }
}
