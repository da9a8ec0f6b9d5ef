using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace dralaVia.EfCore.Migrations
{
    /// <summary>
    /// Creation side of the first schema: the tables that Down drops. PointArret is the table that
    /// RefontePointArretMigration drops for EchangePointArrets, and PieceJointe gets its point
    /// d'arrêt columns there too.
    /// </summary>
    public partial class InitialMigration : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "PointArret",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PointArret", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "AffaireCommandeRcInfos",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ReleveContradictoireId = table.Column<int>(nullable: false),
                    CommandeId = table.Column<int>(nullable: false),
                    NumeroRc = table.Column<string>(nullable: true),
                    Created = table.Column<DateTime>(nullable: false),
                    Validated = table.Column<DateTime>(nullable: true),
                    Status = table.Column<int>(nullable: false),
                    StatusFss = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AffaireCommandeRcInfos", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "AffaireCommandes",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AffaireId = table.Column<int>(nullable: false),
                    WorkflowEtapeId = table.Column<int>(nullable: false),
                    NumCommande = table.Column<string>(nullable: true),
                    OGEDNumCommande = table.Column<string>(nullable: true),
                    Entreprise = table.Column<string>(nullable: true),
                    TypeStatutAffaireCommande = table.Column<int>(nullable: false),
                    StatusLabel = table.Column<string>(nullable: true),
                    StatusLabel2 = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AffaireCommandes", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "AffaireCommandesInfos",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CommandeId = table.Column<int>(nullable: false),
                    CommandReceipt = table.Column<decimal>(nullable: true),
                    AffaireId = table.Column<int>(nullable: false),
                    Designation = table.Column<string>(nullable: true),
                    Entreprise = table.Column<string>(nullable: true),
                    NumeroCommande = table.Column<string>(nullable: true),
                    NumeroMarche = table.Column<string>(nullable: true),
                    SignStatus = table.Column<string>(nullable: true),
                    TypeCommande = table.Column<string>(nullable: true),
                    ValideurNNI = table.Column<string>(nullable: true),
                    ValideurName = table.Column<string>(nullable: true),
                    NumeroAvenant = table.Column<int>(nullable: false),
                    DateDebut = table.Column<DateTime>(nullable: true),
                    DateFin = table.Column<DateTime>(nullable: true),
                    TypeStatutAffaireCommande = table.Column<int>(nullable: false),
                    SourceCommande = table.Column<int>(nullable: false),
                    WithRcDemat = table.Column<bool>(nullable: false),
                    MontantCommande = table.Column<decimal>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AffaireCommandesInfos", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "AffaireCommandHistos",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    Created = table.Column<DateTime>(nullable: false),
                    NumAvenant = table.Column<int>(nullable: false),
                    VersionBrute = table.Column<string>(nullable: true),
                    Version = table.Column<string>(nullable: true),
                    Statut = table.Column<int>(nullable: false),
                    NniValideur = table.Column<string>(nullable: true),
                    SignataireSolrenor = table.Column<string>(nullable: true),
                    SignataireFournisseur = table.Column<string>(nullable: true),
                    DateSignature = table.Column<string>(nullable: true),
                    MontantCommande = table.Column<decimal>(nullable: false),
                    OgedDateDebut = table.Column<string>(nullable: true),
                    OgedDateFin = table.Column<string>(nullable: true),
                    AjoutePar = table.Column<string>(nullable: true),
                    DateAjoutDoc = table.Column<string>(nullable: true),
                    IsMaster = table.Column<bool>(nullable: false),
                    LocalPath = table.Column<string>(nullable: true),
                    Size = table.Column<long>(nullable: false),
                    AffaireId = table.Column<int>(nullable: false),
                    NumCommande = table.Column<string>(nullable: true),
                    DocAvenantId = table.Column<int>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AffaireCommandHistos", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "AffaireEtape",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    FkIdAffaire = table.Column<int>(nullable: false),
                    FkIdWorkflowEtape = table.Column<int>(nullable: false),
                    FkIdTypeEtatEtape = table.Column<int>(nullable: false),
                    Libelle = table.Column<string>(nullable: true),
                    FkIdEntreprise = table.Column<string>(nullable: true),
                    Tranche = table.Column<int>(nullable: false),
                    NomTranche = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AffaireEtape", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "AffaireFile",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    Name = table.Column<string>(nullable: true),
                    Size = table.Column<long>(nullable: false),
                    AffaireId = table.Column<int>(nullable: false),
                    EtapeId = table.Column<int>(nullable: false),
                    ChampsId = table.Column<int>(nullable: false),
                    LocalUri = table.Column<string>(nullable: true),
                    LocalPath = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AffaireFile", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "AffaireIntervenant_R0",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    FkIdAffaire = table.Column<int>(nullable: false),
                    IdIntervenant = table.Column<string>(nullable: true),
                    NomPrenom = table.Column<string>(nullable: true),
                    Telephone = table.Column<string>(nullable: true),
                    Email = table.Column<string>(nullable: true),
                    GroupId = table.Column<int>(nullable: false),
                    RoleId = table.Column<int>(nullable: false),
                    MaskDroit = table.Column<int>(nullable: false),
                    TypeLiaison = table.Column<int>(nullable: false),
                    MailContrat = table.Column<string>(nullable: true),
                    Entreprise = table.Column<string>(nullable: true),
                    Interlocuteur_Id = table.Column<string>(nullable: true),
                    Interlocuteur_NomPrenom = table.Column<string>(nullable: true),
                    Interlocuteur_Email = table.Column<string>(nullable: true),
                    Interlocuteur_Telephone = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AffaireIntervenant_R0", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "AffaireNotes",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    FkIdIntervenant = table.Column<string>(nullable: true),
                    FkIdAffaire = table.Column<int>(nullable: false),
                    Created = table.Column<DateTime>(nullable: false),
                    Modified = table.Column<DateTime>(nullable: false),
                    Alarme = table.Column<DateTime>(nullable: true),
                    Contenu = table.Column<string>(nullable: true),
                    CalendarEventId = table.Column<string>(nullable: true),
                    SyncStatus = table.Column<int>(nullable: false),
                    LastSync = table.Column<DateTime>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AffaireNotes", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "AffairePartial",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    NumAffaire = table.Column<string>(nullable: true),
                    Libelle = table.Column<string>(nullable: true),
                    TypeDossier = table.Column<int>(nullable: false),
                    Lat = table.Column<double>(nullable: true),
                    Lng = table.Column<double>(nullable: true),
                    Adresse = table.Column<string>(nullable: true),
                    CodeInsee = table.Column<string>(nullable: true),
                    Commune = table.Column<string>(nullable: true),
                    CodePostal = table.Column<string>(nullable: true),
                    IsMine = table.Column<bool>(nullable: false),
                    StatutTravaux = table.Column<int>(nullable: false),
                    NomCP = table.Column<string>(nullable: true),
                    DateDebutTravauxPrevue = table.Column<DateTime>(nullable: true),
                    DateFinTravauxPrevue = table.Column<DateTime>(nullable: true),
                    DateDebutTravauxRealise = table.Column<DateTime>(nullable: true),
                    DateFinTravauxRealise = table.Column<DateTime>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AffairePartial", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "AffaireR1",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    NumAffaire = table.Column<string>(nullable: true),
                    Libelle = table.Column<string>(nullable: true),
                    Adresse = table.Column<string>(nullable: true),
                    CodeInsee = table.Column<string>(nullable: true),
                    Commune = table.Column<string>(nullable: true),
                    CodePostal = table.Column<string>(nullable: true),
                    TypeDossier = table.Column<int>(nullable: false),
                    Lat = table.Column<double>(nullable: true),
                    Lng = table.Column<double>(nullable: true),
                    IsMine = table.Column<bool>(nullable: false),
                    StatutTravaux = table.Column<int>(nullable: false),
                    NomCP = table.Column<string>(nullable: true),
                    DateDebutTravauxPrevue = table.Column<DateTime>(nullable: true),
                    DateFinTravauxPrevue = table.Column<DateTime>(nullable: true),
                    DateDebutTravauxRealise = table.Column<DateTime>(nullable: true),
                    DateFinTravauxRealise = table.Column<DateTime>(nullable: true),
                    LastAccess = table.Column<DateTime>(nullable: true),
                    LastControleChantierSync = table.Column<DateTime>(nullable: true),
                    LastMarquagePiquetageSync = table.Column<DateTime>(nullable: true),
                    LastFicheComptageSync = table.Column<DateTime>(nullable: true),
                    LastPointArretSync = table.Column<DateTime>(nullable: true),
                    LastContactsSync = table.Column<DateTime>(nullable: true),
                    LastNoteSync = table.Column<DateTime>(nullable: true),
                    LastAffaireEtapeSync = table.Column<DateTime>(nullable: true),
                    LastAffaireFilesSync = table.Column<DateTime>(nullable: true),
                    LastResolutionPointArretSync = table.Column<DateTime>(nullable: true),
                    LastResolutionContactsSync = table.Column<DateTime>(nullable: true),
                    LastResolutionControlesChantierSync = table.Column<DateTime>(nullable: true),
                    SyncStatus = table.Column<int>(nullable: false),
                    LastSync = table.Column<DateTime>(nullable: false),
                    NniCp = table.Column<string>(nullable: true),
                    NniIr = table.Column<string>(nullable: true),
                    NniMoar = table.Column<string>(nullable: true),
                    NniCc = table.Column<string>(nullable: true),
                    NniRip = table.Column<string>(nullable: true),
                    CanDoControleChantier = table.Column<bool>(nullable: false),
                    FkIdPlaqueSolrenor = table.Column<int>(nullable: false),
                    HasCoordinationSecurite = table.Column<bool>(nullable: false),
                    CanReadMarquagePiquetageTravaux = table.Column<bool>(nullable: false),
                    CanReadMarquagePiquetageEtude = table.Column<bool>(nullable: false),
                    CanWriteMarquagePiquetageTravaux = table.Column<bool>(nullable: false),
                    CanWriteMarquagePiquetageEtude = table.Column<bool>(nullable: false),
                    CanAccessFicheComptageConso = table.Column<bool>(nullable: false),
                    CanAccessFicheComptageProd = table.Column<bool>(nullable: false),
                    CanReadAAT = table.Column<bool>(nullable: false),
                    CanWriteAAT = table.Column<bool>(nullable: false),
                    FileSyncActive = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AffaireR1", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "AffairesCompteGestion",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    NumeroIEP = table.Column<string>(nullable: true),
                    AffaireId = table.Column<int>(nullable: false),
                    NomCA = table.Column<string>(nullable: true),
                    NomRIP = table.Column<string>(nullable: true),
                    FkIdTypeDossier = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AffairesCompteGestion", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "AffairesWorkflowConfiguration",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AffaireId = table.Column<int>(nullable: false),
                    AffaireEtapeId = table.Column<int>(nullable: false),
                    WorkflowEtapeId = table.Column<int>(nullable: false),
                    EtapeActionPossibleId = table.Column<int>(nullable: true),
                    WorkflowEtapeLibelle = table.Column<string>(nullable: true),
                    AffaireEtapeLibelle = table.Column<string>(nullable: true),
                    EtapeActionPossibleLibelle = table.Column<string>(nullable: true),
                    Tranche = table.Column<int>(nullable: false),
                    NomTranche = table.Column<string>(nullable: true),
                    TypeLiaison = table.Column<int>(nullable: false),
                    LastSync = table.Column<DateTime>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AffairesWorkflowConfiguration", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "AffairesWorkflowConfigurationMail",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AffaireId = table.Column<int>(nullable: false),
                    AffaireEtapeId = table.Column<int>(nullable: false),
                    WorkflowEtapeId = table.Column<int>(nullable: false),
                    EtapeActionPossibleId = table.Column<int>(nullable: true),
                    FkIdIntervenant = table.Column<string>(nullable: true),
                    ForType = table.Column<int>(nullable: false),
                    Mail = table.Column<string>(nullable: true),
                    NomComplet = table.Column<string>(nullable: true),
                    IsFallback = table.Column<bool>(nullable: false),
                    InitialTypeIntervenantString = table.Column<string>(nullable: true),
                    LastSync = table.Column<DateTime>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AffairesWorkflowConfigurationMail", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "AttestationAchevementTravaux",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    Author = table.Column<string>(nullable: true),
                    Modified = table.Column<DateTime>(nullable: false),
                    Created = table.Column<DateTime>(nullable: false),
                    FkIdAffaireEtape = table.Column<int>(nullable: false),
                    FkIdAffaire = table.Column<int>(nullable: false),
                    Status = table.Column<int>(nullable: false),
                    ConsistanceTravaux = table.Column<string>(nullable: true),
                    PlansConcernes = table.Column<string>(nullable: true),
                    TravauxRestants = table.Column<string>(nullable: true),
                    FkIdValideurVoulu = table.Column<string>(nullable: true),
                    IsTravauxDone = table.Column<bool>(nullable: true),
                    IsPrestaPresice1 = table.Column<bool>(nullable: false),
                    IsPrestaPresice2 = table.Column<bool>(nullable: false),
                    IsPrestaPresice3 = table.Column<bool>(nullable: false),
                    IsPrestaInterdit = table.Column<bool>(nullable: false),
                    DateValidation = table.Column<DateTime>(nullable: true),
                    FkIdValideur = table.Column<string>(nullable: true),
                    FkIdEntreprise = table.Column<string>(nullable: true),
                    FkIdCreator = table.Column<string>(nullable: true),
                    TrancheName = table.Column<string>(nullable: true),
                    HasAnyPgocFile = table.Column<bool>(nullable: false),
                    SyncStatus = table.Column<int>(nullable: false),
                    LastSync = table.Column<DateTime>(nullable: false),
                    LastFilesSync = table.Column<DateTime>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AttestationAchevementTravaux", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "AttestationAchevementTravauxFile",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    Name = table.Column<string>(nullable: true),
                    Size = table.Column<long>(nullable: false),
                    AffaireId = table.Column<int>(nullable: false),
                    EtapeId = table.Column<int>(nullable: false),
                    ChampsId = table.Column<int>(nullable: false),
                    FkIdAAT = table.Column<int>(nullable: false),
                    LocalUri = table.Column<string>(nullable: true),
                    LocalPath = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AttestationAchevementTravauxFile", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "AttestationMarquagePiquetage",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    IsMarquageDone = table.Column<bool>(nullable: true),
                    IsMarquageByExploitant = table.Column<bool>(nullable: true),
                    IsCompteRenduRemis = table.Column<bool>(nullable: true),
                    PersonName = table.Column<string>(nullable: true),
                    Telephone = table.Column<string>(nullable: true),
                    Commentaire = table.Column<string>(nullable: true),
                    TypeNatureOuvrageEnum = table.Column<int>(nullable: false),
                    TypeClassePrecisionEnum = table.Column<int>(nullable: false),
                    TypeElementsMarquesEnum = table.Column<int>(nullable: false),
                    TypeMaterialisationEnum = table.Column<int>(nullable: false),
                    LongueurMetreLineaire = table.Column<double>(nullable: true),
                    ProfondeurEstimeeOuvrage = table.Column<int>(nullable: true),
                    ProfondeurReglementaireOuvrage = table.Column<int>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AttestationMarquagePiquetage", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "CommandeFiles",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    FkId = table.Column<int>(nullable: false),
                    Name = table.Column<string>(nullable: true),
                    Size = table.Column<long>(nullable: false),
                    AffaireId = table.Column<int>(nullable: false),
                    EtapeId = table.Column<int>(nullable: false),
                    ChampsId = table.Column<int>(nullable: false),
                    LocalUri = table.Column<string>(nullable: true),
                    LocalPath = table.Column<string>(nullable: true),
                    CommandeNum = table.Column<string>(nullable: true),
                    CommandeDocumentSectionEnum = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CommandeFiles", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "ConstructeurDisjoncteur",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    Nom = table.Column<string>(nullable: true),
                    CodeGinko = table.Column<string>(nullable: true),
                    Modified = table.Column<DateTime>(nullable: false),
                    Removed = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ConstructeurDisjoncteur", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "Contact",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    SyncStatus = table.Column<int>(nullable: false),
                    LastSync = table.Column<DateTime>(nullable: false),
                    FkIdAffaireEtape = table.Column<int>(nullable: true),
                    FkIdAffaire = table.Column<int>(nullable: false),
                    LibelleAffaire = table.Column<string>(nullable: true),
                    NumeroIEP = table.Column<string>(nullable: true),
                    FkIdTypePrestation = table.Column<int>(nullable: false),
                    FkIdEtapeActionPossible = table.Column<int>(nullable: true),
                    Tranche = table.Column<int>(nullable: false),
                    Entreprise = table.Column<string>(nullable: true),
                    Objet = table.Column<string>(nullable: true),
                    Author = table.Column<string>(nullable: true),
                    AuthorType = table.Column<int>(nullable: false),
                    AuthorId = table.Column<string>(nullable: true),
                    AuthorParentId = table.Column<string>(nullable: true),
                    Destinataire = table.Column<string>(nullable: true),
                    DestinataireType = table.Column<int>(nullable: false),
                    DestinataireId = table.Column<string>(nullable: true),
                    DestinataireParentId = table.Column<string>(nullable: true),
                    Reponse = table.Column<string>(nullable: true),
                    ReponseAuthor = table.Column<string>(nullable: true),
                    ReponseAuthorId = table.Column<string>(nullable: true),
                    CanRepondre = table.Column<bool>(nullable: false),
                    Created = table.Column<DateTime>(nullable: false),
                    Closed = table.Column<DateTime>(nullable: true),
                    Cc = table.Column<string>(nullable: true),
                    Message = table.Column<string>(nullable: true),
                    CanEditContactPa = table.Column<bool>(nullable: false),
                    CanViewContactPa = table.Column<bool>(nullable: false),
                    CanSolderContact = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Contact", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "ContactConfiguration",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    FkIdAffaire = table.Column<int>(nullable: false),
                    FkIdIntervenant = table.Column<string>(nullable: true),
                    ForType = table.Column<int>(nullable: false),
                    Mail = table.Column<string>(nullable: true),
                    NomComplet = table.Column<string>(nullable: true),
                    IsFallback = table.Column<bool>(nullable: false),
                    InitialTypeIntervenantString = table.Column<string>(nullable: true),
                    Entreprise = table.Column<string>(nullable: true),
                    TypePrestation = table.Column<int>(nullable: false),
                    TypeString = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ContactConfiguration", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "ControleChantier_R0",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    SyncStatus = table.Column<int>(nullable: false),
                    LastSync = table.Column<DateTime>(nullable: false),
                    FkIdAffaire = table.Column<int>(nullable: false),
                    FkIdGammeControle = table.Column<int>(nullable: false),
                    Tranche = table.Column<int>(nullable: false),
                    Niveau = table.Column<int>(nullable: false),
                    TypePrestation = table.Column<int>(nullable: false),
                    Status = table.Column<int>(nullable: false),
                    Entreprise = table.Column<string>(nullable: true),
                    Commentaire = table.Column<string>(nullable: true),
                    CommentaireAll = table.Column<string>(nullable: true),
                    Libelle = table.Column<string>(nullable: true),
                    FkIdValideurVoulu = table.Column<Guid>(nullable: true),
                    FkIdControleur = table.Column<string>(nullable: true),
                    Author = table.Column<string>(nullable: true),
                    AuthorId = table.Column<string>(nullable: true),
                    Date = table.Column<DateTime>(nullable: true),
                    Completude = table.Column<int>(nullable: false),
                    Conformite = table.Column<int>(nullable: false),
                    CountBloquant = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ControleChantier_R0", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "ControleChantierConfiguration_R0",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IdEntreprise = table.Column<string>(nullable: true),
                    FkIdAffaire = table.Column<int>(nullable: false),
                    NomPrenom = table.Column<string>(nullable: true),
                    Telephone = table.Column<string>(nullable: true),
                    Email = table.Column<string>(nullable: true),
                    GroupId = table.Column<int>(nullable: false),
                    RoleId = table.Column<int>(nullable: false),
                    MaskDroit = table.Column<int>(nullable: false),
                    TypeLiaison = table.Column<int>(nullable: false),
                    MailContrat = table.Column<string>(nullable: true),
                    Entreprise = table.Column<string>(nullable: true),
                    Tranches = table.Column<string>(nullable: true),
                    AvailablesGammes = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ControleChantierConfiguration_R0", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "ControleChantierReponse_R0",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    FkIdControle = table.Column<int>(nullable: false),
                    FkIdQuestion = table.Column<int>(nullable: false),
                    Value = table.Column<int>(nullable: false),
                    Justification = table.Column<string>(nullable: true),
                    Author = table.Column<string>(nullable: true),
                    AuthorId = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ControleChantierReponse_R0", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "CoordinationSecuriteFile",
                columns: table => new
                {
                    IdDocument = table.Column<int>(nullable: false),
                    IdAffaire = table.Column<int>(nullable: false),
                    Name = table.Column<string>(nullable: true),
                    TypeFileEnum = table.Column<int>(nullable: false),
                    SyncStatus = table.Column<int>(nullable: false),
                    LastSync = table.Column<DateTime>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CoordinationSecuriteFile", x => x.IdDocument);
                });

            migrationBuilder.CreateTable(
                name: "EtapeWorkflow",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    FkIdWorkflowGroupe = table.Column<int>(nullable: false),
                    Libelle = table.Column<string>(nullable: true),
                    TypeLiaison = table.Column<int>(nullable: false),
                    HasTranches = table.Column<bool>(nullable: false),
                    FkIdTypeWorkflowProcessus = table.Column<int>(nullable: false),
                    Priorite = table.Column<int>(nullable: false),
                    TypeLiaisonContacts = table.Column<int>(nullable: false),
                    DossierERDF = table.Column<bool>(nullable: false),
                    DossierER = table.Column<bool>(nullable: false),
                    DossierBranchement = table.Column<bool>(nullable: false),
                    GroupeLibelle = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EtapeWorkflow", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "EtapeWorkflowFichierAttendu",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    FkIdWorkflow = table.Column<int>(nullable: false),
                    Libelle = table.Column<string>(nullable: true),
                    Ordre = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EtapeWorkflowFichierAttendu", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "ExploitantReseau",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    FkIdMarquagePiquetage = table.Column<int>(nullable: false),
                    FkIdTypeReseauEnum = table.Column<int>(nullable: false),
                    Libelle = table.Column<string>(nullable: true),
                    NeedPrecisions = table.Column<bool>(nullable: false),
                    Precisions = table.Column<string>(nullable: true),
                    FkIdAttestation = table.Column<int>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ExploitantReseau", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "FicheAnalyseRisques",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    DateFAR = table.Column<DateTime>(nullable: false),
                    SyncStatus = table.Column<int>(nullable: false),
                    LastSync = table.Column<DateTime>(nullable: false),
                    Modified = table.Column<DateTime>(nullable: false),
                    ConsistanceTravaux = table.Column<string>(nullable: true),
                    Author = table.Column<string>(nullable: true),
                    IsBrouillon = table.Column<bool>(nullable: false),
                    TypeSegmentTravaux = table.Column<string>(nullable: true),
                    Synthese = table.Column<string>(nullable: true),
                    LuEtApprouvePar = table.Column<string>(nullable: true),
                    NumAffaire = table.Column<string>(nullable: true),
                    LuEtApprouve = table.Column<bool>(nullable: false),
                    LuEtApprouveQuand = table.Column<DateTime>(nullable: true),
                    FkIdPlanPrevention = table.Column<int>(nullable: false),
                    PlaqueEnedis = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FicheAnalyseRisques", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "FicheComptage",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    FkIdAffaire = table.Column<int>(nullable: false),
                    FkIdEntreprise = table.Column<Guid>(nullable: false),
                    TypeUtilisation = table.Column<int>(nullable: false),
                    BpNatureBranchement = table.Column<int>(nullable: false),
                    TypeStatutEnum = table.Column<int>(nullable: false),
                    Modified = table.Column<DateTime>(nullable: false),
                    Created = table.Column<DateTime>(nullable: false),
                    Author = table.Column<string>(nullable: true),
                    SyncStatus = table.Column<int>(nullable: false),
                    LastSync = table.Column<DateTime>(nullable: false),
                    IsTemplate = table.Column<bool>(nullable: false),
                    J7Di = table.Column<DateTime>(nullable: true),
                    J7Lr = table.Column<DateTime>(nullable: true),
                    CompletedByUser = table.Column<bool>(nullable: false),
                    ReadyForSubmission = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FicheComptage", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "FicheComptageCompteur",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    TypeGeste = table.Column<int>(nullable: false),
                    FkIdFicheComptage = table.Column<int>(nullable: false),
                    IsBranchementProvisoire = table.Column<bool>(nullable: false),
                    ConstructeurNom = table.Column<string>(nullable: true),
                    Matricule = table.Column<string>(nullable: true),
                    Identifiant = table.Column<string>(nullable: true),
                    IdentifiantCle = table.Column<string>(nullable: true),
                    Technologie = table.Column<int>(nullable: false),
                    NombreFilsTension = table.Column<int>(nullable: false),
                    Calibre = table.Column<int>(nullable: false),
                    AnneeConstruction = table.Column<string>(nullable: true),
                    NombreDeRoues = table.Column<int>(nullable: false),
                    TypeCompteurId = table.Column<int>(nullable: true),
                    TypeCompteurLibelle = table.Column<string>(nullable: true),
                    Generation = table.Column<int>(nullable: false),
                    SituationPhysique = table.Column<int>(nullable: false),
                    AccessibiliteIndex = table.Column<bool>(nullable: false),
                    OptionTarifaire = table.Column<int>(nullable: false),
                    GrilleDistributeur = table.Column<int>(nullable: false),
                    HoraireHeuresCreuses = table.Column<string>(nullable: true),
                    PuissanceSouscrite = table.Column<short>(nullable: true),
                    MiseSousTension = table.Column<bool>(nullable: false),
                    IdentifiantTelereport = table.Column<string>(nullable: true),
                    CleBoitierBtr = table.Column<string>(nullable: true),
                    AccesCompteur = table.Column<bool>(nullable: false),
                    EssaiComptageEffectue = table.Column<bool>(nullable: false),
                    IsModified = table.Column<bool>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FicheComptageCompteur", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "FicheComptageConsuel",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    FkIdFicheComptage = table.Column<int>(nullable: false),
                    ConsuelRemis = table.Column<bool>(nullable: false),
                    NumeroConsuel = table.Column<string>(nullable: true),
                    ConventionEnedisFranceTelecom = table.Column<string>(nullable: true),
                    TrancheeAvecFranceTelecom = table.Column<bool>(nullable: false),
                    Commentaire = table.Column<string>(nullable: true),
                    IsModified = table.Column<bool>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FicheComptageConsuel", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "FicheComptageDisjoncteur",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    TypeGeste = table.Column<int>(nullable: false),
                    FkIdFicheComptage = table.Column<int>(nullable: false),
                    IsBranchementProvisoire = table.Column<bool>(nullable: false),
                    ConstructeurNom = table.Column<string>(nullable: true),
                    ConstructeurCode = table.Column<string>(nullable: true),
                    IsAccessible = table.Column<bool>(nullable: false),
                    Annee = table.Column<string>(nullable: true),
                    Identifiant = table.Column<string>(nullable: true),
                    IdentifiantCle = table.Column<string>(nullable: true),
                    TypeNbPole = table.Column<int>(nullable: false),
                    TypeReglage = table.Column<int>(nullable: false),
                    ReglageMiniTyped = table.Column<int>(nullable: false),
                    ReglageMaxiTyped = table.Column<int>(nullable: false),
                    TypeCalibre = table.Column<int>(nullable: false),
                    TypeNatureProtection = table.Column<int>(nullable: false),
                    TypeEmplacement = table.Column<int>(nullable: false),
                    IsModified = table.Column<bool>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FicheComptageDisjoncteur", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "FicheComptageIndex",
                columns: table => new
                {
                    FkIdCompteur = table.Column<int>(nullable: false),
                    BlancHc = table.Column<int>(nullable: true),
                    BlancHp = table.Column<int>(nullable: true),
                    BleuHc = table.Column<int>(nullable: true),
                    BleuHp = table.Column<int>(nullable: true),
                    RougeHc = table.Column<int>(nullable: true),
                    RougeHp = table.Column<int>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FicheComptageIndex", x => x.FkIdCompteur);
                });

            migrationBuilder.CreateTable(
                name: "FicheComptageInformationsGenerales",
                columns: table => new
                {
                    FkIdFicheComptage = table.Column<int>(nullable: false),
                    IdAffaire = table.Column<int>(nullable: false),
                    IdEntreprise = table.Column<Guid>(nullable: false),
                    NumeroAffaire = table.Column<string>(nullable: true),
                    AdresseTravaux = table.Column<string>(nullable: true),
                    CodePostal = table.Column<string>(nullable: true),
                    Ville = table.Column<string>(nullable: true),
                    PuissanceRaccordement = table.Column<int>(nullable: true),
                    TypeIntervention = table.Column<int>(nullable: true),
                    TechniqueBranchement = table.Column<int>(nullable: false),
                    TypeOperation = table.Column<int>(nullable: false),
                    TypeTravaux = table.Column<int>(nullable: false),
                    NumeroPdl = table.Column<string>(nullable: true),
                    Latitude = table.Column<string>(nullable: true),
                    Longitude = table.Column<string>(nullable: true),
                    DateRealisationComptage = table.Column<DateTime>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FicheComptageInformationsGenerales", x => x.FkIdFicheComptage);
                });

            migrationBuilder.CreateTable(
                name: "FicheComptageOrganeCoupure",
                columns: table => new
                {
                    FkIdFicheComptage = table.Column<int>(nullable: false),
                    Calibre = table.Column<int>(nullable: false),
                    TypeFusible = table.Column<int>(nullable: false),
                    CapaciteFusible = table.Column<short>(nullable: true),
                    NbreFils = table.Column<int>(nullable: false),
                    AnneeFabrication = table.Column<string>(nullable: true),
                    AccesCcpi = table.Column<bool>(nullable: false),
                    CoupurePlusAccesssible = table.Column<int>(nullable: false),
                    AlimentationApresCompteur = table.Column<int>(nullable: false),
                    EmplacementCcpi = table.Column<int>(nullable: false),
                    PointCoupureBranchement = table.Column<string>(nullable: true),
                    TypeNatureOperation = table.Column<int>(nullable: false),
                    ModeExecution = table.Column<string>(nullable: true),
                    IsModified = table.Column<bool>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FicheComptageOrganeCoupure", x => x.FkIdFicheComptage);
                });

            migrationBuilder.CreateTable(
                name: "GammeControle",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    SyncStatus = table.Column<int>(nullable: false),
                    LastSync = table.Column<DateTime>(nullable: false),
                    Nom = table.Column<string>(nullable: true),
                    MaskTypeDossier = table.Column<int>(nullable: false),
                    IsActive = table.Column<bool>(nullable: false),
                    AvailableLevels = table.Column<string>(nullable: true),
                    TypeActivite = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_GammeControle", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "GammeControleQuestion",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    FkIdGamme = table.Column<int>(nullable: false),
                    Libelle = table.Column<string>(nullable: true),
                    Categorie = table.Column<string>(nullable: true),
                    Ordre = table.Column<int>(nullable: false),
                    Weight = table.Column<int>(nullable: false),
                    Active = table.Column<bool>(nullable: false),
                    Qualification = table.Column<int>(nullable: false),
                    Bloquante = table.Column<bool>(nullable: false),
                    Aide = table.Column<string>(nullable: true),
                    AideDetaillee = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_GammeControleQuestion", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "InspectionCommunePrealable",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    SyncStatus = table.Column<int>(nullable: false),
                    LastSync = table.Column<DateTime>(nullable: false),
                    Modified = table.Column<DateTime>(nullable: false),
                    AutresContraintes = table.Column<string>(nullable: true),
                    Author = table.Column<string>(nullable: true),
                    DateICP = table.Column<DateTime>(nullable: true),
                    ConsistanceTravaux = table.Column<string>(nullable: true),
                    SolrenorCEDA = table.Column<string>(nullable: true),
                    SolrenorMOAR = table.Column<string>(nullable: true),
                    IsBrouillon = table.Column<bool>(nullable: false),
                    CdaEtudeChecked = table.Column<bool>(nullable: false),
                    CdaTravauxChecked = table.Column<bool>(nullable: false),
                    DossierArticleR32325Checked = table.Column<bool>(nullable: false),
                    DceChecked = table.Column<bool>(nullable: false),
                    AutreChecked = table.Column<bool>(nullable: false),
                    AutreSaisie = table.Column<string>(nullable: true),
                    InstructionsSpecifiquesDesEE = table.Column<string>(nullable: true),
                    Convocateur = table.Column<string>(nullable: true),
                    NumAffaire = table.Column<string>(nullable: true),
                    NumeroTranche = table.Column<string>(nullable: true),
                    PlaqueSolrenor = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_InspectionCommunePrealable", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "Interlocuteur_R0",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    FkIdAffaire = table.Column<int>(nullable: false),
                    NomPrenom = table.Column<string>(nullable: true),
                    Tel = table.Column<string>(nullable: true),
                    Type = table.Column<int>(nullable: false),
                    Category = table.Column<int>(nullable: false),
                    RoleName = table.Column<string>(nullable: true),
                    PrestationId = table.Column<int>(nullable: false),
                    PrestationName = table.Column<string>(nullable: true),
                    EntrepriseName = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Interlocuteur_R0", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "IntervenantFAR",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    Activite = table.Column<string>(nullable: true),
                    NomPrenomLibelle = table.Column<string>(nullable: true),
                    TypePresence = table.Column<int>(nullable: false),
                    Mail = table.Column<string>(nullable: true),
                    FkIdIntervenant = table.Column<string>(nullable: true),
                    FkIdFicheAnalyseRisques = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_IntervenantFAR", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "IntervenantICP",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    RemarquesAvis = table.Column<string>(nullable: true),
                    Activite = table.Column<string>(nullable: true),
                    NomPrenomLibelle = table.Column<string>(nullable: true),
                    TypePresence = table.Column<int>(nullable: false),
                    Telephone = table.Column<string>(nullable: true),
                    Mail = table.Column<string>(nullable: true),
                    Qualification = table.Column<string>(nullable: true),
                    NbSalariesAffectes = table.Column<int>(nullable: true),
                    IsTemporaire = table.Column<bool>(nullable: false),
                    FkIdIntervenant = table.Column<string>(nullable: true),
                    FkIdInspectionCommunePrealable = table.Column<int>(nullable: false),
                    IsPresent = table.Column<bool>(nullable: false),
                    IsChargeDeLaSecurite = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_IntervenantICP", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "MarquagePiquetage",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    FkIdAffaire = table.Column<int>(nullable: false),
                    FkIdAffaireEtape = table.Column<int>(nullable: false),
                    Author = table.Column<string>(nullable: true),
                    Creator = table.Column<string>(nullable: true),
                    Created = table.Column<DateTime>(nullable: false),
                    Modified = table.Column<DateTime>(nullable: false),
                    Status = table.Column<int>(nullable: false),
                    TypeMarquagePiquetage = table.Column<int>(nullable: false),
                    Lieu = table.Column<string>(nullable: true),
                    GuichetUnique = table.Column<string>(nullable: true),
                    TypeDt = table.Column<int>(nullable: false),
                    FkIdValideur = table.Column<string>(nullable: true),
                    NameValideur = table.Column<string>(nullable: true),
                    TypeElementPrisEnCompteEnum = table.Column<int>(nullable: false),
                    TypeNatureTravauxEnum = table.Column<int>(nullable: false),
                    TypeTechniqueEnum = table.Column<int>(nullable: false),
                    AutreTechniqueForageHorizontal = table.Column<string>(nullable: true),
                    AutreTechniqueForageVertical = table.Column<string>(nullable: true),
                    AutreTechniquePose = table.Column<string>(nullable: true),
                    AutreTechniqueTFE = table.Column<string>(nullable: true),
                    AutreTechniqueAutre = table.Column<string>(nullable: true),
                    Commentaire = table.Column<string>(nullable: true),
                    SyncStatus = table.Column<int>(nullable: false),
                    LastSync = table.Column<DateTime>(nullable: false),
                    LastFilesSync = table.Column<DateTime>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MarquagePiquetage", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "MarquagePiquetageFile",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    Name = table.Column<string>(nullable: true),
                    Size = table.Column<long>(nullable: false),
                    AffaireId = table.Column<int>(nullable: false),
                    EtapeId = table.Column<int>(nullable: false),
                    ChampsId = table.Column<int>(nullable: false),
                    FkIdMarquagePiquetage = table.Column<int>(nullable: false),
                    LocalUri = table.Column<string>(nullable: true),
                    LocalPath = table.Column<string>(nullable: true),
                    SyncStatus = table.Column<int>(nullable: false),
                    LastSync = table.Column<DateTime>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MarquagePiquetageFile", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "MesurePrevention",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    Libelle = table.Column<string>(nullable: true),
                    ResponsableMiseEnOeuvre = table.Column<string>(nullable: true),
                    FkIdRisque = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MesurePrevention", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "MesurePreventionFAR",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    Libelle = table.Column<string>(nullable: true),
                    ResponsableMiseEnOeuvre = table.Column<string>(nullable: true),
                    FkIdRisque = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MesurePreventionFAR", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "OgedDocumentV2",
                columns: table => new
                {
                    IdLocal = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Id = table.Column<string>(nullable: true),
                    AffaireId = table.Column<int>(nullable: false),
                    Title = table.Column<string>(nullable: true),
                    Name = table.Column<string>(nullable: true),
                    TypeDoc = table.Column<string>(nullable: true),
                    TypeDocLabel = table.Column<string>(nullable: true),
                    TypeCodeDocId = table.Column<int>(nullable: false),
                    TypeCodeDoc = table.Column<int>(nullable: false),
                    Keywords = table.Column<string>(nullable: true),
                    Modele = table.Column<string>(nullable: true),
                    NumAffaire = table.Column<string>(nullable: true),
                    AppSource = table.Column<string>(nullable: true),
                    NNI = table.Column<string>(nullable: true),
                    Email = table.Column<string>(nullable: true),
                    Date = table.Column<DateTime>(nullable: false),
                    DateC = table.Column<DateTime>(nullable: false),
                    DateT = table.Column<string>(nullable: true),
                    IdPresta = table.Column<string>(nullable: true),
                    NumeroPrestation = table.Column<string>(nullable: true),
                    IdPrestation = table.Column<int>(nullable: false),
                    Siret = table.Column<string>(nullable: true),
                    NumRC = table.Column<string>(nullable: true),
                    NumCmd = table.Column<string>(nullable: true),
                    NumFss = table.Column<string>(nullable: true),
                    Size = table.Column<long>(nullable: false),
                    LocalUri = table.Column<string>(nullable: true),
                    LocalPath = table.Column<string>(nullable: true),
                    SyncStatus = table.Column<int>(nullable: false),
                    LastSync = table.Column<DateTime>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OgedDocumentV2", x => x.IdLocal);
                });

            migrationBuilder.CreateTable(
                name: "PendingDownload",
                columns: table => new
                {
                    Id = table.Column<long>(nullable: false),
                    FkIdAffaire = table.Column<int>(nullable: true),
                    FkIdPieceJointe = table.Column<int>(nullable: true),
                    FkIdAffaireFile = table.Column<int>(nullable: true),
                    FkIdTypeDocumentSecuriteFile = table.Column<int>(nullable: true),
                    OgedDocumentId = table.Column<string>(nullable: true),
                    Type = table.Column<int>(nullable: false),
                    Path = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PendingDownload", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "PhasePlanningICP_T0",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    Libelle = table.Column<string>(nullable: true),
                    DateDebutPhase = table.Column<DateTime>(nullable: false),
                    DateFinPhase = table.Column<DateTime>(nullable: false),
                    FkIdIntervenantHasIcp = table.Column<int>(nullable: false),
                    NbSalariesAffectes = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PhasePlanningICP_T0", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "PieceJointe",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    FkIdAffaire = table.Column<int>(nullable: true),
                    FkIdEchange = table.Column<int>(nullable: true),
                    FkIdControleReponse = table.Column<int>(nullable: true),
                    FkIdNote = table.Column<int>(nullable: true),
                    FkIdAutresContraintesICP = table.Column<int>(nullable: true),
                    FkIdConsistancesICP = table.Column<int>(nullable: true),
                    FkIdRisqueICP = table.Column<int>(nullable: true),
                    FkIdRisqueFAR = table.Column<int>(nullable: true),
                    Size = table.Column<long>(nullable: false),
                    Name = table.Column<string>(nullable: true),
                    Author = table.Column<string>(nullable: true),
                    LocalUri = table.Column<string>(nullable: true),
                    LocalPath = table.Column<string>(nullable: true),
                    SyncStatus = table.Column<int>(nullable: false),
                    LastSync = table.Column<DateTime>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PieceJointe", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "PointArretConfiguration",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    FkIdAffaire = table.Column<int>(nullable: false),
                    FkIdIntervenant = table.Column<string>(nullable: true),
                    ForType = table.Column<int>(nullable: false),
                    Mail = table.Column<string>(nullable: true),
                    NomComplet = table.Column<string>(nullable: true),
                    IsFallback = table.Column<bool>(nullable: false),
                    InitialTypeIntervenantString = table.Column<string>(nullable: true),
                    Entreprise = table.Column<string>(nullable: true),
                    TypePrestation = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PointArretConfiguration", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "PrestationJalon",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    TypeJalonTyped = table.Column<short>(nullable: false),
                    TypeJalonString = table.Column<string>(nullable: true),
                    FkIdPrestation = table.Column<int>(nullable: false),
                    FkAffaireId = table.Column<int>(nullable: false),
                    TechniqueBranchement = table.Column<string>(nullable: true),
                    TypeJalon = table.Column<short>(nullable: false),
                    DatePrevue = table.Column<DateTime>(nullable: true),
                    DateRealisee = table.Column<DateTime>(nullable: true),
                    DateRealiseeUpdated = table.Column<DateTime>(nullable: true),
                    DateRealiseeUpdator = table.Column<string>(nullable: true),
                    TypePrestationOsr = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PrestationJalon", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "Prestations",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    AffaireId = table.Column<int>(nullable: false),
                    EntrepriseName = table.Column<string>(nullable: true),
                    NumeroPrestationOsr = table.Column<string>(nullable: true),
                    TypePrestationTyped = table.Column<int>(nullable: false),
                    EtatPrestation = table.Column<short>(nullable: false),
                    IsModifiableByIntervenant = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Prestations", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "RisqueFAR_new",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    FkIdFicheAnalyseRisques = table.Column<int>(nullable: false),
                    Libelle = table.Column<string>(nullable: true),
                    Commentaire = table.Column<string>(nullable: true),
                    AideCourte = table.Column<string>(nullable: true),
                    IdTypeSousCategorieRisque = table.Column<int>(nullable: false),
                    FkIdRisques = table.Column<int>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_RisqueFAR_new", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "RisqueICP_new",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    FkIdInspectionCommunePrealable = table.Column<int>(nullable: false),
                    Libelle = table.Column<string>(nullable: true),
                    Commentaire = table.Column<string>(nullable: true),
                    AideCourte = table.Column<string>(nullable: true),
                    IdTypeSousCategorieRisque = table.Column<int>(nullable: false),
                    FkIdRisques = table.Column<int>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_RisqueICP_new", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "TypeCategorieRisque",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    Libelle = table.Column<string>(nullable: true),
                    FkIdPlaqueERDF = table.Column<int>(nullable: false),
                    SyncStatus = table.Column<int>(nullable: false),
                    LastSync = table.Column<DateTime>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TypeCategorieRisque", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "TypeCompteur",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    TypeTechnologieCompteur = table.Column<short>(nullable: false),
                    TypeNombrePole = table.Column<short>(nullable: false),
                    ConstructeurCode = table.Column<string>(nullable: true),
                    ConstructeurNom = table.Column<string>(nullable: true),
                    ConstructeurCodeGinko = table.Column<string>(nullable: true),
                    Libelle = table.Column<string>(nullable: true),
                    Modified = table.Column<DateTime>(nullable: false),
                    Removed = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TypeCompteur", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "TypeSousCategorieRisque",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    Libelle = table.Column<string>(nullable: true),
                    FkIdTypeCategorieRisque = table.Column<int>(nullable: false),
                    FkIdPlaqueERDF = table.Column<int>(nullable: false),
                    SyncStatus = table.Column<int>(nullable: false),
                    LastSync = table.Column<DateTime>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TypeSousCategorieRisque", x => x.Id);
                });

            migrationBuilder.CreateIndex(
                name: "IX_AffaireCommandes_AffaireId",
                table: "AffaireCommandes",
                column: "AffaireId");

            migrationBuilder.CreateIndex(
                name: "IX_AffaireCommandes_NumCommande",
                table: "AffaireCommandes",
                column: "NumCommande");

            migrationBuilder.CreateIndex(
                name: "IX_AffaireCommandes_WorkflowEtapeId",
                table: "AffaireCommandes",
                column: "WorkflowEtapeId");

            migrationBuilder.CreateIndex(
                name: "IX_AffaireCommandHistos_AffaireId",
                table: "AffaireCommandHistos",
                column: "AffaireId");

            migrationBuilder.CreateIndex(
                name: "IX_AffaireCommandHistos_NumCommande",
                table: "AffaireCommandHistos",
                column: "NumCommande");

            migrationBuilder.CreateIndex(
                name: "IX_AffaireEtape_FkIdAffaire",
                table: "AffaireEtape",
                column: "FkIdAffaire");

            migrationBuilder.CreateIndex(
                name: "IX_AffaireFile_AffaireId",
                table: "AffaireFile",
                column: "AffaireId");

            migrationBuilder.CreateIndex(
                name: "IX_AffaireFile_EtapeId",
                table: "AffaireFile",
                column: "EtapeId");

            migrationBuilder.CreateIndex(
                name: "IX_AffaireIntervenant_R0_FkIdAffaire",
                table: "AffaireIntervenant_R0",
                column: "FkIdAffaire");

            migrationBuilder.CreateIndex(
                name: "IX_AffaireNotes_FkIdAffaire",
                table: "AffaireNotes",
                column: "FkIdAffaire");

            migrationBuilder.CreateIndex(
                name: "IX_AffairesWorkflowConfiguration_AffaireId",
                table: "AffairesWorkflowConfiguration",
                column: "AffaireId");

            migrationBuilder.CreateIndex(
                name: "IX_AffairesWorkflowConfigurationMail_AffaireEtapeId",
                table: "AffairesWorkflowConfigurationMail",
                column: "AffaireEtapeId");

            migrationBuilder.CreateIndex(
                name: "IX_AffairesWorkflowConfigurationMail_AffaireId",
                table: "AffairesWorkflowConfigurationMail",
                column: "AffaireId");

            migrationBuilder.CreateIndex(
                name: "IX_AffairesWorkflowConfigurationMail_EtapeActionPossibleId",
                table: "AffairesWorkflowConfigurationMail",
                column: "EtapeActionPossibleId");

            migrationBuilder.CreateIndex(
                name: "IX_AffairesWorkflowConfigurationMail_WorkflowEtapeId",
                table: "AffairesWorkflowConfigurationMail",
                column: "WorkflowEtapeId");

            migrationBuilder.CreateIndex(
                name: "IX_AttestationAchevementTravaux_FkIdAffaire",
                table: "AttestationAchevementTravaux",
                column: "FkIdAffaire");

            migrationBuilder.CreateIndex(
                name: "IX_AttestationAchevementTravauxFile_EtapeId",
                table: "AttestationAchevementTravauxFile",
                column: "EtapeId");

            migrationBuilder.CreateIndex(
                name: "IX_AttestationAchevementTravauxFile_FkIdAAT",
                table: "AttestationAchevementTravauxFile",
                column: "FkIdAAT");

            migrationBuilder.CreateIndex(
                name: "IX_CommandeFiles_AffaireId",
                table: "CommandeFiles",
                column: "AffaireId");

            migrationBuilder.CreateIndex(
                name: "IX_CommandeFiles_EtapeId",
                table: "CommandeFiles",
                column: "EtapeId");

            migrationBuilder.CreateIndex(
                name: "IX_Contact_AuthorId",
                table: "Contact",
                column: "AuthorId");

            migrationBuilder.CreateIndex(
                name: "IX_Contact_DestinataireId",
                table: "Contact",
                column: "DestinataireId");

            migrationBuilder.CreateIndex(
                name: "IX_Contact_FkIdAffaire",
                table: "Contact",
                column: "FkIdAffaire");

            migrationBuilder.CreateIndex(
                name: "IX_ContactConfiguration_FkIdAffaire",
                table: "ContactConfiguration",
                column: "FkIdAffaire");

            migrationBuilder.CreateIndex(
                name: "IX_ControleChantier_R0_AuthorId",
                table: "ControleChantier_R0",
                column: "AuthorId");

            migrationBuilder.CreateIndex(
                name: "IX_ControleChantier_R0_FkIdAffaire",
                table: "ControleChantier_R0",
                column: "FkIdAffaire");

            migrationBuilder.CreateIndex(
                name: "IX_ControleChantierConfiguration_R0_FkIdAffaire",
                table: "ControleChantierConfiguration_R0",
                column: "FkIdAffaire");

            migrationBuilder.CreateIndex(
                name: "IX_ControleChantierReponse_R0_FkIdControle",
                table: "ControleChantierReponse_R0",
                column: "FkIdControle");

            migrationBuilder.CreateIndex(
                name: "IX_EtapeWorkflow_FkIdWorkflowGroupe",
                table: "EtapeWorkflow",
                column: "FkIdWorkflowGroupe");

            migrationBuilder.CreateIndex(
                name: "IX_EtapeWorkflowFichierAttendu_FkIdWorkflow",
                table: "EtapeWorkflowFichierAttendu",
                column: "FkIdWorkflow");

            migrationBuilder.CreateIndex(
                name: "IX_GammeControleQuestion_FkIdGamme",
                table: "GammeControleQuestion",
                column: "FkIdGamme");

            migrationBuilder.CreateIndex(
                name: "IX_Interlocuteur_R0_FkIdAffaire",
                table: "Interlocuteur_R0",
                column: "FkIdAffaire");

            migrationBuilder.CreateIndex(
                name: "IX_MarquagePiquetageFile_EtapeId",
                table: "MarquagePiquetageFile",
                column: "EtapeId");

            migrationBuilder.CreateIndex(
                name: "IX_MarquagePiquetageFile_FkIdMarquagePiquetage",
                table: "MarquagePiquetageFile",
                column: "FkIdMarquagePiquetage");

            migrationBuilder.CreateIndex(
                name: "IX_OgedDocumentV2_Id",
                table: "OgedDocumentV2",
                column: "Id",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_PieceJointe_FkIdAffaire",
                table: "PieceJointe",
                column: "FkIdAffaire");

            migrationBuilder.CreateIndex(
                name: "IX_PieceJointe_FkIdAutresContraintesICP",
                table: "PieceJointe",
                column: "FkIdAutresContraintesICP");

            migrationBuilder.CreateIndex(
                name: "IX_PieceJointe_FkIdConsistancesICP",
                table: "PieceJointe",
                column: "FkIdConsistancesICP");

            migrationBuilder.CreateIndex(
                name: "IX_PieceJointe_FkIdControleReponse",
                table: "PieceJointe",
                column: "FkIdControleReponse");

            migrationBuilder.CreateIndex(
                name: "IX_PieceJointe_FkIdEchange",
                table: "PieceJointe",
                column: "FkIdEchange");

            migrationBuilder.CreateIndex(
                name: "IX_PieceJointe_FkIdNote",
                table: "PieceJointe",
                column: "FkIdNote");

            migrationBuilder.CreateIndex(
                name: "IX_PieceJointe_FkIdRisqueFAR",
                table: "PieceJointe",
                column: "FkIdRisqueFAR");

            migrationBuilder.CreateIndex(
                name: "IX_PieceJointe_FkIdRisqueICP",
                table: "PieceJointe",
                column: "FkIdRisqueICP");

            migrationBuilder.CreateIndex(
                name: "IX_PointArretConfiguration_FkIdAffaire",
                table: "PointArretConfiguration",
                column: "FkIdAffaire");
        }
    }
}
