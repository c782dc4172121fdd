/*
 * Builds the dashboard from a single database context: birthdays this month, overdue medical
 * entries and upcoming ones, each shown as a read-only box in its own container. The constructor
 * first queries the active children and gathers their vaccinations into two lists, and only then
 * fills the containers created by InitializeComponent. The remaining handlers open the editing
 * pages and pass the same context to almost all of them.
 */
namespace DRARELIA
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    // Local imports
    using Model;

    /// <summary>
    /// Logique d'interaction pour MainPage.xaml
    /// </summary>
    public partial class MainPage : Page
    {
        /// <summary>
        /// Created by this page and passed to every editing page it opens except SettingsPage, so
        /// all of them share one context.
        /// </summary>
        private readonly SQLiteDatabaseContext DbContext;

        public List<Enfant> ListBirthdays;
        public List<Enfant> ListEnfants;
        public List<Vaccination> ListMedicals;
        public List<Vaccination> ListMedicalsToCome;

        public MainPage()
        {
            DbContext = new SQLiteDatabaseContext();
            ListEnfants = Enfant.ListEnfantsActifs(DbContext, DateTime.Today, false);
            // Birthdays this month among the active children, ordered by day of the month; the
            // year of birth plays no part.
            ListBirthdays = ListEnfants.Where(x => x.DateDeNaissance.Month == DateTime.Today.Month).OrderBy(x => x.DateDeNaissance.Day).ToList();
            ListMedicals = new List<Vaccination>();
            ListMedicalsToCome = new List<Vaccination>();

            // The lists are built first, but the containers filled below exist only after
            // InitializeComponent, so the loops must come after this call.
            InitializeComponent();

            // Define childrens for the birthday container
            foreach (Enfant enfant in ListBirthdays)
            {
                // A disabled box serves as a read-only label showing first name, last name and the
                // day and month of birth.
                TextBox child = new TextBox
                {
                    Text = enfant.Prenom + " " + enfant.Nom + " " + enfant.DateDeNaissance.ToString("dd-MM"),
                    Margin = new Thickness(10, 5, 10, 5),
                    BorderBrush = new SolidColorBrush(Colors.DarkSeaGreen),
                    BorderThickness = new Thickness(2),
                    Padding = new Thickness(5),
                    FontWeight = FontWeights.SemiBold,
                    TextWrapping = TextWrapping.Wrap,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    IsEnabled = false
                };
                birthdayContainers.Children.Add(child);
            }

            // Define medical for the medical container
            foreach (Enfant enfant in ListEnfants)
            {
                // Overdue list: entries that are still open (IsNotFinished), are not the
                // "Dépistage visuel" screening, and have an estimated date before today. The next
                // line keeps the entries dated after today.
                ListMedicals.AddRange(enfant.ListVaccinations(DbContext).Where(static x => (x.IsNotFinished && x.NomVaccin != "Dépistage visuel" && x.DateEstimee < DateTime.Today)));
                ListMedicalsToCome.AddRange(enfant.ListVaccinations(DbContext).Where(static x => (x.IsNotFinished && x.NomVaccin != "Dépistage visuel" && x.DateEstimee > DateTime.Today)));
            }

            // Only the ten earliest overdue entries are shown, oldest first.
            foreach (Vaccination vaccination in ListMedicals.OrderBy(x => x.DateEstimee).Take(10))
            {
                // Each entry queries the context again for its child and vaccine; First throws
                // InvalidOperationException when no row matches.
                Enfant enfant = DbContext.Enfants.First(x => x.EnfantId == vaccination.EnfantFk);
                Vaccin vaccin = DbContext.Vaccins.First(x => x.VaccinId == vaccination.VaccinId);

                // The background comes from vaccination.GetColor(), so its colour depends on the
                // entry; the upcoming boxes below always use gray.
                TextBox child = new TextBox
                {
                    Text = enfant.Prenom + " " + enfant.Nom + " " + vaccination.DateEstimee.ToString("dd-MM-yy") + " (" + vaccin.Nom + ")",
                    Margin = new Thickness(12, 5, 10, 5),
                    BorderBrush = new SolidColorBrush(Colors.DarkSeaGreen),
                    BorderThickness = new Thickness(2),
                    Padding = new Thickness(5),
                    FontWeight = FontWeights.SemiBold,
                    TextWrapping = TextWrapping.Wrap,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Foreground = Brushes.White,
                    IsEnabled = false,
                    Background = vaccination.GetColor()
                };
                medicalContainers.Children.Add(child);
            }

            // Same layout for the ten nearest upcoming entries, but with a fixed gray background.
            foreach (Vaccination vaccination in ListMedicalsToCome.OrderBy(x => x.DateEstimee).Take(10))
            {
                Enfant enfant = DbContext.Enfants.First(x => x.EnfantId == vaccination.EnfantFk);
                Vaccin vaccin = DbContext.Vaccins.First(x => x.VaccinId == vaccination.VaccinId);

                TextBox child = new TextBox
                {
                    Text = enfant.Prenom + " " + enfant.Nom + " " + vaccination.DateEstimee.ToString("dd-MM-yy") + " (" + vaccin.Nom + ")",
                    Margin = new Thickness(12, 5, 10, 5),
                    BorderBrush = new SolidColorBrush(Colors.DarkSeaGreen),
                    BorderThickness = new Thickness(2),
                    Padding = new Thickness(5),
                    FontWeight = FontWeights.SemiBold,
                    TextWrapping = TextWrapping.Wrap,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Foreground = Brushes.White,
                    IsEnabled = false,
                    Background = new SolidColorBrush(Colors.Gray)
                };
                medicalToComeContainers.Children.Add(child);
            }
        }

        // Functions
        private void EditChildren(object sender, RoutedEventArgs e)
        {
            // Each handler builds a new page on every click and passes the shared context to it;
            // navigation replaces this page within its host.
            ChildrenPage editpageChild = new ChildrenPage(DbContext);
            NavigationService.Navigate(editpageChild);
        }

        private void EditPresences(object sender, RoutedEventArgs e)
        {
            PresencesPage editpagePresence = new PresencesPage(DbContext);
            NavigationService.Navigate(editpagePresence);
        }

        private void EditGroupes(object sender, RoutedEventArgs e)
        {
            EditGroupesPage editpageGroup = new EditGroupesPage(DbContext);
            NavigationService.Navigate(editpageGroup);
        }

        private void EditReports(object sender, RoutedEventArgs e)
        {
            ReportsPage editpageReports = new ReportsPage(DbContext);
            NavigationService.Navigate(editpageReports);
        }

        private void EditVaccines(object sender, RoutedEventArgs e)
        {
            VaccinesPage editpageVaccine = new VaccinesPage(DbContext);
            NavigationService.Navigate(editpageVaccine);
        }

        private void EditOffDays(object sender, RoutedEventArgs e)
        {
            OffDayPage editpageOffday = new OffDayPage(DbContext);
            NavigationService.Navigate(editpageOffday);
        }

        private void EditDoctors(object sender, RoutedEventArgs e)
        {
            DoctorsPage editpageDoctor = new DoctorsPage(DbContext);
            NavigationService.Navigate(editpageDoctor);
        }

        private void EditSettings(object sender, RoutedEventArgs e)
        {
            // The only target page created without the shared context.
            SettingsPage editpageSetting = new SettingsPage();
            NavigationService.Navigate(editpageSetting);
        }

        private void EditVaccins(object sender, RoutedEventArgs e)
        {
            // Opens the vaccine editor, whose saves then go through this page's context.
            EditVaccins editpageVaccin = new EditVaccins(DbContext);
            NavigationService.Navigate(editpageVaccin);
        }
    }    
}
