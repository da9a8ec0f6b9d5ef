using System;

namespace belvaRix.Contracts.Api.Parameters
{
    /// <summary>
    /// Résultats de la méthode api/login
    /// </summary>
    public interface IApiLoginResults
    {
        /// <summary>
        /// JsonWebToken d'identification
        /// 
        /// Il contient également toutes les données utiles au mobile (qui évite de faire des requêtes vers identity pour s'informer)
        /// </summary>
        string JsonWebToken { get; set; }

        /// <summary>
        /// Ce booléen est true si, soit c'est la première fois qu'un utilisateur avec l'addresse mail utilisée se connecte à l'environnement belvarix
        /// soit c'est la première fois que l'utilisateur se connecte après une mise à jour l'impliquant hors qui peut être réglé par une resaisie des données téléphone.
        /// </summary>
        bool NeedPhoneValidation { get; set; }

        /// <summary>
        ///  ***** EPL-5780 (ne pas utliser, une erreur peu en résulter) *****
        /// </summary>
        [Obsolete("EPL-5780 : ne sert plus, à supprimer à partir du 17/05/2020")]
        bool MustUpdateCompteurDisjoncteurDatas { get; set; }
    }
}
