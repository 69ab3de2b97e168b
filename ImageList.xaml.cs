/*
 * Shows the children of the current folder in a scrollable list, reports a clicked item through
 * ImageSelected and shows a popup for an image while the pointer is over it. The wheel scrolls the
 * list by where the pointer is on the control, not by the wheel delta. Scrolling only works after
 * the Loaded handlers have stored the inner panel and scroll viewer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using MySilverlightAlbum.Data;

namespace MySilverlightAlbum
{
    public partial class ImageList : UserControl
    {
        private const int POPUP_MARGIN = 20;

        /// <summary>
        /// Fraction of the control's height where the pointer was at the last wheel event, 0 at the
        /// top and 1 at the bottom.
        /// </summary>
        private double m_yOffset            = 0;
        
        private ImageFolder m_current;
        private StackPanel m_panel;
        private ScrollViewer m_scroll;

        public event RoutedEventHandler ImageSelected;

        public ImageList()
        {
            InitializeComponent();
        }

        private void OnScrollMouseWheel(object sender, MouseEventArgs e)
        {
            Point relativePosition  = e.GetPosition(this);
            m_yOffset               = relativePosition.Y / this.ActualHeight;
            
            ScrollToOffset();
        }

        private void ScrollToOffset()
        {
            if (m_panel != null && m_scroll != null)
            {
                // Maps the fraction onto the scrollable range: a pointer at 300 in a 600-high
                // control gives 0.5, and with a 2000-high panel the offset is 0.5 × (2000 − 600) =
                // 700.
                m_scroll.ScrollToVerticalOffset( m_yOffset * (m_panel.ActualHeight - this.ActualHeight));
            }
        }

        public ImageFolder CurrentFolder
        {
            get
            {
                return m_current;
            }
            set
            {
                m_current                   = value;
                // A null folder clears the list.
                imageList.ItemsSource       = value != null ? value.Children : null;
            }
        }

        private void OnImageSelected(object sender, MouseButtonEventArgs e)
        {
            if (ImageSelected != null)
            {
                // The clicked element's DataContext, the bound item, is passed as the sender, and
                // PhotoAlbumSite casts it to ImageFolder.
                ImageSelected(((FrameworkElement)sender).DataContext, e);
            }
        }

        private void OnStackPanelLoaded(object sender, RoutedEventArgs e)
        {
            m_panel = sender as StackPanel;
        }

        private void OnScrollViewerLoaded(object sender, RoutedEventArgs e)
        {
            m_scroll = sender as ScrollViewer;
        }

        private void Image_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!imagePopup.IsOpen)
            {
                Point relativePosition      = e.GetPosition(m_scroll);
                double browserWindowHeight  = Application.Current.Host.Content.ActualHeight;

                //given the image is inside scroll area, make sure the popup won't flow outside it
                if (relativePosition.Y + popupBorder.Height > browserWindowHeight - POPUP_MARGIN)
                {
                    // Example: with a window 800 high, a popup 300 high and the pointer at 600,
                    // 900 > 780, so the popup is pinned at 800 − 300 − 20 = 480.
                    imagePopup.VerticalOffset = browserWindowHeight - popupBorder.Height - POPUP_MARGIN;
                }
                else
                {
                    imagePopup.VerticalOffset = relativePosition.Y;
                }

                imagePopup.DataContext      = (sender as Image).DataContext;
                imagePopup.IsOpen           = true;
            }
        }

        private void Image_MouseLeave(object sender, MouseEventArgs e)
        {
            imagePopup.IsOpen = false;
        }
    }
}
