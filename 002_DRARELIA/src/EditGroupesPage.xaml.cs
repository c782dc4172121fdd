/*
 * Holds the lists of groups, subgroups, group items and children for group editing, with one
 * selected entry per level: group, subgroup and group item.
 */
using DRARELIA.Model;
using System.Collections.Generic;
using System.Windows.Controls;

namespace DRARELIA
{
    /// <summary>
    /// Logique d'interaction pour EditGroupesPage.xaml
    /// </summary>
    public partial class EditGroupesPage : Page
    {
        public List<Groupe> ListGroupes;
        public List<SousGroupe> ListSousGroupes;
        public List<GroupeItem> ListGroupeItems;
        public List<Enfant> ListEnfants;

        public Groupe SelectedGroupe;
        public SousGroupe SelectedSousGroupe;
        public GroupeItem SelectedGroupeItem;
    }
}
