/*
 * Keeps an order's basic information per affaire in the local database. The row's own Id is a
 * database-generated key, so the constructor stores the source's Id in CommandeId.
 * ToCommandeBasicInfo reverses this by putting CommandeId back into Id. There is no update method,
 * so the constructor is the only copy path.
 */
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.AffaireCommande;
using belvaRix.Contracts.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace dralaVia.Mobile.Core.Database.Tables
{
    [Table("AffaireCommandesInfos")]
    public class Table_AffaireCommandeInfo : ICommandeBasicInfo
    {
        public Table_AffaireCommandeInfo() { }

        public Table_AffaireCommandeInfo(ICommandeBasicInfo other, int affaireId)
        {
            // The source Id goes to CommandeId. The key Id stays 0 until the database assigns it.
            CommandeId = other.Id;
            AffaireId = affaireId;
            Designation = other.Designation;
            Entreprise = other.Entreprise;
            NumeroCommande = other.NumeroCommande;
            NumeroMarche = other.NumeroMarche;
            SignStatus = other.SignStatus;
            TypeCommande = other.TypeCommande;
            ValideurNNI = other.ValideurNNI;
            ValideurName = other.ValideurName;
            NumeroAvenant = other.NumeroAvenant;
            DateDebut = other.DateDebut;
            DateFin = other.DateFin;
            TypeStatutAffaireCommande = other.TypeStatutAffaireCommande;
            SourceCommande = other.SourceCommande;
            WithRcDemat = other.WithRcDemat;
            MontantCommande = other.MontantCommande;
        }

        /// <summary>
        /// The database generates this key, so nothing here stops several rows from sharing a
        /// CommandeId. Read through ICommandeBasicInfo, Id is this local key, not the order's id.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int CommandeId { get; set; }
        /// <summary>
        /// The constructor does not copy this field, so it stays null until assigned.
        /// ToCommandeBasicInfo still passes it on.
        /// </summary>
        public decimal? CommandReceipt { get; set; }
        public int AffaireId { get; set; }
        public string Designation { get; set; }
        public string Entreprise { get; set; }
        public string NumeroCommande { get; set; }
        public string NumeroMarche { get; set; }
        public string SignStatus { get; set; }
        public string TypeCommande { get; set; }
        public string ValideurNNI { get; set; }
        public string ValideurName { get; set; }
        public int NumeroAvenant { get; set; }
        public DateTime? DateDebut { get; set; }
        public DateTime? DateFin { get; set; }
        public TypeStatutAffaireCommandeEnum TypeStatutAffaireCommande { get; set; }
        public TypeSourceCommandeEnum SourceCommande { get; set; }
        public bool WithRcDemat { get; set; }
        public decimal? MontantCommande { get; set; }

        /// <summary>
        /// Id in the result is CommandeId. AffaireId and the local key are not carried over.
        /// </summary>
        public CommandeBasicInfo ToCommandeBasicInfo()
            => new CommandeBasicInfo
            {
                Id = CommandeId,
                Designation = Designation,
                Entreprise = Entreprise,
                NumeroCommande = NumeroCommande,
                NumeroMarche = NumeroMarche,
                SignStatus = SignStatus,
                TypeCommande = TypeCommande,
                ValideurNNI = ValideurNNI,
                ValideurName = ValideurName,
                NumeroAvenant = NumeroAvenant,
                DateDebut = DateDebut,
                DateFin = DateFin,
                TypeStatutAffaireCommande = TypeStatutAffaireCommande,
                SourceCommande = SourceCommande,
                WithRcDemat = WithRcDemat,
                MontantCommande = MontantCommande,
                CommandReceipt = CommandReceipt
            };
    }
}
