/*
 * Holds three public lists: two of Enfant, named for birthdays and for all children, and one of
 * Vaccination records named ListMedicals.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DRARELIA.Model;

namespace DRARELIA
{
    /// <summary>
    /// Logique d'interaction pour MainPage.xaml
    /// </summary>
    public partial class MainPage : Page
    {
        public List<Enfant> ListBirthdays;
        public List<Enfant> ListEnfants;
        public List<Vaccination> ListMedicals;
    }
}
