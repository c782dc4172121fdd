/*
 * Gives every test a newly migrated SQLite database seeded with the mandatory rows, plus helpers
 * that add a child with a weekly schedule and build that child's month of presences. The static
 * constructor must run before the first context is made so that the database lands in the
 * temporary folder. Create then wipes and rebuilds the database, and AddEnfant and CreateMonth
 * rely on the presence types it seeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRARELIA.Model;
using Microsoft.EntityFrameworkCore;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DRARELIA.Tests
{
    /// <summary>
    /// A fresh database file in a temporary ApplicationData folder, made by the program's own
    /// migrations and seeded as InitializeDB seeds it, except the presence types' colours.
    /// </summary>
    public static class TestDatabase
    {
        static TestDatabase()
        {
            // A new folder for each run keeps runs apart from each other.
            string folder = Path.Combine(Path.GetTempPath(), "drarelia-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // On Unix, .NET takes the ApplicationData folder from XDG_CONFIG_HOME, so Folder
            // points into this new folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        }

        public static string Folder => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        public static SQLiteDatabaseContext Create(bool seed = true)
        {
            SQLiteDatabaseContext context = new SQLiteDatabaseContext();
            // EnsureDeleted followed by Migrate gives an empty schema built by the migrations,
            // with no rows left over from an earlier test.
            context.Database.EnsureDeleted();
            context.Database.Migrate();
            if (seed)
            {
                context.Medecins.AddRange(Medecin.Mandatories());
                context.TypePresences.AddRange(TypePresences());
                context.Groupes.AddRange(Groupe.Mandatories());
                // The groups are saved first because SousGroupe.Mandatories is given the saved
                // groups.
                context.SaveChanges();
                context.SousGroupes.AddRange(SousGroupe.Mandatories(context.Groupes.ToList()));
                context.Vaccins.AddRange(Vaccin.Mandatories());
                context.SaveChanges();
            }
            return context;
        }

        /// <summary>
        /// First throws when no type has the abbreviation, and picks the first match if several do.
        /// </summary>
        public static int TypeId(SQLiteDatabaseContext context, string abbreviation) =>
            context.TypePresences.First(x => x.Abbreviation == abbreviation).TypePresenceId;

        public static string Abbreviation(SQLiteDatabaseContext context, Presence presence) =>
            context.TypePresences.Find(presence.TypePresenceId).Abbreviation;

        /// <summary>
        /// A saved child born on 15/01/2025, with parents, prices 30 (day) and 18 (half day), and
        /// a schedule given as the abbreviations of Monday to Friday.
        /// </summary>
        public static Enfant AddEnfant(SQLiteDatabaseContext context, string prenom, DateTime entree, DateTime sortie, params string[] week)
        {
            // week needs five abbreviations, Monday to Friday, and each must be a seeded type.
            Horaire horaire = new Horaire
            {
                Presence1Fk = TypeId(context, week[0]), Presence2Fk = TypeId(context, week[1]), Presence3Fk = TypeId(context, week[2]),
                Presence4Fk = TypeId(context, week[3]), Presence5Fk = TypeId(context, week[4])
            };
            Parents parents = new Parents { NomMere = "Martin", TelMere = "0470111111", NomPere = "Dupont", TelPere = "0470222222" };
            context.AddRange(horaire, parents);
            // These are saved first so that the generated HoraireId and ParentsId exist for the
            // child's foreign keys.
            context.SaveChanges();
            Enfant enfant = new Enfant
            {
                Nom = "Dupont", Prenom = prenom, DateDeNaissance = new DateTime(2025, 1, 15), DateEntree = entree, DateSortie = sortie,
                Prix1 = 30, Prix2 = 18, HoraireFk = horaire.HoraireId, ParentsFk = parents.ParentsId
            };
            context.Enfants.Add(enfant);
            context.SaveChanges();
            return enfant;
        }

        /// <summary>
        /// A child's month of presences, made as PresencesPage.FetchData makes it.
        /// </summary>
        public static List<Presence> CreateMonth(SQLiteDatabaseContext context, Enfant enfant, DateTime startDate)
        {
            // startDate is expected at midnight on the first of a month, and endDate is the last
            // second of that month, so the loop makes one call per calendar day: 31 for March.
            var endDate = startDate.AddMonths(1).AddSeconds(-1.0);
            for (var d = startDate; d <= endDate; d = d.AddDays(1.0))
            {
                enfant.CreatePresence(context, d);
            }
            context.SaveChanges();
            // The presences are read back after saving, so the list holds the stored rows for the
            // range.
            return Presence.ListPresencesEnfant(context, enfant.EnfantId, startDate, endDate);
        }

        /// <summary>
        /// The ten rows of TypePresence.Mandatories without their colours, which need WPF.
        /// </summary>
        private static TypePresence[] TypePresences()
        {
            // TypeFacturation is 1 only for 0,5 and FP, the two types the tests price and count as
            // half days.
            TypePresence Type(string nom, string abbreviation, bool facturation, int typeFacturation) =>
                new TypePresence { Nom = nom, Abbreviation = abbreviation, Facturation = facturation, TypeFacturation = typeFacturation };
            return new[]
            {
                Type(" - ", " ", false, 0), Type("Journée", "1", true, 0), Type("Demi-journée", "0,5", true, 1),
                Type("Certificat", "CM", false, 0), Type("Maladie", "M", false, 0), Type("Injustifié", "AI", true, 0),
                Type("Congé Enfant", "CE", false, 0), Type("Congé Crèche", "CC", false, 0),
                Type("Fami non payante", "F", false, 0), Type("Fami Payante", "FP", true, 1)
            };
        }
    }
}
