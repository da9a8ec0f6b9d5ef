/*
 * Reverts this EF Core migration by removing each listed table together with its data. EF Core
 * calls Down when the database is moved back to a migration before this one. It runs the queued
 * drop operations one after another, in the order written here. The calls are arranged by table
 * name, not by any dependency between the tables.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace dralaVia.EfCore.Migrations
{
    public partial class InitialMigration : Migration
    {
        /// <summary>
        /// Down only queues operations on migrationBuilder; the migrator turns them into SQL and
        /// executes them afterwards, so nothing here reads or checks the database's current state.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Each name must match the created table exactly, including case and suffixes such as
            // _R0 or _new, otherwise the generated DROP TABLE statement names a table that does
            // not exist and the downgrade stops with an error.
            migrationBuilder.DropTable(
                name: "AffaireCommandeRcInfos");

            migrationBuilder.DropTable(
                name: "AffaireCommandes");

            migrationBuilder.DropTable(
                name: "AffaireCommandesInfos");

            migrationBuilder.DropTable(
                name: "AffaireCommandHistos");

            // Dropping a table discards its rows as well, so rolling back past this migration
            // loses all data stored in these tables; anything to keep has to be copied out before
            // Down runs.
            migrationBuilder.DropTable(
                name: "AffaireEtape");

            migrationBuilder.DropTable(
                name: "AffaireFile");

            migrationBuilder.DropTable(
                name: "AffaireIntervenant_R0");

            migrationBuilder.DropTable(
                name: "AffaireNotes");

            migrationBuilder.DropTable(
                name: "AffairePartial");

            migrationBuilder.DropTable(
                name: "AffaireR1");

            migrationBuilder.DropTable(
                name: "AffairesCompteGestion");

            migrationBuilder.DropTable(
                name: "AffairesWorkflowConfiguration");

            migrationBuilder.DropTable(
                name: "AffairesWorkflowConfigurationMail");

            migrationBuilder.DropTable(
                name: "AttestationAchevementTravaux");

            migrationBuilder.DropTable(
                name: "AttestationAchevementTravauxFile");

            migrationBuilder.DropTable(
                name: "AttestationMarquagePiquetage");

            migrationBuilder.DropTable(
                name: "CommandeFiles");

            migrationBuilder.DropTable(
                name: "ConstructeurDisjoncteur");

            migrationBuilder.DropTable(
                name: "Contact");

            migrationBuilder.DropTable(
                name: "ContactConfiguration");

            migrationBuilder.DropTable(
                name: "ControleChantier_R0");

            migrationBuilder.DropTable(
                name: "ControleChantierConfiguration_R0");

            migrationBuilder.DropTable(
                name: "ControleChantierReponse_R0");

            migrationBuilder.DropTable(
                name: "CoordinationSecuriteFile");

            migrationBuilder.DropTable(
                name: "EtapeWorkflow");

            migrationBuilder.DropTable(
                name: "EtapeWorkflowFichierAttendu");

            // The order only matters when the database enforces foreign keys: dropping a table
            // that another remaining table still references can fail, so a table with
            // relationships needs its drop placed before the drops of the tables it points to.
            migrationBuilder.DropTable(
                name: "ExploitantReseau");

            migrationBuilder.DropTable(
                name: "FicheAnalyseRisques");

            migrationBuilder.DropTable(
                name: "FicheComptage");

            migrationBuilder.DropTable(
                name: "FicheComptageCompteur");

            migrationBuilder.DropTable(
                name: "FicheComptageConsuel");

            migrationBuilder.DropTable(
                name: "FicheComptageDisjoncteur");

            migrationBuilder.DropTable(
                name: "FicheComptageIndex");

            migrationBuilder.DropTable(
                name: "FicheComptageInformationsGenerales");

            migrationBuilder.DropTable(
                name: "FicheComptageOrganeCoupure");

            migrationBuilder.DropTable(
                name: "GammeControle");

            migrationBuilder.DropTable(
                name: "GammeControleQuestion");

            migrationBuilder.DropTable(
                name: "InspectionCommunePrealable");

            migrationBuilder.DropTable(
                name: "Interlocuteur_R0");

            migrationBuilder.DropTable(
                name: "IntervenantFAR");

            migrationBuilder.DropTable(
                name: "IntervenantICP");

            migrationBuilder.DropTable(
                name: "MarquagePiquetage");

            migrationBuilder.DropTable(
                name: "MarquagePiquetageFile");

            migrationBuilder.DropTable(
                name: "MesurePrevention");

            migrationBuilder.DropTable(
                name: "MesurePreventionFAR");

            // When a table is added to the schema or renamed, its DropTable call belongs in this
            // list as well; otherwise that table is left behind after a downgrade.
            migrationBuilder.DropTable(
                name: "OgedDocumentV2");

            migrationBuilder.DropTable(
                name: "PendingDownload");

            migrationBuilder.DropTable(
                name: "PhasePlanningICP_T0");

            migrationBuilder.DropTable(
                name: "PieceJointe");

            migrationBuilder.DropTable(
                name: "PointArret");

            migrationBuilder.DropTable(
                name: "PointArretConfiguration");

            migrationBuilder.DropTable(
                name: "PrestationJalon");

            migrationBuilder.DropTable(
                name: "Prestations");

            migrationBuilder.DropTable(
                name: "RisqueFAR_new");

            migrationBuilder.DropTable(
                name: "RisqueICP_new");

            migrationBuilder.DropTable(
                name: "TypeCategorieRisque");

            migrationBuilder.DropTable(
                name: "TypeCompteur");

            // After this last drop none of the tables named in this method remain, and EF Core
            // removes this migration's entry from its history table so the migration counts as not
            // applied.
            migrationBuilder.DropTable(
                name: "TypeSousCategorieRisque");
        }
    }
}
