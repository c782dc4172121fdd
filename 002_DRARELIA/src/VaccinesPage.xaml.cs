/*
 * Holds a database context, the list of children, the selected child and a list of Vaccination
 * records, all public fields starting null.
 */
using DRARELIA.Model;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DRARELIA
{
    /// <summary>
    /// Logique d'interaction pour VaccinesPage.xaml
    /// </summary>
    public partial class VaccinesPage : Page
    {
        public SQLiteDatabaseContext DbContext;
        public List<Model.Enfant> ListEnfants;
        public Model.Enfant SelectedEnfant;
        /// <summary>
        /// Typed as Vaccination, unlike the Vaccin list used by EditVaccins.
        /// </summary>
        public List<Model.Vaccination> ListVaccins;

        public void CheckedManaged(object sender, RoutedEventArgs e)
        {

        }

        public void UncheckedManaged(object sender, RoutedEventArgs e)
        {

        }
    }
}
