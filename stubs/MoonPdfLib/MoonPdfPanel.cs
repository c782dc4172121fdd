// Stand-in for MoonPdfLib's MoonPdfPanel, the PDF renderer control: it does not render the PDF,
// it only shows the name of the opened file.
using System.IO;
using System.Windows.Controls;

namespace MoonPdfLib
{
    public class MoonPdfPanel : UserControl
    {
        public void OpenFile(string path)
        {
            Content = new TextBlock { Text = Path.GetFileName(path) };
        }
    }
}
