using System.Collections.Generic;

namespace belvaRix.Contracts.Enum.MarquagePiquetage
{
    /// <summary>
    /// French labels of the flags of a marquage-piquetage, in display order.
    /// </summary>
    public static class EnumToString
    {
        public static readonly IReadOnlyDictionary<TypeElementPrisEnCompteEnum, string> ElementPrisEnCompte =
            new Dictionary<TypeElementPrisEnCompteEnum, string>
            {
                { TypeElementPrisEnCompteEnum.ReponsesDt, "Réponses aux DT" },
                { TypeElementPrisEnCompteEnum.ReponsesDict, "Réponses aux DICT" },
                { TypeElementPrisEnCompteEnum.ResultatsInvestigationsComplementaires, "Résultats des investigations complémentaires" },
                { TypeElementPrisEnCompteEnum.ResultatsOperationsLocalisation, "Résultats des opérations de localisation" },
                { TypeElementPrisEnCompteEnum.PlansExploitants, "Plans des exploitants" },
                { TypeElementPrisEnCompteEnum.AffleurantsVisibles, "Affleurants visibles" },
            };

        public static readonly IReadOnlyDictionary<TypeNatureTravauxEnum, string> NatureTravaux =
            new Dictionary<TypeNatureTravauxEnum, string>
            {
                { TypeNatureTravauxEnum.ForageHorizontal, "Forage horizontal / oblique" },
                { TypeNatureTravauxEnum.ForageVertical, "Forage vertical / carottage" },
                { TypeNatureTravauxEnum.Pose, "Pose / réparation" },
                { TypeNatureTravauxEnum.TFE, "Terrassement / fouille / excavation" },
                { TypeNatureTravauxEnum.Terrassement, "Remblaiement" },
                { TypeNatureTravauxEnum.Autre, "Autres" },
            };

        public static readonly IReadOnlyDictionary<TypeTechniqueEnum, string> Technique =
            new Dictionary<TypeTechniqueEnum, string>
            {
                { TypeTechniqueEnum.TubeOuvert, "Battage de tube ouvert" },
                { TypeTechniqueEnum.ExtractionTube, "Extraction de tubes par traction" },
                { TypeTechniqueEnum.FoncageTube, "Fonçage de tubes" },
                { TypeTechniqueEnum.FoncageStatique, "Fonçage statique de barres pilotes" },
                { TypeTechniqueEnum.ForageDirige, "Forage dirigé" },
                { TypeTechniqueEnum.FuseeOgive, "Fusée ou ogive" },
                { TypeTechniqueEnum.MangeTubeAbbatage, "Mange-tube par battage" },
                { TypeTechniqueEnum.Microtunnelier, "Microtunnelier" },
                { TypeTechniqueEnum.TubageEclatement, "Tubage par éclatement" },
                { TypeTechniqueEnum.DecoupeBranchement, "Découpe de branchement" },
                { TypeTechniqueEnum.ForageTariere, "Forage à la tarière" },
                { TypeTechniqueEnum.BriseRoche, "Brise-roche" },
                { TypeTechniqueEnum.Raboteuse, "Raboteuse" },
                { TypeTechniqueEnum.Trancheuse, "Trancheuse" },
                { TypeTechniqueEnum.RecycleuseStabilisatrice, "Recycleuse stabilisatrice" },
                { TypeTechniqueEnum.FPellesMecanique, "Pelles mécaniques et mini-pelles" },
                { TypeTechniqueEnum.TechniqueDouce, "Technique douce (camion aspirateur…)" },
                { TypeTechniqueEnum.EnginVibrant, "Engin vibrant" },
                { TypeTechniqueEnum.RPellesMecanique, "Pelles mécaniques et mini-pelles" },
                { TypeTechniqueEnum.AutresEnginChantier, "Autres engins de chantier" },
            };
    }
}
