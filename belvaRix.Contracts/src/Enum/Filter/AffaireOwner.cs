/*
 * Selects either all affaires or MyAffaire ones only; All, valued 0, is the default.
 */
namespace belvaRix.Contracts.Enum.Filter
{ 
    public enum AffaireOwner
    {
        All,
        MyAffaire
    }
}
