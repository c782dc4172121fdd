using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using DRARELIA.Model;

namespace DRARELIA.Migrations
{
    [DbContext(typeof(SQLiteDatabaseContext))]
    [Migration("20210504205439_Version102")]
    public class Version102 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<string>(
                name: "nationalNumberPere",
                table: "Parents",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "nationalNumberMere",
                table: "Parents",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "debiteurPere",
                table: "Parents",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "debiteurMere",
                table: "Parents",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "nationalNumberPere",
                table: "Parents");

            migrationBuilder.DropColumn(
                name: "nationalNumberMere",
                table: "Parents");

            migrationBuilder.DropColumn(
                name: "debiteurPere",
                table: "Parents");

            migrationBuilder.DropColumn(
                name: "debiteurMere",
                table: "Parents");
        }

        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {

        }
    }
}
