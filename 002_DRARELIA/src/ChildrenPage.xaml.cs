/*
 * Keeps the child page's shared state in public fields: lists of children, presence types, doctors
 * and group items, plus the selected child, parents, schedule, doctor and group.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace DRARELIA
{
    /// <summary>
    /// Logique d'interaction pour ChildrenPage.xaml
    /// </summary>
    public partial class ChildrenPage : Page
    {
        public List<Model.Enfant> ListEnfants;
        public List<Model.TypePresence> ListPresences;
        public List<Model.Medecin> ListMedecins;
        public List<Model.GroupeItem> ListGroupes;
        /// <summary>
        /// Reference fields start as null until other code assigns them.
        /// </summary>
        public Model.Enfant SelectedEnfant;
        public Model.Parents SelectedParents;
        public Model.Horaire SelectedHoraire;
        public Model.Medecin SelectedMedecin;
        public Model.GroupeItem SelectedGroupe;
    }
}
