/*
 * Holds a database context, the list of vaccines being edited and the selected vaccine, all public
 * and null until set.
 */
using DRARELIA.Model;
using System.Collections.Generic;
using System.Windows.Controls;

namespace DRARELIA
{
    /// <summary>
    /// Logique d'interaction pour EditVaccins.xaml
    /// </summary>
    public partial class EditVaccins : Page
    {
        public SQLiteDatabaseContext DbContext;
        public List<Model.Vaccin> ListVaccins;
        public Model.Vaccin SelectedVaccin;
    }
}
