#region

using System.Threading.Tasks;

#endregion

namespace belvaRix.Contracts.Repository
{
    /// <summary>
    /// Single reset point for the local database, such as on logout or data wipe.
    /// </summary>
    public interface IRepository
    {
        /// <summary>
        /// Nettoie la BDD de toutes les données accumulées par l'app.
        /// </summary>
        /// <returns></returns>
        Task Clear();
    }
}
