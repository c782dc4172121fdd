using System.Windows;

namespace DRARELIA
{
    /// <summary>
    /// Logique d'interaction pour App.xaml
    /// </summary>
    public partial class App : Application
    {
         /// <summary>
         /// The context is registered before base.OnStartup runs, so it is already in the factory
         /// when startup continues.
         /// </summary>
         protected override void OnStartup(StartupEventArgs e)
        {
            Model.ObjectFactory.AddSingleton<Model.SQLiteDatabaseContext>();
            base.OnStartup(e);
        }
    }
}
