using System.Windows;
using System.Windows.Controls;
using PdfiumViewer;
namespace DRARELIA.Reports
{
    /// <summary>
    /// Logique d'interaction pour PDFViewer.xaml
    /// </summary>
    public partial class PDFViewer : Page
    {
    }
}
