/*
 * A Silverlight control that lists the children of an image folder and scrolls the list from the
 * pointer's height. It opens a hover preview popup kept inside the host area and raises a
 * selection event carrying the clicked item's data. The panel and scroll viewer are captured on
 * their Loaded events, and scrolling does nothing until both are set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using MySilverlightAlbum.Data;

namespace MediaSiteTemplate
{
    public partial class ImageList : UserControl
    {
        public ImageList()
        {
            InitializeComponent();
        }

        private double m_yOffset = 0;

        // mouse wheel support
        private void OnScrollMouseWheel(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(this);
            // The pointer's height is turned into a fraction of this control: y=150 in a 300-high
            // control gives 0.5.
            m_yOffset = p.Y / ActualHeight;
            ScrollToOffset();
        }

        private void ScrollToOffset()
        {
            // The range is the panel height minus the visible height: 0.5 with a 1000-high panel
            // scrolls to 350.
            if (m_panel != null && m_scroll != null)
                m_scroll.ScrollToVerticalOffset(m_yOffset * (m_panel.ActualHeight - ActualHeight));
        }

        const int POPUP_MARGIN = 20;
        private ImageFolder m_current = null;
        public ImageFolder CurrentFolder
        {
            set
            {
                m_current = value;
                // The list is rebound to the folder's Children, so the value must not be null.
                this.imageList.ItemsSource = value.Children;
            }
            get
            {
                return m_current;
            }
        }

        RoutedEventHandler m_handler;
        public event RoutedEventHandler ImageSelected
        {
            add { m_handler += value; }
            remove { m_handler -= value; }
        }
        private void OnImageSelected(object sender, MouseButtonEventArgs e)
        {
            if (m_handler != null)
            {
                // Handlers receive the clicked element's DataContext, the bound item, as sender
                // instead of the element.
                m_handler(((FrameworkElement)sender).DataContext, e);
            }
        }
        private StackPanel m_panel = null;
        private void OnStackPanelLoaded(object sender, RoutedEventArgs e)
        {
            m_panel = sender as StackPanel;
        }
        private ScrollViewer m_scroll = null;
        private void OnScrollViewerLoaded(object sender, RoutedEventArgs e)
        {
            m_scroll = sender as ScrollViewer;
        }

        private void Image_MouseEnter(object sender, MouseEventArgs e)
        {
            // The position is set only while the popup is closed; MouseLeave closes it again.
            if (!imagePopup.IsOpen)
            {
                Point p = e.GetPosition(m_scroll);
                double maxHeight = Application.Current.Host.Content.ActualHeight;

                // The popup is clamped to stay above the host's bottom edge: host 600, popup 200,
                // pointer 450 gives 650 > 580, so the offset becomes 380.
                if (p.Y + popupBorder.Height > maxHeight - POPUP_MARGIN)
                {
                    imagePopup.VerticalOffset = maxHeight - popupBorder.Height - POPUP_MARGIN;
                }
                else
                {
                    imagePopup.VerticalOffset = p.Y;
                }
                imagePopup.DataContext = (sender as Image).DataContext;
                imagePopup.IsOpen = true;
            }
        }

        private void Image_MouseLeave(object sender, MouseEventArgs e)
        {
            imagePopup.IsOpen = false;
        }
    }
}
