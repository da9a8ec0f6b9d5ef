/*
 * French error texts for form validation, declared const, so their values are compiled into each
 * assembly that uses them.
 */
namespace dralaVia.Mobile.Models
{
    public static class ErrorMessage
    {
        #region Ligne d'erreur de la modal d'envoi d'email
        public const string ErreurMessageObjet = "L'objet est obligatoire";
        public const string ErreurMessage = "Champs message est obligatoire";
        public const string ErreurDetinataireVide = "Le champs Destinataire est obligatoire";
        public const string ErreurDestinaireInvalde = "Veuillez saisir un destinataire valide";
        #endregion
        /// <summary>
        /// This text is kept outside the email-modal region.
        /// </summary>
        public const string ErreurProbleme = "Le champs problème est obligatoire";
    }
}
