/*
 * Answers role questions about a user by comparing role names without regard to case, after
 * trimming. The any-role check passes each candidate to the single-role check.
 */
using System;
using System.Linq;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Extensions
{
    public static class ApplicationUserExtensions
    {
        /// <summary>
        /// Vérifie si un role se trouve dans les accreditations d'un utilisateur.
        /// </summary>
        public static bool IsInRole(this IApplicationUser u, string roleName)
        {
            if (String.IsNullOrWhiteSpace(roleName) || u?.Roles == null)
                return false;

            // Both sides are lowered and trimmed, so " Admin " matches "admin".
            return u.Roles.Select(c => c.ToLower().Trim()).Contains(roleName.ToLower().Trim());
        }


        public static bool IsInAnyRole(this IApplicationUser u, params string[] roles)
        {
            // A null or empty role list means no match, not an error.
            if (roles?.Any() != true)
                return false;

            return u != null && roles.Any(u.IsInRole);
        }        
    }
}
