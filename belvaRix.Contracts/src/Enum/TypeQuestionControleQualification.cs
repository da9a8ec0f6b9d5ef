/*
 * Four question kinds numbered 1 to 4, with no member at 0.
 */
using System;
namespace belvaRix.Contracts.Enum
{
    public enum TypeQuestionControleQualification
    {
        ConformiteOuvrage = 1,
        ConformiteDispoContractuelles = 2,
        EfficienceTechnique = 3,
        EfficienceFinanciere = 4,
    }
}
