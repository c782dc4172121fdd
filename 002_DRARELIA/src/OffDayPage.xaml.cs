/*
 * Holds a database context, the list of Conge records and the selected one, as public fields that
 * start null.
 */
using DRARELIA.Model;
using System.Collections.Generic;
using System.Windows.Controls;

namespace DRARELIA
{
    /// <summary>
    /// Logique d'interaction pour OffDayPage.xaml
    /// </summary>
    public partial class OffDayPage : Page
    {
        public SQLiteDatabaseContext DbContext;
        public List<Model.Conge> ListConges;
        public Model.Conge SelectedConge;
    }
}
