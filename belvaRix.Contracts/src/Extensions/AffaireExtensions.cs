/*
 * Derives an affaire's works dates by preferring the realised date over the planned one, then uses
 * both derived dates to tell whether a given instant falls inside the works period.
 */
using System;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Extensions
{
    public static class AffaireExtensions
    {
        public static DateTime? DateDebutTravaux(this IAffairePartial aff)
        {
            return aff?.DateDebutTravauxRealise ?? aff?.DateDebutTravauxPrevue;
        }

        public static DateTime? DateFinTravaux(this IAffairePartial aff)
        {
            return aff?.DateFinTravauxRealise ?? aff?.DateFinTravauxPrevue;
        }

        public static Boolean? IsAffaireEncours(this IAffairePartial aff)
        {
            return aff.IsAffaireEncours(DateTime.UtcNow);
        }

        /// <summary>
        /// Both bounds are inclusive: with a start of 1 March and an end of 10 March, 10 March at
        /// midnight gives true. A missing start, a missing end or a null affaire gives null.
        /// </summary>
        public static Boolean? IsAffaireEncours(this IAffairePartial aff, DateTime now)
        {
            var dd = aff.DateDebutTravaux();
            var df = aff.DateFinTravaux();

            if (!dd.HasValue || !df.HasValue)
                return null;

            return (now >= dd && now <= df);
        }
    }
}
