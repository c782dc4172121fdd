/*
 * Holds the doctor page's database context, its lists of doctors and children, and the selected
 * doctor; each stays null until assigned.
 */
using DRARELIA.Model;
using System.Collections.Generic;
using System.Windows.Controls;

namespace DRARELIA
{
    /// <summary>
    /// Logique d'interaction pour DoctorsPage.xaml
    /// </summary>
    public partial class DoctorsPage : Page
    {
        public SQLiteDatabaseContext DbContext;
        public List<Model.Medecin> ListMedecins;
        public List<Model.Enfant> ListEnfants;
        
        public Model.Medecin SelectedMedecin;
    }
}
