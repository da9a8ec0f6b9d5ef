/*
 * Has the same nullable readings and FkIdCompteur as IIndex, so values map member for member
 * between model and view model.
 */
namespace belvaRix.Contracts.Interfaces.FicheComptage.ViewModel
{
    public interface IIndexViewModel
    {
        int FkIdCompteur { get; set; }

        int? BlancHp { get; set; }

        int? BlancHc { get; set; }

        int? BleuHp { get; set; }

        int? BleuHc { get; set; }

        int? RougeHp { get; set; }
        int? RougeHc { get; set; }
    }
}
