/*
 * Risk categories numbered 0 to 5 by implicit increment from Fake = 0.
 */
namespace belvaRix.Contracts.Enum
{
    public enum TypeCategorieRisqueEnum
    {
        Fake = 0,
        Electrique,
        CoActivite,
        Materiel,
        TravauxDangereux,
        EnvironnementDuChantier,
    }
}
