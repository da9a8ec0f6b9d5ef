using System.ComponentModel.DataAnnotations;
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.AffaireCommande
{
    ///<summary>
    ///Référence PO136
    ///</summary>
    public enum TypeStatutAffaireCommandeRCEnum
    {
        /// <summary>
        /// Values 1 to 5 are specific to RC. Values 6 to 9 are shared with
        /// TypeStatutAffaireCommandeFSSEnum and must stay equal there.
        /// </summary>
        Brouillon = 1,
        SoumisValidationFrn = 2,
        SoumisValidationSolrenor = 3,
        Valide = 4,
        Supprime = 5,
        RattacheNonSigne = 6,
        RattacheSigneSolrenor = 7,
        RattacheSigneFnr = 8,
        RattacheSigne = 9,

        // Names the callers use for the same values, with the same attributes.
        Draft = Brouillon,
        Ready = SoumisValidationFrn,
        Pushed = SoumisValidationSolrenor,
        Validated = Valide,
    }
}
