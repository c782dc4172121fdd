/*
 * Sets up the main navigation window: loads its XAML, starts an AutoUpdater.NET check against a
 * remote update feed, then shows the executing assembly version in the title.
 */
using DRARELIA.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using AutoUpdaterDotNET;

namespace DRARELIA
{
    /// <summary>
    /// Logique d'interaction pour DashboardWindow.xaml
    /// </summary>
    public partial class DashboardWindow : NavigationWindow
    {
        public DashboardWindow()
        {
            InitializeComponent();

            AutoUpdater.Start("https://updates.example/DRARELIA/DRARELIA.xml");

            Title = "Petits Pas Gestion "+Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
