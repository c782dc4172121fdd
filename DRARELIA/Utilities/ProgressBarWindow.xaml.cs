/*
 * Window holding a progress bar, pbLoad, which its loaded handler switches to indeterminate mode,
 * so it animates without a measured value.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRARELIA.Utilities
{
    /// <summary>
    /// Interaction logic for ProgressBarWindow.xaml
    /// </summary>
    public partial class ProgressBarWindow : Window
    {

        public ProgressBarWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            pbLoad.IsIndeterminate = true;
        }
    }
}
