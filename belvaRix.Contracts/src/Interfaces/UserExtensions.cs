/*
 * Joins Prenom and Nom with a space and trims the result, so a null Prenom with Nom "X" gives "X";
 * a null user gives null.
 */
namespace belvaRix.Contracts.Interfaces
{
    public static class UserExtensions
    {        
        public static string NomComplet(this belvaRix.Contracts.Interfaces.IApplicationUser u)
        {
            if (u == null) return null;

            return (u.Prenom + " " + u.Nom).Trim();
        }
    }
}
