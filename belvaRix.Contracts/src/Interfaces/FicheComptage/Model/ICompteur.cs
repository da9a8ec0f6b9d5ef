/*
 * Describes one compteur row of a fiche de comptage, linked to it by FkIdFicheComptage. TypeGeste
 * marks which geste the row records. It holds the fields that ICompteurPoseViewModel and
 * ICompteurDeposeViewModel expose separately, plus TypeCompteurLibelle and IsModified.
 */
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.FicheComptage;

namespace belvaRix.Contracts.Interfaces.FicheComptage.Model
{
    public interface ICompteur
    {
        /// <summary>
        /// Same shape as IHaveGeste.TypeGeste, but ICompteur does not declare that interface, so it
        /// cannot be used where an IHaveGeste is expected.
        /// </summary>
        TypeGeste TypeGeste { get; set; }

        int Id { get; set; }

        int FkIdFicheComptage { get; set; }

        bool IsBranchementProvisoire { get; set; }

        string ConstructeurNom { get; set; }

        string Matricule { get; set; }

        string Identifiant { get; set; }

        string IdentifiantCle { get; set; }

        TypeTechnologieCompteur Technologie { get; set; }

        TypePuissanceSoutirageEnum NombreFilsTension { get; set; }

        TypeCalibreCompteur Calibre { get; set; }

        string AnneeConstruction { get; set; }

        TypeNombreRoues NombreDeRoues { get; set; }

        int? TypeCompteurId { get; set; }

        string TypeCompteurLibelle { get; set; }

        TypeGenerationCompteur Generation { get; set; }

        TypeEmplacementEquipement SituationPhysique { get; set; }

        bool AccessibiliteIndex { get; set; }

        TypeOptionTarifaireEnum OptionTarifaire { get; set; }

        TypeGrilleDistributeurEnum GrilleDistributeur { get; set; }

        /// <summary>
        /// The global:: prefix forces lookup from the root namespace. Without it, a bare Index
        /// inside these nested namespaces could bind to another symbol.
        /// </summary>
        global::belvaRix.Contracts.Model.FicheComptage.Index Index { get; set; }

        string HoraireHeuresCreuses { get; set; }

        short? PuissanceSouscrite { get; set; }

        bool MiseSousTension { get; set; }

        string IdentifiantTelereport { get; set; }

        string CleBoitierBtr { get; set; }

        bool AccesCompteur { get; set; }

        bool EssaiComptageEffectue { get; set; }

        /// <summary>
        /// Nullable bool, so it has three states: true, false and not set.
        /// </summary>
        bool? IsModified { get; set; }
    }
}
