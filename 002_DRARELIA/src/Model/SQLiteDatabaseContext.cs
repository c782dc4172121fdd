using System.ComponentModel;
using Microsoft.EntityFrameworkCore;
using System.Windows;
using System.Configuration;
using DRARELIA.ViewModel;
using DRARELIA.View;

namespace DRARELIA.Model
{
    /// <summary>
    /// SQLite data context class.
    /// The database location is read from the application settings.
    /// </summary>
    public class SQLiteDatabaseContext : DbContext
    {
        /// <summary>
        /// The set names become the table names used by the migrations, so renaming a property
        /// renames a table at the next migration.
        /// </summary>
        public DbSet<Conge> Conge { get; set; }
        public DbSet<Parents> Parents { get; set; }
        public DbSet<Horaire> Horaires { get; set; }
        public DbSet<Presence> Presences { get; set; }
        public DbSet<TypePresence> TypePresences { get; set; }
        public DbSet<Enfant> Enfants { get; set; }
        public DbSet<Medecin> Medecins { get; set; }
        public DbSet<Vaccination> Vaccinations { get; set; }
        public DbSet<Vaccin> Vaccins { get; set; }
        public DbSet<Groupe> Groupes { get; set; }
        public DbSet<SousGroupe> SousGroupes { get; set; }
        public DbSet<GroupeItem> GroupeItems { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {

        }
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // The path comes from the "sqlitedbpath" app setting. If the key is missing, the
            // connection string is only "Data source=" and opening it fails.
            optionsBuilder.UseSqlite($"Data source=" + ConfigurationManager.AppSettings["sqlitedbpath"]);
        }
        /// <summary>
        /// Initializes the database by applying pending migrations,
        /// creating the database if it does not exist yet.
        /// </summary>
        public void InitializeDB(object sender, DoWorkEventArgs e)
        {
            this.Database.Migrate();
        }
    }
}
