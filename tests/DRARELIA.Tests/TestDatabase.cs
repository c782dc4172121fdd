using System;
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
            string folder = Path.Combine(Path.GetTempPath(), "drarelia-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        }

        public static string Folder => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        public static SQLiteDatabaseContext Create(bool seed = true)
        {
            SQLiteDatabaseContext context = new SQLiteDatabaseContext();
            context.Database.EnsureDeleted();
            context.Database.Migrate();
            if (seed)
            {
                context.Medecins.AddRange(Medecin.Mandatories());
                context.TypePresences.AddRange(TypePresences());
                context.Groupes.AddRange(Groupe.Mandatories());
                context.SaveChanges();
                context.SousGroupes.AddRange(SousGroupe.Mandatories(context.Groupes.ToList()));
                context.Vaccins.AddRange(Vaccin.Mandatories());
                context.SaveChanges();
            }
            return context;
        }

        /// <summary>
        /// The ten rows of TypePresence.Mandatories without their colours, which need WPF.
        /// </summary>
        private static TypePresence[] TypePresences()
        {
            TypePresence Type(string nom, string abbreviation, bool facturation, int typeFacturation) =>
                new TypePresence { Nom = nom, Abbreviation = abbreviation, Facturation = facturation, TypeFacturation = typeFacturation };
            return new[]
            {
                Type(" - ", " ", false, 0), Type("Journée", "1", true, 0), Type("Demi-journée", "0,5", true, 1),
                Type("Certificat", "CM", false, 0), Type("Maladie", "M", false, 0), Type("Injustifié", "AI", true, 0),
                Type("Congé Enfant", "CE", false, 0), Type("Congé Crèche", "CC", false, 0),
                Type("Fami non payante", "F", false, 0), Type("Fami Payante", "FP", true, 0)
            };
        }
    }
}
