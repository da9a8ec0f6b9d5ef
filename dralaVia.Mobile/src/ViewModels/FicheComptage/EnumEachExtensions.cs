using System;
using System.Collections.Generic;
using System.Linq;

namespace dralaVia.Mobile.ViewModels.FicheComptage
{
    public static class EnumEachExtensions
    {
        /// <summary>
        /// Every value of the value's enum, in declaration order (for TypeTachesAEffectuer: each
        /// task once).
        /// </summary>
        public static IEnumerable<TEnum> Each<TEnum>(this TEnum value) where TEnum : struct, Enum
            => Enum.GetValues(typeof(TEnum)).Cast<TEnum>();
    }
}
