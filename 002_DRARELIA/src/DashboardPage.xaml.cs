using DRARELIA.Model;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace DRARELIA
{
    /// <summary>
    /// Logique d'interaction pour DashboardWindow.xaml
    /// </summary>
    public partial class DashboardWindow : NavigationWindow
    {
        
    }
}
