/*
 * Stores one history entry of an order document in the local database. Each entry is built from
 * the API detail plus three context values that the API detail does not carry: the affaire id, the
 * order number and the amendment document id. Three UpdateFrom overloads work together. The public
 * Table overload takes the context from another row, the private one applies the API fields and
 * then the context, and the interface overload copies the API fields only.
 * ToApiAffaireCommandHistoDetail turns the row back into an API object.
 */
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Enum;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace dralaVia.Mobile.Core.Database.Tables
{
    [Table(TableName)]
    public class Table_AffaireCommandHistoDetail : IApiAffaireCommandHistoDetail
    {
        public const string TableName = "AffaireCommandHistos";

        public Table_AffaireCommandHistoDetail() { }

        public Table_AffaireCommandHistoDetail(IApiAffaireCommandHistoDetail other, int affaireId, string numCommande, int? docAvenantId)
        {
            // Id is copied here because no UpdateFrom overload sets it.
            Id = other.Id;
            UpdateFrom(other, affaireId, numCommande, docAvenantId);
        }

        /// <summary>
        /// This overload is chosen only when the argument's static type is
        /// Table_AffaireCommandHistoDetail, and it copies the context fields too. Passing the same
        /// row typed as the interface copies only the API fields.
        /// </summary>
        public void UpdateFrom(Table_AffaireCommandHistoDetail other)
            => UpdateFrom(other, other.AffaireId, other.NumCommande, other.DocAvenantId);

        private void UpdateFrom(IApiAffaireCommandHistoDetail other, int affaireId, string numCommande, int? docAvenantId)
        {
            // Resolves to the interface overload because other is typed as the interface here, so
            // the call does not recurse.
            UpdateFrom(other);
            AffaireId = affaireId;
            NumCommande = numCommande;
            DocAvenantId = docAvenantId;
        }

        public void UpdateFrom(IApiAffaireCommandHistoDetail other)
        {
            Created = other.Created;
            NumAvenant = other.NumAvenant;
            VersionBrute = other.VersionBrute;
            Version = other.Version;
            Statut = other.Statut;
            NniValideur = other.NniValideur;
            SignataireSolrenor = other.SignataireSolrenor;
            SignataireFournisseur = other.SignataireFournisseur;
            DateSignature = other.DateSignature;
            MontantCommande = other.MontantCommande;
            OgedDateDebut = other.OgedDateDebut;
            OgedDateFin = other.OgedDateFin;
            AjoutePar = other.AjoutePar;
            DateAjoutDoc = other.DateAjoutDoc;
        }

        /// <summary>
        /// The key comes from the API entry's Id, not from the database.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        public DateTime Created { get; set; }
        public int NumAvenant { get; set; }
        public string VersionBrute { get; set; }
        public string Version { get; set; }
        public TypeStatutAffaireCommandeEnum Statut { get; set; }
        public string NniValideur { get; set; }
        public string SignataireSolrenor { get; set; }
        public string SignataireFournisseur { get; set; }
        public string DateSignature { get; set; }
        public decimal MontantCommande { get; set; }
        public string OgedDateDebut { get; set; }
        public string OgedDateFin { get; set; }
        public string AjoutePar { get; set; }
        public string DateAjoutDoc { get; set; }
        /// <summary>
        /// Neither constructor nor any UpdateFrom sets IsMaster, LocalPath or Size, and the API
        /// conversion leaves them out, so they hold only local state.
        /// </summary>
        public bool IsMaster { get; set; }
        public string LocalPath { get; set; }
        public long Size { get; set; }

        public int AffaireId { get; set; }
        public string NumCommande { get; set; }
        public int? DocAvenantId { get; set; }


        /// <summary>
        /// Builds a new API object from the API fields. The three context fields and the local-only
        /// fields are dropped.
        /// </summary>
        public ApiAffaireCommandHistoDetail ToApiAffaireCommandHistoDetail()
            => new ApiAffaireCommandHistoDetail
            {
                Id = Id,
                Created = Created,
                NumAvenant = NumAvenant,
                VersionBrute = VersionBrute,
                Version = Version,
                Statut = Statut,
                NniValideur = NniValideur,
                SignataireSolrenor = SignataireSolrenor,
                SignataireFournisseur = SignataireFournisseur,
                DateSignature = DateSignature,
                MontantCommande = MontantCommande,
                OgedDateDebut = OgedDateDebut,
                OgedDateFin = OgedDateFin,
                AjoutePar = AjoutePar,
                DateAjoutDoc = DateAjoutDoc
            };
    }
}
