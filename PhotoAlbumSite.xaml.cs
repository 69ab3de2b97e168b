/*
 * Builds the album page: it downloads data.xml, parses it into an ImageFolder tree and hands that
 * tree to the main menu, the image list and the viewer. Menu clicks and keys go through
 * ExecAction, which picks an action by the menu element's name. The actions are contact, full
 * screen, the menu layout cycle, or showing a top-level folder. CurrentImageFolder keeps the list,
 * the viewer and the description panel in step. m_displayedImageFolder is the image on show, and
 * m_currentFolder is the folder listed. The layout cycles through four states by resizing grid
 * rows and the list column.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using MySilverlightAlbum.Data;
using MediaSiteTemplate;
using System.Windows.Browser;

namespace MySilverlightAlbum
{
    public partial class PhotoAlbumSite : UserControl
    {
        /// <summary>
        /// Bound through DataContext = this via CurrentControlHelp.
        /// </summary>
        private const string HELP_TEXT = "[Mouse Wheel] - Zoom In/Out | [Click] - Zoom In | [Alt + Click] - Zoom Out | [Mouse Move] - Scrool image";
        private const int HIDE_MENU_DURATION = 500;

        private const int MAIN_MENU_ROW_HEIGHT  = 26;
        private const int HELP_ROW_HEIGHT       = 14;
        private const int DESCRIPT_ROW_HEIGHT   = 200;

        private const int LIST_COL_WIDTH        = 54;

        /// <summary>
        /// Current layout of the menus; ToggleMenus moves it to the next state.
        /// </summary>
        private MenuToggleState m_toggleState   = MenuToggleState.ShowAll;
        private ImageFolder m_currentFolder;
        private ImageFolder m_root;
        /// <summary>
        /// Folder whose image is on screen; it may differ from m_currentFolder when a folder
        /// without its own image is listed.
        /// </summary>
        private ImageFolder m_displayedImageFolder;

        public PhotoAlbumSite()
        {
            InitializeComponent();
            // The control is its own data context, so XAML can bind properties such as
            // CurrentControlHelp.
            DataContext             = this;
     
            mainMenu.Action         += OnMainMenuAction;
            imageList.ImageSelected += OnImageSelected;
            KeyDown                 += OnKeyDown;

            // Loading is asynchronous, so m_root stays null until OnDataReadCompleted runs.
            StartDataDownload();
        }

        private void OnImageSelected(object sender, RoutedEventArgs e)
        {
            // ImageList passes the selected item's DataContext as the sender, so it is an
            // ImageFolder.
            ImageFolder folder = (ImageFolder)sender;

            imageViewer.ImageUrl = folder.Location;
            imageDescription.DataContext = folder;
        }
        
        public ImageFolder CurrentImageFolder
        {
            get
            {
                return m_currentFolder;
            }
            set
            {
                m_currentFolder = value;
                
                if (value != null)
                {
                    if (string.IsNullOrEmpty(m_currentFolder.Location))
                    {
                        //empty picture currently displayed so switch to the first available
                        if (m_currentFolder.Children.Count > 0  && !string.IsNullOrEmpty(m_currentFolder.Children[0].Location))
                        {
                            // For a folder without its own image, its first child is shown when
                            // that child has a location; otherwise the previous image stays on
                            // screen.
                            m_displayedImageFolder      = m_currentFolder.Children[0];
                            imageViewer.ImageUrl        = m_displayedImageFolder.Location;
                        }
                    }
                    else
                    {
                        m_displayedImageFolder      = m_currentFolder;
                        imageViewer.ImageUrl        = m_currentFolder.Location;
                    }
                }
                // A null value clears the list, while the description keeps the previously
                // displayed folder.
                imageList.CurrentFolder = value;
                imageDescription.DataContext = m_displayedImageFolder;
            }
        }

        public string CurrentControlHelp
        {
            get
            {
                return HELP_TEXT;
            }
        }

        void OnMainMenuAction(object sender, RoutedEventArgs e)
        {
            // The name of the clicked element inside the menu selects the action.
            ExecAction(((FrameworkElement)e.OriginalSource).Name);
        }

        private void ExecAction(string action)
        {
            switch (action)
            {
                case "contact":
                    // Builds a mailto link from the root folder's MailTo value with a fixed
                    // subject.
                    HtmlPage.Window.Navigate(new Uri("mailto:" + m_root.MailTo + "?subject=RE: YOUR PHOTOS"));
                    break;

                case "fullscreen":
                    ToggleFullScreen();
                    break;

                case "togglemenu":
                    ToggleMenus();
                    break;

                default:
                    // Any other name is treated as the Id of a top-level folder; only the root's
                    // direct children are searched.
                    ImageFolder rootFolder = m_root.Children.Find(action);

                    // Show root bookmark, if menu item wasn't found
                    //
                    if (rootFolder != null)
                    {
                        CurrentImageFolder = rootFolder;
                    }
                    else
                    {
                        CurrentImageFolder = m_root;
                    }

                    break;
            }

            // Focus goes back to the viewer after every action.
            imageViewer.Focus();
        }

        private void ToggleMenus()
        {
            // The states cycle as ShowAll → HideDescription → HideListDescription → HideAll →
            // ShowAll.
            switch (m_toggleState)
            {
                case MenuToggleState.ShowAll:
                    m_toggleState               = MenuToggleState.HideDescription;
                    menuRow.Height              = new GridLength(MAIN_MENU_ROW_HEIGHT);
                    helpRow.Height              = new GridLength(HELP_ROW_HEIGHT);
                    descriptionRow.Height       = new GridLength(0);
                    listColumn.Width            = new GridLength(LIST_COL_WIDTH);
                    break;

                case MenuToggleState.HideAll:
                    m_toggleState           = MenuToggleState.ShowAll;
                    menuRow.Height          = new GridLength(MAIN_MENU_ROW_HEIGHT);
                    helpRow.Height          = new GridLength(HELP_ROW_HEIGHT);
                    descriptionRow.Height   = new GridLength(DESCRIPT_ROW_HEIGHT);
                    listColumn.Width        = new GridLength(LIST_COL_WIDTH);
                    break;

                case MenuToggleState.HideDescription:
                    m_toggleState           = MenuToggleState.HideListDescription;

                    menuRow.Height          = new GridLength(MAIN_MENU_ROW_HEIGHT);
                    helpRow.Height          = new GridLength(HELP_ROW_HEIGHT);
                    descriptionRow.Height   = new GridLength(0);
                    listColumn.Width        = new GridLength(0);
                    
                    break;

                // Reached from HideListDescription (or any other state) and collapses every row
                // and the list column to zero.
                default:
                    m_toggleState           = MenuToggleState.HideAll;

                    menuRow.Height          = new GridLength(0);
                    helpRow.Height          = new GridLength(0);
                    descriptionRow.Height   = new GridLength(0);
                    listColumn.Width        = new GridLength(0); 
                    break;
            }
        }

        void OnKeyDown(object sender, KeyEventArgs e)
        {
            // The keypad + and − zoom; Escape toggles full screen and Enter cycles the menu layout
            // through ExecAction, which also refocuses the viewer.
            if (e.Key == Key.Add)
            {
                imageViewer.ZoomIn();
            }
            else if (e.Key == Key.Subtract)
            {
                imageViewer.ZoomOut();
            }
            else if (e.Key == Key.Escape)
            {
                ExecAction("fullscreen");
            }
            else if (e.Key == Key.Enter)
            {
                ExecAction("togglemenu");
            }
        }

        private void ToggleFullScreen()
        {
            if (Application.Current.Host.Content.IsFullScreen)
            {
                Application.Current.Host.Content.IsFullScreen = false;
            }
            else
            {
                Application.Current.Host.Content.IsFullScreen = true;
            }

            // Re-places the image without resizing it, since the visible area changes with the
            // mode.
            imageViewer.Center();
        }

        private void StartDataDownload()
        {
            WebClient client = new WebClient();
            client.OpenReadCompleted += OnDataReadCompleted;
            // The path is resolved against the application's location when relative.
            client.OpenReadAsync(new Uri("data.xml", UriKind.RelativeOrAbsolute));
        }

        private void OnDataReadCompleted(object sender, OpenReadCompletedEventArgs args)
        {
            ImageFolder root;

            // On cancel or error the root stays null, so the menu gets no document and the list is
            // cleared.
            if (!args.Cancelled && args.Error == null)
            {
                XDocument document;
                // The stream is disposed once the XML is loaded into memory.
                using (Stream stream = args.Result)
                {
                    document        = XDocument.Load(stream);
                }
                root                = ImageFolder.FromXElement(document.Root);

                if (root.Children.Count > 0)
                {
                    // Starts the first top-level folder's download before the menu and list are
                    // set up.
                    imageViewer.ImageUrl = root.Children[0].Location;
                }

                mainMenu.Document = root;
            }
            else
            {
                root = null;
            }

            m_root               = root;
            // The root normally has no location of its own, so the setter shows its first child if
            // that child has one.
            CurrentImageFolder   = root;

            imageViewer.Focus();
        }
    }
}
