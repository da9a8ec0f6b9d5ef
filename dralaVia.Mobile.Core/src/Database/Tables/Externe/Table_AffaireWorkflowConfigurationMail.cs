using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables.Externe
{
    /// <summary>
    /// One mail recipient of a workflow configuration. The interface Id (the intervenant's id) is
    /// kept in FkIdIntervenant, the row key is local; LastSync is when it was stored.
    /// </summary>
    [Table(TableName)]
    public class Table_AffaireWorkflowConfigurationMail : IAffaireWorkflowConfigurationMail
    {
        public const string TableName = "AffairesWorkflowConfigurationMail";

        public Table_AffaireWorkflowConfigurationMail() { }

        public Table_AffaireWorkflowConfigurationMail(IAffaireWorkflowConfigurationMail other)
        {
            AffaireId = other.AffaireId;
            AffaireEtapeId = other.AffaireEtapeId;
            WorkflowEtapeId = other.WorkflowEtapeId;
            EtapeActionPossibleId = other.EtapeActionPossibleId;
            FkIdIntervenant = other.Id;
            ForType = other.ForType;
            Mail = other.Mail;
            NomComplet = other.NomComplet;
            IsFallback = other.IsFallback;
            InitialTypeIntervenantString = other.InitialTypeIntervenantString;
            LastSync = DateTime.UtcNow;
        }

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int AffaireId { get; set; }
        public int AffaireEtapeId { get; set; }
        public int WorkflowEtapeId { get; set; }
        public int? EtapeActionPossibleId { get; set; }
        public string FkIdIntervenant { get; set; }
        string IMailResolverResult.Id => FkIdIntervenant;
        public int ForType { get; set; }
        public string Mail { get; set; }
        public string NomComplet { get; set; }
        public bool IsFallback { get; set; }
        public string InitialTypeIntervenantString { get; set; }
        public DateTime LastSync { get; set; }
    }
}
