/*
 * Identification fields shared by the pose and dépose disjoncteur view models. The constructeur is
 * given by code only, with no name.
 */
namespace belvaRix.Contracts.Interfaces.FicheComptage.ViewModel
{
    public interface IDisjoncteurViewModel
    {
        string ConstructeurCode { get; set; }

        string Identifiant { get; set; }

        string IdentifiantCle { get; set; }
    }
}
