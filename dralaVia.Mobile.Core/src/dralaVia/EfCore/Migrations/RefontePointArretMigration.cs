/*
 * Replaces the old PointArret table with a new EchangePointArrets table, adds two nullable integer
 * link columns to PieceJointe, and indexes the new table by IdAffaire and IdEtape. The DbContext
 * and Migration attributes tie this step to ApplicationDbContext, and EF Core orders migrations by
 * the timestamp prefix of the migration id. All steps run in the order written inside Up.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using dralaVia.EfCore;

namespace dralaVia.EfCore.Migrations
{
    [DbContext(typeof(ApplicationDbContext))]
    [Migration("20200312160523_RefontePointArretMigration")]
    public partial class RefontePointArretMigration : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the table discards its rows; nothing in Up copies them into
            // EchangePointArrets, so existing PointArret data does not survive this step.
            migrationBuilder.DropTable(
                name: "PointArret");

            // The column is nullable, so existing PieceJointe rows stay valid without a default
            // value and simply hold null until a value is set.
            migrationBuilder.AddColumn<int>(
                name: "FkIdQuestionPa",
                table: "PieceJointe",
                nullable: true);

            // Nullable for the same reason as FkIdQuestionPa, so existing attachment rows need no
            // value.
            migrationBuilder.AddColumn<int>(
                name: "FkIdReponsePa",
                table: "PieceJointe",
                nullable: true);

            // Id uses the SQLite autoincrement annotation, so the database generates it on insert.
            // EnvoiMail is a non-nullable byte, so every inserted row must supply it.
            migrationBuilder.CreateTable(
                name: "EchangePointArrets",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IdAffaire = table.Column<int>(nullable: false),
                    DateCreation = table.Column<DateTime>(nullable: false),
                    IdEtape = table.Column<int>(nullable: false),
                    IdServeur = table.Column<int>(nullable: false),
                    TokenIMEI = table.Column<Guid>(nullable: true),
                    Observation = table.Column<string>(nullable: true),
                    DateDemande = table.Column<DateTime>(nullable: false),
                    DateModification = table.Column<DateTime>(nullable: true),
                    Reference = table.Column<string>(nullable: true),
                    Emplacement = table.Column<string>(nullable: true),
                    IdChampsAdditionnel = table.Column<string>(nullable: true),
                    IdPhasesEvenementsClients = table.Column<string>(nullable: true),
                    ObservationSuieReunion = table.Column<string>(nullable: true),
                    Objet = table.Column<string>(nullable: true),
                    Destinataires = table.Column<string>(nullable: true),
                    Lot = table.Column<string>(nullable: true),
                    EnvoiMail = table.Column<byte>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EchangePointArrets", x => x.Id);
                });

            // A non-unique index, so many rows may share one IdAffaire value while lookups by that
            // column avoid a full table scan.
            migrationBuilder.CreateIndex(
                name: "IX_EchangePointArrets_IdAffaire",
                table: "EchangePointArrets",
                column: "IdAffaire");

            // Also non-unique, serving lookups filtered by IdEtape.
            migrationBuilder.CreateIndex(
                name: "IX_EchangePointArrets_IdEtape",
                table: "EchangePointArrets",
                column: "IdEtape");
        }
    }
}
