/*
 * Entity Framework Core context over a SQLite file in the user's application-data folder, with one
 * set for each model table. InitializeDB runs as a BackgroundWorker DoWork handler and reports
 * progress through the sender. It applies migrations, seeds reference tables that are empty and
 * upgrades the presence types according to their row count. It also removes the Conge that starts
 * on a fixed date and passes each presence it covered back to its child, then copies the database
 * file once a day.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DRARELIA.Model
{
    public class SQLiteDatabaseContext : DbContext
    {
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
            base.OnModelCreating(modelBuilder);
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            string appDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            // BackupDatabase copies this same file, building its path with a backslash.
            optionsBuilder.UseSqlite("Data Source=" + appDataFolder + "/DRARELIA.sqlite");

            base.OnConfiguring(optionsBuilder);
        }
        public void InitializeDB(object sender, DoWorkEventArgs e)
        {
            // Migrations must run first; every count below queries tables that the schema has to
            // contain.
            this.Database.Migrate();
            System.Threading.Thread.Sleep(1000);
            (sender as BackgroundWorker).ReportProgress(10);
            if (Medecins.Count() == 0)
            {
                //pas defini au début, on ajoute un medecin
                Medecins.AddRange(Medecin.Mandatories());
                this.SaveChanges();
            }

            // Upgrades by row count, and each start moves at most one step: 0 seeds the defaults,
            // 8 adds an unbilled F type, and 9 renames F and adds a billed FP type. A database
            // with 8 types therefore reaches 10 only after two starts.
            if (TypePresences.Count() == 0)
            {
                TypePresences.AddRange(TypePresence.Mandatories());
                this.SaveChanges();
                (sender as BackgroundWorker).ReportProgress(50);
            }
            else if (TypePresences.Count() == 8)
            {
                TypePresence typePresence = new TypePresence();
                typePresence.Facturation = false;
                typePresence.Nom = "Familiarisation";
                typePresence.TypeFacturation = 0;
                typePresence.Abbreviation = "F";
                typePresence.Color = System.Windows.Media.Colors.Pink.ToString();
                TypePresences.Add(typePresence);
                this.SaveChanges();
            }
            else if (TypePresences.Count() == 9)
            {
                // First throws if no type has abbreviation F, so the 9-row branch relies on the
                // 8-row step having run.
                TypePresence typePresence1 = TypePresences.First(x => x.Abbreviation == "F");
                typePresence1.Nom = "Fami non payante";
                typePresence1.Facturation = false;
                this.Update(typePresence1);
                TypePresence typePresence = new TypePresence();
                typePresence.Facturation = true;
                typePresence.Nom = "Fami Payante";
                typePresence.TypeFacturation = 1;
                typePresence.Abbreviation = "FP";
                typePresence.Color = System.Windows.Media.Colors.DeepPink.ToString();
                TypePresences.Add(typePresence);
                this.SaveChanges();
            }
            else (sender as BackgroundWorker).ReportProgress(50);

            if (Groupes.Count() == 0)
            {
                // Groupes are saved first so that SousGroupe.Mandatories receives the saved rows,
                // which by then carry their database keys.
                Groupes.AddRange(Groupe.Mandatories());
                this.SaveChanges();
                SousGroupes.AddRange(SousGroupe.Mandatories(Groupes.ToList()));
                this.SaveChanges();
                (sender as BackgroundWorker).ReportProgress(75);
            }
            else
            {
                (sender as BackgroundWorker).ReportProgress(75);
            }

            if (Vaccins.Count() == 0)
            {
                Vaccins.AddRange(Vaccin.Mandatories());
                this.SaveChanges();
                (sender as BackgroundWorker).ReportProgress(95);
            }
            else
            {
                (sender as BackgroundWorker).ReportProgress(80);
            }

            DateTime date = new DateTime(2022,2,22);

            // Matches the Conge by exact equality of DateDebut with the fixed date, so a DateDebut
            // carrying a time part does not match.
            List <Conge> ListeConge = Conge.Where(x => x.DateDebut == date).ToList();
            
            if(ListeConge.Count > 0)
            {
                Conge toDeleteConge = ListeConge.First();

                // Collects every presence inside the Conge's inclusive span, across all children,
                // before the Conge row is removed.
                List<Presence> presenceToDelete = Presences.Where(x => x.Jour >= toDeleteConge.DateDebut && x.Jour <= toDeleteConge.DateFin).ToList();

                foreach (Presence p in presenceToDelete)
                {
                    // Hands each presence and its day to the child's UpdatePresence, which
                    // receives this context.
                    Enfants.Find(p.EnfantFk).UpdatePresence(this, p.Jour,p);
                }

                Conge.Remove(toDeleteConge);
                this.SaveChanges();
            }

            (sender as BackgroundWorker).ReportProgress(90);
            // Runs after all the changes above, so the copy includes them.
            BackupDatabase();
            (sender as BackgroundWorker).ReportProgress(100);
        }

        /// <summary>
        /// Makes at most one copy a day, named yyMMdd-DRARELIA.sqlite; the first start of the day
        /// wins.
        /// </summary>
        private void BackupDatabase()
        {
            string appDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);

            // The name starts with the day's date as yyMMdd, giving one file for each calendar
            // day.
            string target = appDataFolder + "\\" + DateTime.Today.ToString("yyMMdd") + "-DRARELIA.sqlite";

            if (!System.IO.File.Exists(target))
            {
                // File.Copy throws when the target exists; the check above skips the copy on later
                // starts that day.
                System.IO.File.Copy(appDataFolder + "\\DRARELIA.sqlite", target);
            }
        }

    }
}
