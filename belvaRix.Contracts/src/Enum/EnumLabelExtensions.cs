namespace belvaRix.Contracts.Enum
{
    /// <summary>
    /// French labels of the workflow step groups and of the intervenants' groups and roles.
    /// </summary>
    public static class EtapeGroupeEnumExtensions
    {
        public static string GetString(this EtapeGroupeEnum groupe)
        {
            switch (groupe)
            {
                case EtapeGroupeEnum.APS: return "APS";
                case EtapeGroupeEnum.DocumentsCarto: return "Documents cartographiques";
                case EtapeGroupeEnum.Etude: return "Etude";
                case EtapeGroupeEnum.ProcedureConsultation: return "Procédure de consultation";
                case EtapeGroupeEnum.Travaux: return "Travaux";
                case EtapeGroupeEnum.FDO: return "FDO";
                case EtapeGroupeEnum.MiseEnExploitation: return "Mise en exploitation";
                case EtapeGroupeEnum.FichesRigolo: return "Fiches rigolo";
                case EtapeGroupeEnum.FichiersDivers: return "Fichiers divers";
                case EtapeGroupeEnum.FichesPCT: return "Fiches PCT";
                case EtapeGroupeEnum.DossierBranchement: return "Dossier branchement";
                case EtapeGroupeEnum.EchangeOrange: return "Echange Orange";
                case EtapeGroupeEnum.CoordinationSecurite: return "Coordination sécurité";
                default: return groupe.ToString();
            }
        }
    }

    public static class IntervenantAffaireExtensions
    {
        public static string AsString(this IntervenantAffaireGroups groupe)
        {
            switch (groupe)
            {
                case IntervenantAffaireGroups.Interne: return "Interne";
                case IntervenantAffaireGroups.PrestataireCarto: return "Prestataire cartographie";
                case IntervenantAffaireGroups.PrestataireRecolement: return "Prestataire récolement";
                case IntervenantAffaireGroups.PrestataireEtudes: return "Prestataire études";
                case IntervenantAffaireGroups.PrestataireTravaux: return "Prestataire travaux";
                case IntervenantAffaireGroups.Collectivite: return "Collectivité";
                case IntervenantAffaireGroups.Organisme: return "Organisme";
                case IntervenantAffaireGroups.SyndicatElectrification: return "Syndicat d'électrification";
                default: return "Inconnu";
            }
        }

        /// <summary>
        /// Label of a role; a generic role reads as the given label.
        /// </summary>
        public static string AsString(this IntervenantAffaireRoles role, string generique = "Intervenant")
        {
            switch (role)
            {
                case IntervenantAffaireRoles.ChargeProjet: return "Chargé de projet";
                case IntervenantAffaireRoles.ChargeConception: return "Chargé de conception";
                case IntervenantAffaireRoles.Cartographe: return "Cartographe";
                case IntervenantAffaireRoles.IR: return "IR";
                case IntervenantAffaireRoles.MOAR: return "MOAR";
                case IntervenantAffaireRoles.RIP: return "RIP";
                case IntervenantAffaireRoles.RepresentantEU: return "Représentant EU";
                default: return generique;
            }
        }
    }
}
