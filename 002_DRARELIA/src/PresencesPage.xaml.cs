/*
 * Holds the list of children, the selected child, a Presence list named childPresences and the
 * list of presence types, all public fields.
 */
using DRARELIA.Model;
using System.Collections.Generic;
using System.Windows.Controls;

namespace DRARELIA
{
    /// <summary>
    /// Logique d'interaction pour PresencesPage.xaml
    /// </summary>
    public partial class PresencesPage : Page
    {
        public List<Model.Enfant> ListEnfants;
        public Model.Enfant SelectedEnfant;
        public List<Presence> childPresences;
        public List<TypePresence> ListTypes;
    }
}
