using System;
using System.Collections.Generic;

namespace belvaRix.Contracts.Enum.MarquagePiquetage
{
    /// <summary>
    /// Natures of the work declared in a marquage-piquetage (flags, stored as an int).
    /// </summary>
    [Flags]
    public enum TypeNatureTravauxEnum
    {
        None = 0,
        ForageHorizontal = 1 << 0,
        ForageVertical = 1 << 1,
        Pose = 1 << 2,
        /// <summary>Terrassement, fouille, excavation.</summary>
        TFE = 1 << 3,
        /// <summary>Remblaiement.</summary>
        Terrassement = 1 << 4,
        Autre = 1 << 5,
        IndirecteSousTerreCollective = 1 << 6,
        IndirecteSousTerreForage = 1 << 7,
        AerienPoteaux = 1 << 8,
        Bouchon = 1 << 9,
    }

    /// <summary>
    /// Techniques that may be used for the natures of work (flags, stored as an int).
    /// </summary>
    [Flags]
    public enum TypeTechniqueEnum
    {
        None = 0,
        TubeOuvert = 1 << 0,
        ExtractionTube = 1 << 1,
        FoncageTube = 1 << 2,
        FoncageStatique = 1 << 3,
        ForageDirige = 1 << 4,
        FuseeOgive = 1 << 5,
        MangeTubeAbbatage = 1 << 6,
        Microtunnelier = 1 << 7,
        TubageEclatement = 1 << 8,
        DecoupeBranchement = 1 << 9,
        ForageTariere = 1 << 10,
        BriseRoche = 1 << 11,
        Raboteuse = 1 << 12,
        Trancheuse = 1 << 13,
        RecycleuseStabilisatrice = 1 << 14,
        FPellesMecanique = 1 << 15,
        TechniqueDouce = 1 << 16,
        EnginVibrant = 1 << 17,
        RPellesMecanique = 1 << 18,
        AutresEnginChantier = 1 << 19,
    }

    public static class TypeNatureTravauxEnumExtensions
    {
        /// <summary>
        /// Techniques offered for each nature of work; a nature missing here has no technique to
        /// choose.
        /// </summary>
        public static readonly IReadOnlyDictionary<TypeNatureTravauxEnum, TypeTechniqueEnum[]> LiaisonAvecTypeTechnique =
            new Dictionary<TypeNatureTravauxEnum, TypeTechniqueEnum[]>
            {
                {
                    TypeNatureTravauxEnum.ForageHorizontal, new[]
                    {
                        TypeTechniqueEnum.TubeOuvert, TypeTechniqueEnum.ExtractionTube, TypeTechniqueEnum.FoncageTube,
                        TypeTechniqueEnum.FoncageStatique, TypeTechniqueEnum.ForageDirige, TypeTechniqueEnum.FuseeOgive,
                        TypeTechniqueEnum.MangeTubeAbbatage, TypeTechniqueEnum.Microtunnelier, TypeTechniqueEnum.TubageEclatement,
                    }
                },
                { TypeNatureTravauxEnum.ForageVertical, new[] { TypeTechniqueEnum.ForageTariere } },
                { TypeNatureTravauxEnum.Pose, new[] { TypeTechniqueEnum.DecoupeBranchement } },
                {
                    TypeNatureTravauxEnum.TFE, new[]
                    {
                        TypeTechniqueEnum.BriseRoche, TypeTechniqueEnum.Raboteuse, TypeTechniqueEnum.Trancheuse,
                        TypeTechniqueEnum.RecycleuseStabilisatrice, TypeTechniqueEnum.FPellesMecanique, TypeTechniqueEnum.TechniqueDouce,
                    }
                },
                {
                    TypeNatureTravauxEnum.Terrassement, new[]
                    {
                        TypeTechniqueEnum.EnginVibrant, TypeTechniqueEnum.RPellesMecanique, TypeTechniqueEnum.AutresEnginChantier,
                    }
                },
                { TypeNatureTravauxEnum.Autre, new TypeTechniqueEnum[0] },
            };
    }
}
