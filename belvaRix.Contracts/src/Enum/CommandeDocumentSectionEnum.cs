namespace belvaRix.Contracts.Enum
{
    /// <summary>
    /// Only Commande is explicit. The others follow as Formulaire 1, RC 2 and FSS 3, so reordering
    /// changes their values.
    /// </summary>
    public enum CommandeDocumentSectionEnum
    {
        Commande = 0,
        Formulaire,
        RC,
        FSS,

        // Names the callers use for the same values, with the same attributes.
        Avenant = Commande,
        ReleveVierge = Formulaire,
        RelevésVierges = Formulaire,
        ReleveContradictoireSigne = RC,
        RelevesContradictoiresSignes = RC,
        FicheSynoptiqueProjet = FSS,
        FicheSynthese = FSS,
        FeuillesSignatureSessions = FSS,
    }
}
