/*
 * Extends the shared compteur fields with the details recorded for a posed compteur. With its base
 * members, it covers every ICompteur member except Id, FkIdFicheComptage, TypeGeste,
 * IsBranchementProvisoire, TypeCompteurLibelle and IsModified.
 */
using belvaRix.Contracts.Enum.FicheComptage;

namespace belvaRix.Contracts.Interfaces.FicheComptage.ViewModel
{
    public interface ICompteurPoseViewModel : ICompteurViewModel
    {
        TypePuissanceSoutirageEnum NombreFilsTension { get; set; }

        TypeCalibreCompteur Calibre { get; set; }

        string AnneeConstruction { get; set; }

        TypeNombreRoues NombreDeRoues { get; set; }

        TypeGenerationCompteur Generation { get; set; }

        TypeEmplacementEquipement SituationPhysique { get; set; }

        bool AccessibiliteIndex { get; set; }

        string HoraireHeuresCreuses { get; set; }

        /// <summary>
        /// Nullable, so a missing subscribed power stays distinct from zero.
        /// </summary>
        short? PuissanceSouscrite { get; set; }

        bool MiseSousTension { get; set; }

        string IdentifiantTelereport { get; set; }

        string CleBoitierBtr { get; set; }

        bool AccesCompteur { get; set; }

        bool EssaiComptageEffectue { get; set; }
    }
}
