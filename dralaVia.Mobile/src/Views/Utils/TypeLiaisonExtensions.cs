using belvaRix.Contracts.Enum;

namespace dralaVia.Mobile.Views.Utils
{
    public static class TypeLiaisonExtensions
    {
        /// <summary>
        /// The kind of contractor a stored CoreTypeLiaisonEnum value names, as shown; empty for
        /// none or an unknown value.
        /// </summary>
        public static string TypeLiaisonToString(this int typeLiaison)
        {
            switch ((CoreTypeLiaisonEnum)typeLiaison)
            {
                case CoreTypeLiaisonEnum.PrestataireTravaux: return "Prestataire travaux";
                case CoreTypeLiaisonEnum.PrestataireEtudes: return "Prestataire études";
                case CoreTypeLiaisonEnum.PrestataireCartographe: return "Prestataire cartographe";
                case CoreTypeLiaisonEnum.PrestataireCartographeRecollement: return "Prestataire cartographe récolement";
                default: return string.Empty;
            }
        }
    }
}
