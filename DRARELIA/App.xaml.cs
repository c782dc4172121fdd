using System.Windows;
using Microsoft.Identity.Client;

namespace DRARELIA
{
    /// <summary>
    /// Logique d'interaction pour App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Client id of the application registration used to sign in to the mail account.
        /// </summary>
        private const string ClientId = "00000000-0000-0000-0000-000000000000";

        public static readonly IPublicClientApplication ClientApp = PublicClientApplicationBuilder.Create(ClientId).WithDefaultRedirectUri().Build();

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
