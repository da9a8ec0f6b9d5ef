using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace dralaVia.EfCore.Migrations
{
    /// <summary>
    /// Gives EchangePointArrets the columns of Table_EchangePointArret. The table only caches
    /// exchanges fetched from the server, so it is created anew rather than altered (SQLite cannot
    /// drop the old NOT NULL columns).
    /// </summary>
    [DbContext(typeof(ApplicationDbContext))]
    [Migration("20201001000000_EchangePointArretModelMigration")]
    public partial class EchangePointArretModelMigration : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "EchangePointArrets");

            migrationBuilder.CreateTable(
                name: "EchangePointArrets",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SyncStatus = table.Column<int>(nullable: false),
                    LastSync = table.Column<DateTime>(nullable: false),
                    IdAffaire = table.Column<int>(nullable: false),
                    EtapeLibelle = table.Column<string>(nullable: true),
                    IdEtape = table.Column<int>(nullable: false),
                    IdEntreprise = table.Column<Guid>(nullable: true),
                    NumeroIEP = table.Column<string>(nullable: true),
                    Created = table.Column<DateTime>(nullable: false),
                    Closed = table.Column<DateTime>(nullable: true),
                    Author = table.Column<string>(nullable: true),
                    Objet = table.Column<string>(nullable: true),
                    Probleme = table.Column<string>(nullable: true),
                    SolutionProposee = table.Column<string>(nullable: true),
                    Reponse = table.Column<string>(nullable: true),
                    AuthorReponse = table.Column<string>(nullable: true),
                    DestinatairesA = table.Column<string>(nullable: true),
                    DestinatairesCc = table.Column<string>(nullable: true),
                    PrestationLibelle = table.Column<string>(nullable: true),
                    TypePrestation = table.Column<short>(nullable: true),
                    TitreAffaire = table.Column<string>(nullable: true),
                    Autorisation = table.Column<byte>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EchangePointArrets", x => x.Id);
                });

            migrationBuilder.CreateIndex(
                name: "IX_EchangePointArrets_IdAffaire",
                table: "EchangePointArrets",
                column: "IdAffaire");

            migrationBuilder.CreateIndex(
                name: "IX_EchangePointArrets_IdEtape",
                table: "EchangePointArrets",
                column: "IdEtape");
        }
    }
}
