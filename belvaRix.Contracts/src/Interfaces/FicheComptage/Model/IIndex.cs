/*
 * Holds one compteur's index readings per colour and HP/HC period. Each reading is nullable, so a
 * missing value stays distinct from zero.
 */
namespace belvaRix.Contracts.Interfaces.FicheComptage.Model
{
    public interface IIndex
    {
        int FkIdCompteur { get; set; }

        int? BlancHc { get; set; }

        int? BlancHp { get; set; }

        int? BleuHc { get; set; }

        int? BleuHp { get; set; }

        int? RougeHc { get; set; }

        int? RougeHp { get; set; }
    }
}
