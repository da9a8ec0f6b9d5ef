/*
 * A configuration result is valid only when it exists and holds at least one item; a null result,
 * or a null or empty item list, is invalid.
 */
using System.Linq;

namespace belvaRix.Contracts.Interfaces
{
    public static class ControleChantierConfigurationResultExtensions
    {
        public static bool IsValid(this IControleChantierConfigurationResult r)
        {
            return r?.Items != null && r.Items.Any();
        }
    }
}
