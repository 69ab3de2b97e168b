using System.Windows;
using System.Windows.Controls;
using MediaSiteTemplate;
using MySilverlightAlbum.Data;

namespace MySilverlightAlbum
{
    public partial class MainMenu : UserControl
    {
        private ImageFolder m_document;

        /// <summary>
        /// Raised by every item's Click, with the clicked item as e.OriginalSource.
        /// </summary>
        public event RoutedEventHandler Action;

        public MainMenu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The album's root folder: each of its folders gets an item named by its Id.
        /// </summary>
        public ImageFolder Document
        {
            get
            {
                return m_document;
            }
            set
            {
                m_document                  = value;

                foreach (ImageFolder folder in value.Children)
                {
                    ToolbarMenuItem item    = new ToolbarMenuItem();
                    item.Name               = folder.Id;
                    item.Title              = folder.Title;
                    item.Description        = folder.Description;
                    item.Click              += OnItemClick;

                    folderPanel.Children.Add(item);
                }
            }
        }

        private void OnItemClick(object sender, RoutedEventArgs e)
        {
            if (Action != null)
            {
                // A Button's Click carries the button itself as OriginalSource.
                Action(this, e);
            }
        }
    }
}
