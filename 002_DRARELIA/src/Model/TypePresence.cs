/*
 * Describes a kind of presence entry with a display name, abbreviation, color string and billing
 * settings, each owning its Presences. Mandatories opens its own context and builds nine in-memory
 * TypePresence objects, taking every id from the matching lookup helper, so those nine rows must
 * already exist in TypePresences. Each lookup helper finds a row by exact name, color string,
 * abbreviation and Facturation set to true. Colors are stored as the string form of a WPF Color
 * and turned back into a Color by GetColorFromHex.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Windows.Media;

namespace DRARELIA.Model
{
    public class TypePresence
    {
        /// <summary>
        /// Key that Mandatories copies from the database rows instead of assigning its own values.
        /// </summary>
        public int TypePresenceId { get; set; }
        public string Nom { get; set; }
        /// <summary>
        /// Comptage facturation
        /// </summary>
        public bool Facturation { get; set; }
        /// <summary>
        /// Fonction facturation
        /// Integer qui définit quelle fonction il faut appeller pour le compte total
        /// </summary>
        public int TypeFacturation { get; set; }
        public string Abbreviation { get; set; }
        /// <summary>
        /// Stored as the string produced by Color.ToString(), the same form the lookup helpers
        /// compare against, so a color saved in another format will not match them.
        /// </summary>
        public string Color { get; set; }
        /// <summary>
        /// Get-only and initialized empty, so it is never null even when the related presences are
        /// not loaded.
        /// </summary>
        public List<Presence> Presences { get; } = new();
#pragma warning disable CA1822 // Marquer les membres comme étant static
        /// <summary>
        /// Returns new objects that are not attached to any context; they mirror the stored rows
        /// but take Nom, Color and the other values from this list, not from the database.
        /// </summary>
        public static List<TypePresence> Mandatories()
        {
            // The context is disposed when the method returns, after all lookups have run.
            using var context = new SQLiteDatabaseContext();
            // TypeFacturation points to the JC row's id for every entry except DJ, which points to
            // its own; for example the Maladie entry gets TypePresenceId from its own row and
            // TypeFacturation from the JC row. Each helper call runs its own query, so the JC row
            // is queried on every line that uses it. A missing row makes the lookup return null,
            // and reading TypePresenceId then throws.
            return new()
            {
                new() { TypePresenceId = TypePresenceJC(context).TypePresenceId, Nom = "Garderie Journée Complète", Color = System.Windows.Media.Color.FromArgb(0xFF, 0xA8, 0xD0, 0xE6).ToString(), Abbreviation = "JC", Facturation = true, TypeFacturation = TypePresenceJC(context).TypePresenceId},
                new() { TypePresenceId = TypePresenceDemi(context).TypePresenceId, Nom = "Garderie Demi-Journée", Color = System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0xFF, 0xCC).ToString(), Abbreviation = "DJ", Facturation = true, TypeFacturation = TypePresenceDemi(context).TypePresenceId},
                new() { TypePresenceId = TypePresenceAbs(context).TypePresenceId, Nom = "Absence non excusée", Color = System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0x46, 0x46).ToString(), Abbreviation = "ABS NE", Facturation = true, TypeFacturation = TypePresenceJC(context).TypePresenceId},
                new() { TypePresenceId = TypePresenceMaladie(context).TypePresenceId, Nom = "Maladie", Color = System.Windows.Media.Color.FromArgb(0xFF, 0xD9, 0x96, 0xC4).ToString(), Abbreviation = "MAL", Facturation = true, TypeFacturation = TypePresenceJC(context).TypePresenceId},
                new() { TypePresenceId = TypePresenceCM(context).TypePresenceId, Nom = "Certificat Medical", Color = System.Windows.Media.Color.FromArgb(0xFF, 0xCE, 0xAD, 0xD4).ToString(), Abbreviation = "CM", Facturation = true, TypeFacturation = TypePresenceJC(context).TypePresenceId},
                new() { TypePresenceId = TypePresenceCongeEnfant(context).TypePresenceId, Nom = "Congé Sans Solde Enfant", Color = System.Windows.Media.Color.FromArgb(0xFF, 0xFC, 0xF4, 0x77).ToString(), Abbreviation = "CSSE", Facturation = true, TypeFacturation = TypePresenceJC(context).TypePresenceId},
                new() { TypePresenceId = TypePresenceCongeCreche(context).TypePresenceId, Nom = "Congé Sans Solde Creche", Color = System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0x82, 0x23).ToString(), Abbreviation = "CSSC", Facturation = true, TypeFacturation = TypePresenceJC(context).TypePresenceId},
                new() { TypePresenceId = TypePresenceFami(context).TypePresenceId, Nom = "Congé Fami", Color = System.Windows.Media.Color.FromArgb(0xFF, 0x59, 0xE3, 0x94).ToString(), Abbreviation = "FAMI", Facturation = true, TypeFacturation = TypePresenceJC(context).TypePresenceId},
                new() { TypePresenceId = TypePresenceFamiP(context).TypePresenceId, Nom = "Préfinancement Congé Fami", Color = System.Windows.Media.Color.FromArgb(0xFF, 0x40, 0x97, 0x69).ToString(), Abbreviation = "FAMI P", Facturation = true, TypeFacturation = TypePresenceJC(context).TypePresenceId}
            };
        }
#pragma warning restore CA1822 // Marquer les membres comme étant static
        /// <summary>
        /// Parses the stored Color string back into a WPF Color through ColorConverter and unboxes
        /// the result.
        /// </summary>
        public Color GetColorFromHex()
        {
            return (Color)ColorConverter.ConvertFromString(Color);
        }
#pragma warning disable CA1822 // Marquer les membres comme étant static
        /// <summary>
        /// All nine helpers share one pattern: a row is matched only when name, color string,
        /// abbreviation and Facturation all equal the values Mandatories uses, so editing any of
        /// them in the database makes the helper stop finding that row.
        /// </summary>
        public static TypePresence TypePresenceJC(SQLiteDatabaseContext context)
        {
            // FirstOrDefault returns the first matching row, or null when none matches; with
            // duplicates, which one comes first is not fixed by any ordering.
            TypePresence GetTypePresence = context.TypePresences.Where(t => t.Nom == "Garderie Journée Complète" && t.Color == System.Windows.Media.Color.FromArgb(0xFF, 0xA8, 0xD0, 0xE6).ToString() && t.Abbreviation == "JC" && t.Facturation == true).FirstOrDefault();
            return GetTypePresence;
        }
        public static TypePresence TypePresenceDemi(SQLiteDatabaseContext context)
        {
            TypePresence GetTypePresence = context.TypePresences.Where(t => t.Nom == "Garderie Demi-Journée" && t.Color == System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0xFF, 0xCC).ToString() && t.Abbreviation == "DJ" && t.Facturation == true).FirstOrDefault();
            return GetTypePresence;
        }
        public static TypePresence TypePresenceAbs(SQLiteDatabaseContext context)
        {
            TypePresence GetTypePresence = context.TypePresences.Where(t => t.Nom == "Absence non excusée" && t.Color == System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0x46, 0x46).ToString() && t.Abbreviation == "ABS NE" && t.Facturation == true).FirstOrDefault();
            return GetTypePresence;
        }
        public static TypePresence TypePresenceMaladie(SQLiteDatabaseContext context)
        {
            TypePresence GetTypePresence = context.TypePresences.Where(t => t.Nom == "Maladie" && t.Color == System.Windows.Media.Color.FromArgb(0xFF, 0xD9, 0x96, 0xC4).ToString() && t.Abbreviation == "MAL" && t.Facturation == true).FirstOrDefault();
            return GetTypePresence;
        }
        public static TypePresence TypePresenceCM(SQLiteDatabaseContext context)
        {
            TypePresence GetTypePresence = context.TypePresences.Where(t => t.Nom == "Certificat Medical" && t.Color == System.Windows.Media.Color.FromArgb(0xFF, 0xCE, 0xAD, 0xD4).ToString() && t.Abbreviation == "CM" && t.Facturation == true).FirstOrDefault();
            return GetTypePresence;
        }
        public static TypePresence TypePresenceCongeEnfant(SQLiteDatabaseContext context)
        {
            TypePresence GetTypePresence = context.TypePresences.Where(t => t.Nom == "Congé Sans Solde Enfant" && t.Color == System.Windows.Media.Color.FromArgb(0xFF, 0xFC, 0xF4, 0x77).ToString() && t.Abbreviation == "CSSE" && t.Facturation == true).FirstOrDefault();
            return GetTypePresence;
        }
        public static TypePresence TypePresenceCongeCreche(SQLiteDatabaseContext context)
        {
            TypePresence GetTypePresence = context.TypePresences.Where(t => t.Nom == "Congé Sans Solde Creche" && t.Color == System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0x82, 0x23).ToString() && t.Abbreviation == "CSSC" && t.Facturation == true).FirstOrDefault();
            return GetTypePresence;
        }
        public static TypePresence TypePresenceFami(SQLiteDatabaseContext context)
        {
            TypePresence GetTypePresence = context.TypePresences.Where(t => t.Nom == "Congé Fami" && t.Color == System.Windows.Media.Color.FromArgb(0xFF, 0x59, 0xE3, 0x94).ToString() && t.Abbreviation == "FAMI" && t.Facturation == true).FirstOrDefault();
            return GetTypePresence;
        }
        public static TypePresence TypePresenceFamiP(SQLiteDatabaseContext context)
        {
            // Last helper; its values match the final entry of Mandatories.
            TypePresence GetTypePresence = context.TypePresences.Where(t => t.Nom == "Préfinancement Congé Fami" && t.Color == System.Windows.Media.Color.FromArgb(0xFF, 0x40, 0x97, 0x69).ToString() && t.Abbreviation == "FAMI P" && t.Facturation == true).FirstOrDefault();
            return GetTypePresence;
        }
#pragma warning restore CA1822 // Marquer les membres comme étant static
    }
}
