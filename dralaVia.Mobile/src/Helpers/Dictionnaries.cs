/*
 * Holds fixed French display texts. One table gives format strings for dated workflow milestones,
 * keyed by a short code. The other gives labels for document group codes and is read through a
 * lookup that tolerates unknown codes.
 */
using System.Collections.Generic;

namespace dralaVia.Mobile.Helpers
{
    public static class Dictionnaries
    {
        public static string GroupeNameFromTypeCodeDoc(string groupEnumDisplayName)
        {
            try
            {
                // An unknown code is returned unchanged as its own label. A null code throws
                // ArgumentNullException, which is not caught here.
                return Groupe[groupEnumDisplayName];
            }
            catch (KeyNotFoundException)
            {
                return groupEnumDisplayName;
            }
        }

        /// <summary>
        /// Each value is a composite format string with one {0} slot after its label. Key -1 is the
        /// undefined milestone, and codes 71 and 72 are two variants of the milestone at 70.
        /// </summary>
        public static IReadOnlyDictionary<short, string> JalonToString { get; } = new Dictionary<short, string>
        {
            { -1, "Non défini : {0}" },
            { 0, "Date de la demande (J0) : {0}" },
            { 5, "Date limite d'execution (JL) : {0}" },
            { 10, "Date acceptation (J1) : {0}" },
            { 20, "Date contact client (J2) : {0}" },
            { 30, "Date fin travaux client (J3) : {0}" },
            { 40, "Date d'ouverture (J4) : {0}" },
            { 50, "Date de fermeture (J5) : {0}" },
            { 60, "Date de la refection définitive (J6) : {0}" },
            { 70, "Date de branchement (J7) : {0}" },
            { 71, "Date de branchement (Liaison privative) (J7-1) : {0}" },
            { 72, "Date de branchement (publique/privée) (J7-2) : {0}" },
            { 80, "Date de l'attachement (J8) : {0}" },
            { 90, "Date validation attachement (J9) : {0}" },
        };

        /// <summary>
        /// Private, so callers go through GroupeNameFromTypeCodeDoc and its fallback.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string> Groupe = new Dictionary<string, string>
        {
            { "plan_doc", "Plan" },
            { "photo_doc", "Photo" },
            { "admin_rac_net_doc", "Document administratif de raccordement au réseau" },
            { "certificat_rac_net_doc", "Certificat" },
            { "contrat_rac_net_doc", "Contrat" },
            { "correspondance_doc", "Courrier" },
            { "dmr_doc", "DMR" },
            { "doss_tech_rac_net_doc", "Dossier technique de raccordement au réseau" },
            { "etu_chiffr_rac_net_doc", "Etude et chiffrage de raccordement au réseau" },
            { "retour_commande_doc", "Retour commande" },
        	{ "notice_tech_su_doc", "Schéma unifilaire" },
        };
    }
}
