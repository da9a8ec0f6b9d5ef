using System;

namespace belvaRix.Contracts.Enum.MarquagePiquetage
{
    /// <summary>
    /// Nature of the marked work (ouvrage) in an attestation.
    /// </summary>
    public enum TypeNatureOuvrageEnum
    {
        None = 0,
        Flexible = 1,
        Rigide = 2,
        /// <summary>Souterrain de génie civil construit avant le 1er janvier 2011.</summary>
        Souterrain = 3,
    }

    /// <summary>
    /// Precision class of the location of the marked work.
    /// </summary>
    public enum TypeClassePrecisionEnum
    {
        None = 0,
        A = 1,
        B = 2,
        C = 3,
    }

    /// <summary>
    /// Elements marked on the ground (flags).
    /// </summary>
    [Flags]
    public enum TypeElementsMarquesEnum
    {
        None = 0,
        AxeTheorique = 1 << 0,
        ZoneDePrecaution = 1 << 1,
    }

    /// <summary>
    /// What the marking is made with (flags).
    /// </summary>
    [Flags]
    public enum TypeMaterialisationEnum
    {
        None = 0,
        TraceurChantier = 1 << 0,
        PeintureTubeCraieCrayon = 1 << 1,
        ClouMarqueurRondelle = 1 << 2,
        BornePicJalonette = 1 << 3,
    }
}
