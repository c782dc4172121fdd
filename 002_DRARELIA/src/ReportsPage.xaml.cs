/*
 * Holds only the list of children for reports; it stays null until some code assigns it.
 */
using DRARELIA.Model;
using DRARELIA.Utilities;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace DRARELIA
{
    /// <summary>
    /// Logique d'interaction pour ReportsPage.xaml
    /// </summary>
    public partial class ReportsPage : Page
    {
        public List<Model.Enfant> ListEnfants;
    }
}
