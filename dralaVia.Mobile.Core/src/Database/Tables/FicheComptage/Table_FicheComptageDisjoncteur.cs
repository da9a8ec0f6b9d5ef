/*
 * Stores one circuit breaker of a counting sheet, linked to that sheet through FkIdFicheComptage.
 * The copy constructor mirrors an IDisjoncteur field for field, so a contract object can be saved
 * locally. When the source leaves IsModified unset, the constructor fills it from whether the copy
 * is for a template.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using Microsoft.EntityFrameworkCore;

namespace dralaVia.Mobile.Core.Database.Tables.FicheComptage
{
    [Table(TableName)]
    public class Table_FicheComptageDisjoncteur : IDisjoncteur
    {
        public const string TableName = "FicheComptageDisjoncteur";

        public Table_FicheComptageDisjoncteur() { }

        /// <summary>
        /// forTemplate only matters when the source's IsModified is null.
        /// </summary>
        public Table_FicheComptageDisjoncteur(IDisjoncteur other, bool forTemplate)
        {
            TypeGeste = other.TypeGeste;
            Id = other.Id;
            FkIdFicheComptage = other.FkIdFicheComptage;
            IsBranchementProvisoire = other.IsBranchementProvisoire;
            ConstructeurNom = other.ConstructeurNom;
            ConstructeurCode = other.ConstructeurCode;
            IsAccessible = other.IsAccessible;
            Annee = other.Annee;
            Identifiant = other.Identifiant;
            IdentifiantCle = other.IdentifiantCle;
            TypeNbPole = other.TypeNbPole;
            TypeReglage = other.TypeReglage;
            TypeCalibre = other.TypeCalibre;
            TypeNatureProtection = other.TypeNatureProtection;
            ReglageMiniTyped = other.ReglageMiniTyped;
            ReglageMaxiTyped = other.ReglageMaxiTyped;
            TypeEmplacement = other.TypeEmplacement;
            // Example: a null source IsModified gives false when forTemplate is true and true when
            // it is false. An explicit true or false on the source is kept unchanged.
            IsModified = other.IsModified ?? !forTemplate;
        }


        public TypeGeste TypeGeste { get; set; }

        /// <summary>
        /// Key values are taken from the source, not generated on insert, so two breakers with the
        /// same Id collide.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public int FkIdFicheComptage { get; set; }
        public bool IsBranchementProvisoire { get; set; }
        public string ConstructeurNom { get; set; }
        public string ConstructeurCode { get; set; }
        public bool IsAccessible { get; set; }
        public string Annee { get; set; }
        public string Identifiant { get; set; }
        public string IdentifiantCle { get; set; }
        public TypePuissanceSoutirageEnum TypeNbPole { get; set; }
        public TypeReglageDisjoncteurEnum TypeReglage { get; set; }
        public TypeCalibreMini ReglageMiniTyped { get; set; }
        public TypeCalibreMaxi ReglageMaxiTyped { get; set; }
        public TypeCalibreDisjoncteur TypeCalibre { get; set; }
        public TypeNatureProtectionDisjoncteur TypeNatureProtection { get; set; }
        public TypeEmplacementEquipement TypeEmplacement { get; set; }
        /// <summary>
        /// A null value here on a source object is what triggers the forTemplate default in the
        /// constructor.
        /// </summary>
        public bool? IsModified { get; set; }
    }
}
