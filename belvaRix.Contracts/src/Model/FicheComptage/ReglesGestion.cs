/*
 * Holds the shared constant HorairesHeuresCreusesDefaut.
 */
namespace belvaRix.Contracts.Model.FicheComptage
{
    public class ReglesGestion
    {
        /// <summary>
        /// HorairesHeuresCreusesDefaut
        /// </summary>
        public const string HorairesHeuresCreusesDefaut = "FN3/CD/H2/RL";

        /// <summary>
        /// Protected, so only derived classes can create an instance.
        /// </summary>
        protected ReglesGestion() { }
    }
}
