// Stand-in for AutoUpdater.NET: reads the update XML, compares its <version> with the running
// program's version and offers to open its <url>. It downloads and installs nothing itself.
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;

namespace AutoUpdaterDotNET
{
    public static class AutoUpdater
    {
        public static void Start(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
                    XDocument xml = XDocument.Parse(await http.GetStringAsync(url));
                    Version latest = new Version(xml.Root.Element("version").Value.Trim());
                    string target = xml.Root.Element("url").Value.Trim();
                    Version current = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version;
                    if (latest > current && MessageBox.Show("La version " + latest + " est disponible. Voulez-vous l'ouvrir ?",
                        "Mise à jour", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
                    }
                }
                catch (Exception)
                {
                    // An unreachable address or a bad file is ignored: the program goes on.
                }
            });
        }
    }
}
