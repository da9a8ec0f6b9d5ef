/*
 * Adds the details of a posed disjoncteur to the shared identification fields. IDisjoncteur holds
 * these same members along with its own extra ones.
 */
using belvaRix.Contracts.Enum.FicheComptage;

namespace belvaRix.Contracts.Interfaces.FicheComptage.ViewModel
{
    public interface IDisjoncteurPoseViewModel : IDisjoncteurViewModel
    {
        bool IsAccessible { get; set; }

        string Annee { get; set; }

        TypePuissanceSoutirageEnum TypeNbPole { get; set; }

        TypeReglageDisjoncteurEnum TypeReglage { get; set; }

        TypeCalibreDisjoncteur TypeCalibre { get; set; }

        TypeNatureProtectionDisjoncteur TypeNatureProtection { get; set; }

        TypeEmplacementEquipement TypeEmplacement { get; set; }
    }
}
