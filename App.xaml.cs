/*
 * Starts the application: when Startup fires, the handler makes a new PhotoAlbumSite the root
 * visual.
 */
using System.Windows;

namespace MySilverlightAlbum
{
    public partial class App : Application
    {
        public App()
        {
            Startup += OnStartup;

            InitializeComponent();
        }

        private void OnStartup(object sender, StartupEventArgs e)
        {
            RootVisual = new PhotoAlbumSite();
        }
    }
}
