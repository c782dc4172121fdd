/*
 * Defines the kinds of attendance entry a day can carry. Each kind has a display name, a billable
 * flag, a billing type, a short abbreviation and a colour kept as a hex string. Mandatories builds
 * the ten default kinds in memory. The static lookups fetch stored kinds from the database context
 * by abbreviation, so they only succeed once rows with those exact abbreviations exist.
 * GetColorFromHex turns the stored colour string back into a WPF colour for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace DRARELIA.Model
{
    public class TypePresence
    {
        public TypePresence()
        {

        }

        public int TypePresenceId { get; set; }
        public string Nom { get; set; }
        public bool Facturation { get; set; }
        public int TypeFacturation { get; set; }
        public string Abbreviation { get; set; }
        public string Color { get; set; }

        /// <summary>
        /// The property is getter-only and created empty, so callers can add to or clear this list
        /// but can never replace it with another instance or with null.
        /// </summary>
        public List<Presence> Presences { get; } = new();

        /// <summary>
        /// Returns new, unsaved instances on each call, with TypePresenceId left at 0. The
        /// abbreviations set here are the exact keys the lookup methods below search for, so
        /// changing one here breaks the matching lookup.
        /// </summary>
        public static List<TypePresence> Mandatories()
        {
            var list = new List<TypePresence>();
            var tp = new TypePresence();
            tp.Facturation = false;
            tp.Nom = " - ";
            tp.TypeFacturation = 0;
            tp.Abbreviation = " ";
            // Color.ToString gives the #AARRGGBB form, for example "#FFFFFFFF" for White, which is
            // the form GetColorFromHex parses back.
            tp.Color = (Colors.DarkGray).ToString();
            list.Add(tp);

            var tp2 = new TypePresence();
            tp2.Facturation = true;
            tp2.Nom = "Journée";
            tp2.TypeFacturation = 0;
            tp2.Abbreviation = "1";
            tp2.Color = (Colors.White).ToString();
            list.Add(tp2);

            var tp3 = new TypePresence();
            tp3.Facturation = true;
            tp3.Nom = "Demi-journée";
            // The half-day and the paid familiarisation use billing type 1; every other seeded type
            // uses 0.
            tp3.TypeFacturation = 1;
            tp3.Abbreviation = "0,5";
            tp3.Color = (Colors.White).ToString();
            list.Add(tp3);

            var tp8 = new TypePresence();
            tp8.Facturation = false;
            tp8.Nom = "Certificat";
            tp8.TypeFacturation = 0;
            tp8.Abbreviation = "CM";
            tp8.Color = (Colors.YellowGreen).ToString();
            list.Add(tp8);

            var tp4 = new TypePresence();
            tp4.Facturation = false;
            tp4.Nom = "Maladie";
            // TypeFacturation is not assigned here, so it keeps the int default of 0.
            tp4.Abbreviation = "M";
            tp4.Color = (Colors.YellowGreen).ToString();
            list.Add(tp4);

            var tp1 = new TypePresence();
            // This is one of four seeded types marked billable: full day, half day, this one and
            // paid familiarisation.
            tp1.Facturation = true;
            tp1.Nom = "Injustifié";
            tp1.TypeFacturation = 0;
            tp1.Abbreviation = "AI";
            tp1.Color = (Colors.LightSalmon).ToString();
            list.Add(tp1);          

            var tp5 = new TypePresence();
            tp5.Facturation = false;
            tp5.Nom = "Congé Enfant";
            tp5.TypeFacturation = 0;
            tp5.Abbreviation = "CE";
            tp5.Color = (Colors.Yellow).ToString();
            list.Add(tp5);

            var tp6 = new TypePresence();
            tp6.Facturation = false;
            tp6.Nom = "Congé Crèche";
            tp6.TypeFacturation = 0;
            tp6.Abbreviation = "CC";
            tp6.Color = (Colors.Lavender).ToString();
            list.Add(tp6);

            var tp7 = new TypePresence();
            tp7.Facturation = false;
            tp7.Nom = "Fami non payante";
            tp7.TypeFacturation = 0;
            tp7.Abbreviation = "F";
            tp7.Color = (Colors.Pink).ToString();
            list.Add(tp7);

            var tp12 = new TypePresence();
            tp12.Facturation = true;
            tp12.Nom = "Fami Payante";
            tp12.TypeFacturation = 1;
            tp12.Abbreviation = "FP";
            tp12.Color = (Colors.DeepPink).ToString();
            list.Add(tp12);

            return list;
        }
        public Color GetColorFromHex()
        {
            // WPF's ColorConverter accepts hex strings such as those written by Mandatories, as
            // well as named colours, and the object it returns is cast to Color.
            return (Color)ColorConverter.ConvertFromString(Color);
        }

        /// <summary>
        /// First throws InvalidOperationException when no stored type has the abbreviation "1", so
        /// the seeded types must already be in the context before this lookup or any of the ones
        /// below runs.
        /// </summary>
        public static TypePresence TypePresenceJC(SQLiteDatabaseContext context)
        {
            return context.TypePresences.First(x => x.Abbreviation.Equals("1"));
        }
        public static TypePresence TypePresenceDemi(SQLiteDatabaseContext context)
        {
            return context.TypePresences.First(x => x.Abbreviation.Equals("0,5"));
        }
        public static TypePresence TypePresenceAbs(SQLiteDatabaseContext context)
        {
            return context.TypePresences.First(x => x.Abbreviation.Equals("AI"));
        }
        public static TypePresence TypePresenceMaladie(SQLiteDatabaseContext context)
        {
            return context.TypePresences.First(x => x.Abbreviation.Equals("M"));
        }
        public static TypePresence TypePresenceCM(SQLiteDatabaseContext context)
        {
            return context.TypePresences.First(x => x.Abbreviation.Equals("CM"));
        }
        public static TypePresence TypePresenceCongeEnfant(SQLiteDatabaseContext context)
        {
            return context.TypePresences.First(x => x.Abbreviation.Equals("CE"));
        }
        public static TypePresence TypePresenceCongeCreche(SQLiteDatabaseContext context)
        {
            return context.TypePresences.First(x => x.Abbreviation.Equals("CC"));
        }
        public static TypePresence TypePresenceFami(SQLiteDatabaseContext context)
        {
            return context.TypePresences.First(x => x.Abbreviation.Equals("F"));
        }
        public static TypePresence TypePresenceFamiP(SQLiteDatabaseContext context)
        {
            return context.TypePresences.First(x => x.Abbreviation.Equals("FP"));
        }
        public static TypePresence TypePresenceNull(SQLiteDatabaseContext context)
        {
            // Matches the single-space abbreviation given to the " - " placeholder type.
            return context.TypePresences.First(x => x.Abbreviation.Equals(" "));
        }
    }
}
