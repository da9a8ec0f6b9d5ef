using belvaRix.Contracts.Enum.FicheComptage;

using System;

namespace belvaRix.Contracts.Interfaces.FicheComptage.Model
{
    /// <summary>
    /// Describes one reference entry of compteur types, with constructeur data, a Modified date and
    /// a Removed flag. Its technology is a raw short, where ICompteur uses the
    /// TypeTechnologieCompteur enum.
    /// </summary>
    public interface ITypeCompteur
    {
        int Id { get; set; }

        short TypeTechnologieCompteur { get; set; }

        short TypeNombrePole { get; set; }

        string ConstructeurCode { get; set; }

        string ConstructeurNom { get; set; }

        string ConstructeurCodeGinko { get; set; }

        string Libelle { get; set; }

        DateTime Modified { get; set; }

        bool Removed { get; set; }
    }
}
