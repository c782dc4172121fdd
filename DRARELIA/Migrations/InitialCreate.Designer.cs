using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using DRARELIA.Model;

namespace DRARELIA.Migrations
{
    [DbContext(typeof(SQLiteDatabaseContext))]
    [Migration("20210504135210_InitialCreate")]
    public class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "Conge",
                columns: table => new
                {
                    CongeId = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DateDebut = table.Column<DateTime>(type: "TEXT", nullable: false),
                    DateFin = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Conge", x => x.CongeId);
                });

            migrationBuilder.CreateTable(
                name: "Groupes",
                columns: table => new
                {
                    GroupeId = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Nom = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Groupes", x => x.GroupeId);
                });

            migrationBuilder.CreateTable(
                name: "GroupeItems",
                columns: table => new
                {
                    GroupeItemId = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SousGroupeFk = table.Column<int>(type: "INTEGER", nullable: false),
                    Nom = table.Column<string>(type: "TEXT", nullable: true),
                    Referente = table.Column<string>(type: "TEXT", nullable: true),
                    DateDebut = table.Column<DateTime>(type: "TEXT", nullable: false),
                    DateFin = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_GroupeItems", x => x.GroupeItemId);
                });

            migrationBuilder.CreateTable(
                name: "Horaires",
                columns: table => new
                {
                    HoraireId = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IsVariable = table.Column<bool>(type: "INTEGER", nullable: false),
                    Presence1Fk = table.Column<int>(type: "INTEGER", nullable: false),
                    Presence2Fk = table.Column<int>(type: "INTEGER", nullable: false),
                    Presence3Fk = table.Column<int>(type: "INTEGER", nullable: false),
                    Presence4Fk = table.Column<int>(type: "INTEGER", nullable: false),
                    Presence5Fk = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Horaires", x => x.HoraireId);
                });

            migrationBuilder.CreateTable(
                name: "Medecins",
                columns: table => new
                {
                    MedecinId = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Nom = table.Column<string>(type: "TEXT", nullable: true),
                    Tel = table.Column<string>(type: "TEXT", nullable: true),
                    Email = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Medecins", x => x.MedecinId);
                });

            migrationBuilder.CreateTable(
                name: "Parents",
                columns: table => new
                {
                    ParentsId = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    NomPere = table.Column<string>(type: "TEXT", nullable: true),
                    PrenomPere = table.Column<string>(type: "TEXT", nullable: true),
                    TelPere = table.Column<string>(type: "TEXT", nullable: true),
                    EmailPere = table.Column<string>(type: "TEXT", nullable: true),
                    NomMere = table.Column<string>(type: "TEXT", nullable: true),
                    PrenomMere = table.Column<string>(type: "TEXT", nullable: true),
                    TelMere = table.Column<string>(type: "TEXT", nullable: true),
                    EmailMere = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Parents", x => x.ParentsId);
                });

            migrationBuilder.CreateTable(
                name: "SousGroupes",
                columns: table => new
                {
                    SousGroupeId = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    GroupeFk = table.Column<int>(type: "INTEGER", nullable: false),
                    Nom = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SousGroupes", x => x.SousGroupeId);
                });

            migrationBuilder.CreateTable(
                name: "TypePresences",
                columns: table => new
                {
                    TypePresenceId = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Nom = table.Column<string>(type: "TEXT", nullable: true),
                    Facturation = table.Column<bool>(type: "INTEGER", nullable: false),
                    TypeFacturation = table.Column<int>(type: "INTEGER", nullable: false),
                    Abbreviation = table.Column<string>(type: "TEXT", nullable: true),
                    Color = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TypePresences", x => x.TypePresenceId);
                });

            migrationBuilder.CreateTable(
                name: "Vaccins",
                columns: table => new
                {
                    VaccinId = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Nom = table.Column<string>(type: "TEXT", nullable: true),
                    NbreMois = table.Column<int>(type: "INTEGER", nullable: false),
                    Remarque = table.Column<string>(type: "TEXT", nullable: true),
                    Actif = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Vaccins", x => x.VaccinId);
                });

            migrationBuilder.CreateTable(
                name: "Enfants",
                columns: table => new
                {
                    EnfantId = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    NumOrdre = table.Column<int>(type: "INTEGER", nullable: false),
                    Nom = table.Column<string>(type: "TEXT", nullable: true),
                    Prenom = table.Column<string>(type: "TEXT", nullable: true),
                    DateDeNaissance = table.Column<DateTime>(type: "TEXT", nullable: false),
                    NumNational = table.Column<string>(type: "TEXT", nullable: true),
                    Adresse = table.Column<string>(type: "TEXT", nullable: true),
                    CodePostal = table.Column<string>(type: "TEXT", nullable: true),
                    Localite = table.Column<string>(type: "TEXT", nullable: true),
                    Note = table.Column<string>(type: "TEXT", nullable: true),
                    DateEntree = table.Column<DateTime>(type: "TEXT", nullable: false),
                    DateSortie = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Prix1 = table.Column<double>(type: "REAL", nullable: false),
                    Prix2 = table.Column<double>(type: "REAL", nullable: false),
                    Vaccination = table.Column<bool>(type: "INTEGER", nullable: false),
                    SecondEnfant = table.Column<bool>(type: "INTEGER", nullable: false),
                    BigFamily = table.Column<bool>(type: "INTEGER", nullable: false),
                    DateDebutReduit = table.Column<DateTime>(type: "TEXT", nullable: false),
                    DateFinReduit = table.Column<DateTime>(type: "TEXT", nullable: false),
                    DatePFPModified = table.Column<DateTime>(type: "TEXT", nullable: false),
                    GroupeFk = table.Column<int>(type: "INTEGER", nullable: false),
                    SousGroupeFk = table.Column<int>(type: "INTEGER", nullable: false),
                    ParentsFk = table.Column<int>(type: "INTEGER", nullable: false),
                    HoraireFk = table.Column<int>(type: "INTEGER", nullable: false),
                    MedecinFk = table.Column<int>(type: "INTEGER", nullable: false),
                    MedecinId = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Enfants", x => x.EnfantId);
                    table.ForeignKey(
                        name: "FK_Enfants_Medecins_MedecinId",
                        column: x => x.MedecinId,
                        principalTable: "Medecins",
                        principalColumn: "MedecinId",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "Presences",
                columns: table => new
                {
                    PresenceId = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Jour = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Prix = table.Column<double>(type: "REAL", nullable: false),
                    EnfantFk = table.Column<int>(type: "INTEGER", nullable: false),
                    TypePresenceId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Presences", x => x.PresenceId);
                    table.ForeignKey(
                        name: "FK_Presences_TypePresences_TypePresenceId",
                        column: x => x.TypePresenceId,
                        principalTable: "TypePresences",
                        principalColumn: "TypePresenceId",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "Vaccinations",
                columns: table => new
                {
                    VaccinationId = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DateEstimee = table.Column<DateTime>(type: "TEXT", nullable: false),
                    DateEffectivee = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsSelfManaged = table.Column<bool>(type: "INTEGER", nullable: false),
                    Note = table.Column<string>(type: "TEXT", nullable: true),
                    EnfantFk = table.Column<int>(type: "INTEGER", nullable: false),
                    VaccinId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Vaccinations", x => x.VaccinationId);
                    table.ForeignKey(
                        name: "FK_Vaccinations_Vaccins_VaccinId",
                        column: x => x.VaccinId,
                        principalTable: "Vaccins",
                        principalColumn: "VaccinId",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateIndex(
                name: "IX_Enfants_MedecinId",
                table: "Enfants",
                column: "MedecinId");

            migrationBuilder.CreateIndex(
                name: "IX_Presences_TypePresenceId",
                table: "Presences",
                column: "TypePresenceId");

            migrationBuilder.CreateIndex(
                name: "IX_Vaccinations_VaccinId",
                table: "Vaccinations",
                column: "VaccinId");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "Conge");

            migrationBuilder.DropTable(
                name: "Enfants");

            migrationBuilder.DropTable(
                name: "GroupeItems");

            migrationBuilder.DropTable(
                name: "Groupes");

            migrationBuilder.DropTable(
                name: "Horaires");

            migrationBuilder.DropTable(
                name: "Parents");

            migrationBuilder.DropTable(
                name: "Presences");

            migrationBuilder.DropTable(
                name: "SousGroupes");

            migrationBuilder.DropTable(
                name: "Vaccinations");

            migrationBuilder.DropTable(
                name: "Medecins");

            migrationBuilder.DropTable(
                name: "TypePresences");

            migrationBuilder.DropTable(
                name: "Vaccins");
        }

        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {

        }
    }
}
