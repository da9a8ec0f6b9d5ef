namespace dralaVia.Mobile.Localization
{
    /// <summary>
    /// Texts shown to the user (French).
    /// </summary>
    public static class AppResources
    {
        public static string FcNoIsCreated => "Aucune fiche comptage n'a été créée sur cette affaire.";

        public static string SynchroReferentialFailed => "Les référentiels des fiches comptage n'ont pas pu être mis à jour : la création et la modification des fiches sont impossibles pour le moment.";

        public static string FcRightUserErrorSubmitting => "Vous n'avez pas le droit de soumettre cette fiche comptage.";

        public static string PreparingSubmissionError => "La fiche comptage n'a pas pu être préparée pour la soumission.";

        public static string ConnexionError => "Problème réseau. Vérifiez votre connexion internet.";

        public static string SubmitFCError => "La soumission de la fiche comptage a échoué, veuillez réessayer plus tard.";
    }
}
