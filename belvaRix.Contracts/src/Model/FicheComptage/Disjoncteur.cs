/*
 * Holds one circuit breaker of a counting sheet as a serializable contract that also serves as its
 * pose, depose and general view models. Its copy constructor follows the same rules as the meter
 * copy: it re-parents the breaker with Id 0 when a different sheet id is given, and it treats a
 * null modified flag as true. TypeGeste decides whether the sheet lists the breaker among pose or
 * depose breakers.
 */
using System;
using System.Runtime.Serialization;

using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Interfaces.FicheComptage;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;

namespace belvaRix.Contracts.Model.FicheComptage
{
    [DataContract]
    [ProtobufCompatible]
    public class Disjoncteur : IDisjoncteur, IHaveGeste, IDisjoncteurPoseViewModel, IDisjoncteurViewModel, IDisjoncteurDeposeViewModel
    {
        public Disjoncteur() { }

        public Disjoncteur(TypeGeste typeGeste)
        {
            this.TypeGeste = typeGeste;
        }

        public Disjoncteur(int idFicheComptage, TypeGeste typeGeste) : this(typeGeste)
        {
            this.FkIdFicheComptage = idFicheComptage;
        }

        /// <summary>
        /// Throws ArgumentNullException on a null source. Id becomes 0 only when fkIdFicheComptage
        /// is given and differs from the source's sheet. For example, a source with Id 7 on sheet 4
        /// copied with 4 or null keeps Id 7 on sheet 4, while copying it with 10 gives Id 0 on
        /// sheet 10.
        /// </summary>
        public Disjoncteur(IDisjoncteur disjoncteur, int? fkIdFicheComptage = null)
        {
            if (disjoncteur == null)
            {
                throw new ArgumentNullException(nameof(disjoncteur), "Le disjoncteur est null");
            }

            this.Id = fkIdFicheComptage != null && fkIdFicheComptage != disjoncteur.FkIdFicheComptage ? 0 : disjoncteur.Id;
            this.FkIdFicheComptage = fkIdFicheComptage != null && fkIdFicheComptage != disjoncteur.FkIdFicheComptage
                                         ? fkIdFicheComptage.Value
                                         : disjoncteur.FkIdFicheComptage;

            // The gesture is copied so that the copy lands in the same pose or depose list of the
            // sheet view model as its source.
            TypeGeste = disjoncteur.TypeGeste;

            IsBranchementProvisoire = disjoncteur.IsBranchementProvisoire;
            ConstructeurNom = disjoncteur.ConstructeurNom;
            ConstructeurCode = disjoncteur.ConstructeurCode;
            IsAccessible = disjoncteur.IsAccessible;
            Annee = disjoncteur.Annee;
            Identifiant = disjoncteur.Identifiant;
            IdentifiantCle = disjoncteur.IdentifiantCle;
            TypeNbPole = disjoncteur.TypeNbPole;
            TypeReglage = disjoncteur.TypeReglage;
            ReglageMiniTyped = disjoncteur.ReglageMiniTyped;
            ReglageMaxiTyped = disjoncteur.ReglageMaxiTyped;
            TypeCalibre = disjoncteur.TypeCalibre;
            TypeNatureProtection = disjoncteur.TypeNatureProtection;
            TypeEmplacement = disjoncteur.TypeEmplacement;
            // Null and true both give true; only an explicit false is kept.
            IsModified = disjoncteur.IsModified == null || disjoncteur.IsModified.Value;
        }

        /// <summary>
        /// The Order numbers set each member's slot in the serialized form, so they must stay
        /// stable for existing data to read back.
        /// </summary>
        [DataMember(Order = 0)] public TypeGeste TypeGeste { get; set; }

        [DataMember(Order = 1)] public int Id { get; set; }

        [DataMember(Order = 2)] public int FkIdFicheComptage { get; set; }

        [DataMember(Order = 3)] public bool IsBranchementProvisoire { get; set; }

        [DataMember(Order = 4)] public string ConstructeurNom { get; set; }

        [DataMember(Order = 5)] public string ConstructeurCode { get; set; }

        [DataMember(Order = 6)] public bool IsAccessible { get; set; }

        [DataMember(Order = 7)] public string Annee { get; set; }

        [DataMember(Order = 8)] public string Identifiant { get; set; }

        [DataMember(Order = 9)] public string IdentifiantCle { get; set; }

        [DataMember(Order = 10)] public TypePuissanceSoutirageEnum TypeNbPole { get; set; }

        [DataMember(Order = 11)] public TypeReglageDisjoncteurEnum TypeReglage { get; set; }

        [DataMember(Order = 12)] public TypeCalibreMini ReglageMiniTyped { get; set; }

        [DataMember(Order = 13)] public TypeCalibreMaxi ReglageMaxiTyped { get; set; }

        [DataMember(Order = 14)] public TypeCalibreDisjoncteur TypeCalibre { get; set; }

        [DataMember(Order = 15)] public TypeNatureProtectionDisjoncteur TypeNatureProtection { get; set; }

        [DataMember(Order = 16)] public TypeEmplacementEquipement TypeEmplacement { get; set; }

        /// <summary>
        /// No DataMember, so it is not serialized and reads back as null.
        /// </summary>
        public bool? IsModified { get; set; }
    }
}
