using System;
using System.Collections.Generic;
using System.Linq;

namespace belvaRix.Contracts.Enum.MarquagePiquetage
{
    /// <summary>
    /// Whether the DT and the DICT of the work were made together (conjointe) or apart
    /// (disjointe). The Element* names give the list of elements of each case.
    /// </summary>
    public enum TypeDtDictEnum
    {
        None = 0,
        DtDictConjointe = 1,
        DtDictDisjointe = 2,
        Conjointe = DtDictConjointe,
        Disjointe = DtDictDisjointe,
        ElementConjointe = DtDictConjointe,
        ElementDisjointe = DtDictDisjointe,
    }

    /// <summary>
    /// Elements taken into account for the marquage-piquetage (flags, stored as an int).
    /// </summary>
    [Flags]
    public enum TypeElementPrisEnCompteEnum
    {
        None = 0,
        ReponsesDt = 1 << 0,
        ReponsesDict = 1 << 1,
        ResultatsInvestigationsComplementaires = 1 << 2,
        ResultatsOperationsLocalisation = 1 << 3,
        PlansExploitants = 1 << 4,
        AffleurantsVisibles = 1 << 5,
    }

    public static class TypeElementPrisEnCompteEnumExtensions
    {
        /// <summary>
        /// Elements offered for each case of DT/DICT.
        /// </summary>
        private static readonly IReadOnlyDictionary<TypeDtDictEnum, TypeElementPrisEnCompteEnum[]> ElementsByTypeDt =
            new Dictionary<TypeDtDictEnum, TypeElementPrisEnCompteEnum[]>
            {
                {
                    TypeDtDictEnum.DtDictConjointe, new[]
                    {
                        TypeElementPrisEnCompteEnum.ReponsesDt, TypeElementPrisEnCompteEnum.ResultatsInvestigationsComplementaires,
                        TypeElementPrisEnCompteEnum.PlansExploitants, TypeElementPrisEnCompteEnum.AffleurantsVisibles,
                    }
                },
                {
                    TypeDtDictEnum.DtDictDisjointe, new[]
                    {
                        TypeElementPrisEnCompteEnum.ReponsesDt, TypeElementPrisEnCompteEnum.ReponsesDict,
                        TypeElementPrisEnCompteEnum.ResultatsInvestigationsComplementaires, TypeElementPrisEnCompteEnum.ResultatsOperationsLocalisation,
                        TypeElementPrisEnCompteEnum.PlansExploitants, TypeElementPrisEnCompteEnum.AffleurantsVisibles,
                    }
                },
            };

        /// <summary>
        /// Elements of a case of DT/DICT, in display order; none for an unknown case.
        /// </summary>
        public static IEnumerable<TypeElementPrisEnCompteEnum> In(TypeDtDictEnum typeDt)
            => ElementsByTypeDt.TryGetValue(typeDt, out var elements) ? elements : Enumerable.Empty<TypeElementPrisEnCompteEnum>();

        /// <summary>
        /// Automation id of the selectable element of the chooser, e.g.
        /// "MarquagePiquetage_ChooseElements_ReponsesDt".
        /// </summary>
        public static string GetAutomationId(this TypeElementPrisEnCompteEnum element)
            => "MarquagePiquetage_ChooseElements_" + element;
    }
}
