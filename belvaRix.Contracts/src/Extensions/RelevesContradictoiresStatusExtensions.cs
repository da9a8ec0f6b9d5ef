using belvaRix.Contracts.Enum.AffaireCommande;

namespace belvaRix.Contracts.Extensions
{
    /// <summary>
    /// Labels of the statuses of a relevé contradictoire (RC) and of its signature sheet (FSS); a
    /// status waiting for one side reads "A valider" for that side.
    /// </summary>
    public static class RelevesContradictoiresStatusExtensions
    {
        public static string ToLibelle(this TypeStatutAffaireCommandeRCEnum status, bool isInterne)
        {
            switch (status)
            {
                case TypeStatutAffaireCommandeRCEnum.Brouillon: return "Brouillon";
                case TypeStatutAffaireCommandeRCEnum.SoumisValidationFrn: return isInterne ? "En attente de validation de l'entreprise" : "A valider";
                case TypeStatutAffaireCommandeRCEnum.SoumisValidationSolrenor: return isInterne ? "A valider" : "En attente de validation";
                case TypeStatutAffaireCommandeRCEnum.Valide: return "Validé";
                case TypeStatutAffaireCommandeRCEnum.Supprime: return "Supprimé";
                default: return RattacheLibelle((int)status, isInterne);
            }
        }

        public static string ToLibelle(this TypeStatutAffaireCommandeFSSEnum status, bool isInterne)
        {
            switch (status)
            {
                case TypeStatutAffaireCommandeFSSEnum.Creee: return "Brouillon";
                case TypeStatutAffaireCommandeFSSEnum.AttenteValidation: return isInterne ? "A valider" : "En attente de validation";
                case TypeStatutAffaireCommandeFSSEnum.Validee: return "Validé";
                case TypeStatutAffaireCommandeFSSEnum.Supprimee: return "Supprimé";
                case TypeStatutAffaireCommandeFSSEnum.None: return string.Empty;
                default: return RattacheLibelle((int)status, isInterne);
            }
        }

        // Values 6 to 9 are shared by both enums.
        private static string RattacheLibelle(int status, bool isInterne)
        {
            switch (status)
            {
                case (int)TypeStatutAffaireCommandeRCEnum.RattacheNonSigne: return "Rattaché, non signé";
                case (int)TypeStatutAffaireCommandeRCEnum.RattacheSigneSolrenor: return isInterne ? "Rattaché, signé" : "Rattaché, signé par le donneur d'ordre";
                case (int)TypeStatutAffaireCommandeRCEnum.RattacheSigneFnr: return isInterne ? "Rattaché, signé par l'entreprise" : "Rattaché, signé";
                case (int)TypeStatutAffaireCommandeRCEnum.RattacheSigne: return "Rattaché et signé";
                default: return string.Empty;
            }
        }
    }
}
