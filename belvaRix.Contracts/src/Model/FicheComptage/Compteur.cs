/*
 * Holds one meter on a counting sheet as a serializable data contract that also serves as its
 * pose, depose and general view models. The copy constructor rebuilds a meter from any ICompteur.
 * When it is given a different sheet id, it re-parents the meter and resets its id. It also fills
 * in a default grid value and normalises the modified flag. FicheComptage calls it for each meter
 * when it copies a sheet, and TypeGeste decides whether the sheet lists the meter among pose or
 * depose meters.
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
    public class Compteur : ICompteur, IHaveGeste, ICompteurPoseViewModel, ICompteurViewModel, ICompteurDeposeViewModel
    {
        public Compteur() { }

        public Compteur(TypeGeste typeGeste)
        {
            this.TypeGeste = typeGeste;
        }

        public Compteur(int idFicheComptage, TypeGeste typeGeste) : this(typeGeste)
        {
            this.FkIdFicheComptage = idFicheComptage;
        }

        /// <summary>
        /// Throws ArgumentNullException on a null source. The copy gets Id 0 and the new sheet id
        /// only when fkIdFicheComptage is given and differs from the source's sheet; otherwise it
        /// keeps both. For example, a source with Id 12 on sheet 5 copied with 9 gives Id 0 on
        /// sheet 9, while copying it with 5 or null keeps Id 12 on sheet 5.
        /// </summary>
        public Compteur(ICompteur compteur, TypeIntervention? typeIntervention, int? fkIdFicheComptage = null)
        {
            if (compteur == null)
            {
                throw new ArgumentNullException(nameof(compteur), "Le compteur est null");
            }

            this.Id = fkIdFicheComptage != null && fkIdFicheComptage != compteur.FkIdFicheComptage ? 0 : compteur.Id;
            this.FkIdFicheComptage = fkIdFicheComptage != null && fkIdFicheComptage != compteur.FkIdFicheComptage
                                         ? fkIdFicheComptage.Value
                                         : compteur.FkIdFicheComptage;
            TypeGeste = compteur.TypeGeste;

            IsBranchementProvisoire = compteur.IsBranchementProvisoire;
            ConstructeurNom = compteur.ConstructeurNom;
            Matricule = compteur.Matricule;
            Identifiant = compteur.Identifiant;
            IdentifiantCle = compteur.IdentifiantCle;
            Technologie = compteur.Technologie;
            NombreFilsTension = compteur.NombreFilsTension;
            Calibre = compteur.Calibre;
            AnneeConstruction = compteur.AnneeConstruction;
            NombreDeRoues = compteur.NombreDeRoues;
            TypeCompteurId = compteur.TypeCompteurId;
            Generation = compteur.Generation;
            SituationPhysique = compteur.SituationPhysique;
            AccessibiliteIndex = compteur.AccessibiliteIndex;
            OptionTarifaire = compteur.OptionTarifaire;
            var grille = compteur.GrilleDistributeur;
            // A grid left at the enum's zero value becomes Base unless the intervention is
            // ModificationDeBranchement. A null typeIntervention also counts as not
            // ModificationDeBranchement, so it triggers the substitution too.
            GrilleDistributeur = typeIntervention != TypeIntervention.ModificationDeBranchement
                                 && grille == default(TypeGrilleDistributeurEnum)
                                     ? TypeGrilleDistributeurEnum.Base
                                     : grille;
            Index = compteur.Index;
            HoraireHeuresCreuses = compteur.HoraireHeuresCreuses;
            PuissanceSouscrite = compteur.PuissanceSouscrite;
            MiseSousTension = compteur.MiseSousTension;
            IdentifiantTelereport = compteur.IdentifiantTelereport;
            CleBoitierBtr = compteur.CleBoitierBtr;
            AccesCompteur = compteur.AccesCompteur;
            EssaiComptageEffectue = compteur.EssaiComptageEffectue;
            // Only an explicit false stays false; a null or true source flag both give true, so a
            // copy counts as modified by default.
            IsModified = compteur.IsModified == null || compteur.IsModified.Value;
        }

        /// <summary>
        /// The Order values fix each member's position in the serialized contract, so renumbering
        /// or reusing one breaks reading data written with the old layout.
        /// </summary>
        [DataMember(Order = 0)] public TypeGeste TypeGeste { get; set; }

        [DataMember(Order = 1)] public int Id { get; set; }

        [DataMember(Order = 2)] public int FkIdFicheComptage { get; set; }

        [DataMember(Order = 3)] public bool IsBranchementProvisoire { get; set; }

        [DataMember(Order = 4)] public string ConstructeurNom { get; set; }

        [DataMember(Order = 5)] public string Matricule { get; set; }

        [DataMember(Order = 6)] public string Identifiant { get; set; }

        [DataMember(Order = 7)] public string IdentifiantCle { get; set; }

        [DataMember(Order = 8)] public TypeTechnologieCompteur Technologie { get; set; }

        [DataMember(Order = 9)] public TypePuissanceSoutirageEnum NombreFilsTension { get; set; }

        [DataMember(Order = 10)] public TypeCalibreCompteur Calibre { get; set; }

        [DataMember(Order = 11)] public string AnneeConstruction { get; set; }

        [DataMember(Order = 12)] public TypeNombreRoues NombreDeRoues { get; set; }

        [DataMember(Order = 13)] public int? TypeCompteurId { get; set; }

        [DataMember(Order = 14)] public string TypeCompteurLibelle { get; set; }

        [DataMember(Order = 15)] public TypeGenerationCompteur Generation { get; set; }

        [DataMember(Order = 16)] public TypeEmplacementEquipement SituationPhysique { get; set; }

        [DataMember(Order = 17)] public bool AccessibiliteIndex { get; set; }

        [DataMember(Order = 18)] public TypeOptionTarifaireEnum OptionTarifaire { get; set; }

        [DataMember(Order = 19)] public TypeGrilleDistributeurEnum GrilleDistributeur { get; set; }

        [DataMember(Order = 20)] public Index Index { get; set; }

        [DataMember(Order = 21)] public string HoraireHeuresCreuses { get; set; }

        [DataMember(Order = 22)] public short? PuissanceSouscrite { get; set; }

        [DataMember(Order = 23)] public bool MiseSousTension { get; set; }

        [DataMember(Order = 24)] public string IdentifiantTelereport { get; set; }

        [DataMember(Order = 25)] public string CleBoitierBtr { get; set; }

        [DataMember(Order = 26)] public bool AccesCompteur { get; set; }

        [DataMember(Order = 27)] public bool EssaiComptageEffectue { get; set; }

        /// <summary>
        /// Has no DataMember, so DataContract serialization leaves it out and a deserialized meter
        /// has it null.
        /// </summary>
        public bool? IsModified { get; set; }

        /// <summary>
        /// Exposes the concrete Index through the view-model interface. The setter casts, so
        /// assigning an IIndexViewModel that is not an Index throws InvalidCastException, while
        /// null passes through.
        /// </summary>
        IIndexViewModel ICompteurViewModel.Index
        {
            get => Index;
            set => Index = (Index) value;
        }
    }
}
