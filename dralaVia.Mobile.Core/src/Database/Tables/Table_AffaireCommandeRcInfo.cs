/*
 * Stores a row built from IRelevesContradictoiresBasicInfo and tied to an order through
 * CommandeId. The row has its own database-generated key. The source's id lives in
 * ReleveContradictoireId, which the explicit interface Id reads and writes. The constructor and
 * ToRelevesContradictoiresBasicInfo move that id between the source and the row.
 */
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Enum.AffaireCommande;
using belvaRix.Contracts.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace dralaVia.Mobile.Core.Database.Tables
{
    [Table("AffaireCommandeRcInfos")]
    public class Table_AffaireCommandeRcInfo : IRelevesContradictoiresBasicInfo
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int ReleveContradictoireId { get; set; }

        /// <summary>
        /// Code that uses the interface sees ReleveContradictoireId as Id, so setting Id through
        /// the interface changes that column and never the key.
        /// </summary>
        int IRelevesContradictoiresBasicInfo.Id
        {
            get => ReleveContradictoireId;
            set => ReleveContradictoireId = value;
        }

        public int CommandeId { get; set; }
        public string NumeroRc { get; set; }
        public DateTime Created { get; set; }
        public DateTime? Validated { get; set; }
        public TypeStatutAffaireCommandeRCEnum Status { get; set; }
        public TypeStatutAffaireCommandeFSSEnum StatusFss { get; set; }

        public Table_AffaireCommandeRcInfo()
        { }

        public Table_AffaireCommandeRcInfo(IRelevesContradictoiresBasicInfo other, int commandeId)
        {
            ReleveContradictoireId = other.Id;
            // The order id comes from the caller, not from the source.
            CommandeId = commandeId;
            NumeroRc = other.NumeroRc;
            Created = other.Created;
            Validated = other.Validated;
            Status = other.Status;
            StatusFss = other.StatusFss;
        }

        public RelevesContradictoiresBasicInfo ToRelevesContradictoiresBasicInfo()
            => new RelevesContradictoiresBasicInfo
            {
                Id = ReleveContradictoireId,
                NumeroRc = NumeroRc,
                Created = Created,
                Validated = Validated,
                Status = Status,
                StatusFss = StatusFss
            };
    }
}
