/*
 * Loads one image from a URL and lets the user zoom and pan it with the wheel, clicks and pointer
 * movement. Setting ImageUrl shows a progress bar and starts a download. OnImageOpened sizes the
 * image to its pixel size, centers it and sets m_initialized, and every zoom or pan path does
 * nothing until that flag is set. Each zoom or pan goes through ZoomImage, which scales the size
 * by (1 − delta) and places the image by the pointer's relative position. It then animates the
 * top, left, width and height together in a new storyboard. The storyboard is kept so the next
 * call can end it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Diagnostics;

namespace MySilverlightAlbum
{
    public partial class ImageViewer : UserControl
    {
        private const string ERR_LOAD_FMT   = "Cannot load the selected image:{0}";
        private const string ERR_TITLE      = "Error";

        private const int PROGRESS_WIDTH    = 50;
        private const int PROGRESS_HEIGHT   = 8;

        private const int ANIM_DURATION_MS  = 500;

        /// <summary>
        /// Fraction added or removed per zoom step: ZoomOut scales the size by 0.8, ZoomIn by 1.2.
        /// </summary>
        private const double DEFAULT_ZOOM   = 0.2;
        /// <summary>
        /// Wheel deltas are divided by this, so a delta of 120 gives 0.4 and scales the size by
        /// 0.6.
        /// </summary>
        private const double WHEEL_DEVIDER  = 300d;

        /// <summary>
        /// Pointer position as a fraction of the control's size; it decides which part of an
        /// oversized image stays visible, and 0.5 centers it.
        /// </summary>
        private double m_percOffsetX        = 0.5d;
        private double m_percOffsetY        = 0.5d;
        /// <summary>
        /// Set only after the image opens and reset on every new URL; zoom, pan and pointer
        /// tracking check it so they never act on an image that has no size yet.
        /// </summary>
        private bool m_initialized          = false;

        private BitmapImage m_image;

        private Storyboard m_storyboard;

        private ProgressBarControl m_progress;

        public ImageViewer()
        {
            InitializeComponent();

            MouseWheel      += OnWheel;
            MouseMove       += OnMouseMove ;
            MouseLeftButtonUp += OnLeftMouseUp;
        }

        public void ZoomOut()
        {
            ZoomImage(DEFAULT_ZOOM);
        }

        public void ZoomIn()
        {
            ZoomImage(-DEFAULT_ZOOM);
        }

        public void Center()
        {
            ZoomImage(0);
        }
        public string ImageUrl
        {
            get
            {
                if (m_image != null)
                {
                    // Returns the URI as it was set, which may be relative.
                    return m_image.UriSource.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }

            set
            {
                //remove old event handlers
                if (m_image != null)
                {
                    // Detaching stops a late ImageOpened, ImageFailed or DownloadProgress from the
                    // previous image acting on the new one.
                    m_image.ImageOpened     -= OnImageOpened;
                    m_image.ImageFailed     -= OnImageFailed;
                    m_image.DownloadProgress -= OnDownloadProgress;

                    if (m_progress != null)
                    {
                        // The previous image's progress bar is removed even if its download never
                        // finished.
                        canvas.Children.Remove(m_progress);
                    }
                }

                //remove old image
                m_initialized   = false;
                m_image         = null;

                //start if this is the new image
                if (!string.IsNullOrEmpty(value))
                {
                    m_progress              = new ProgressBarControl();
                    m_progress.Height       = PROGRESS_HEIGHT;
                    m_progress.Width        = PROGRESS_WIDTH;
                    // A fresh progress bar is created for each new URL.
                    canvas.Children.Add(m_progress);

                    // Centered with the canvas's current actual size, so it sits at the top left
                    // if the canvas has not been laid out yet.
                    m_progress.SetValue(Canvas.LeftProperty, (canvas.ActualWidth - m_progress.Width) / 2);
                    m_progress.SetValue(Canvas.TopProperty, (canvas.ActualHeight - m_progress.Height) / 2);

                    m_image         = new BitmapImage(new Uri(value, UriKind.RelativeOrAbsolute));
                    m_image.ImageOpened += OnImageOpened;
                    m_image.ImageFailed += OnImageFailed;
                    m_image.DownloadProgress += OnDownloadProgress;
                }

                // Assigned even when the URL is empty, so the old image is cleared from the
                // display.
                image.SetValue(Image.SourceProperty, m_image );
            }
        }

        private void OnDownloadProgress(object sender, DownloadProgressEventArgs e)
        {
            Debug.Assert(m_progress != null);
            // Progress is reported as an integer percentage.
            m_progress.Progress = e.Progress;
        }

        private void OnLeftMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Updates the pointer fractions first, so the zoom centers on the click.
            UpdateMouseScrollPos(e);

            if (m_initialized)
            {
                // Alt held while clicking zooms out; any other click zooms in.
                if ((Keyboard.Modifiers & ModifierKeys.Alt) > 0)
                {
                    ZoomOut();
                }
                else
                {
                    ZoomIn();
                }
            }
        }

        private void UpdateMouseScrollPos(MouseEventArgs e)
        {
            if (m_initialized)
            {
                Point mousePos      = e.GetPosition(this);
                m_percOffsetY       = mousePos.Y / this.ActualHeight;
                // Example: a pointer at x = 200 in an 800-wide control gives 0.25.
                m_percOffsetX       = mousePos.X / this.ActualWidth;
            }
        }
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            UpdateMouseScrollPos(e);

            if (m_initialized)
            {
                // A zero delta keeps the size and only moves the image, so the view pans with the
                // pointer.
                ZoomImage(0);
            }
        }

        private void OnWheel(object sender, MouseWheelEventArgs e)
        {
            ZoomImage(e.Delta / WHEEL_DEVIDER);
        }

        private void ZoomImage(double delta)
        {
            if (m_initialized)
            {
                if (m_storyboard != null)
                {
                    //stop previous storyboard immediately
                    m_storyboard.SkipToFill();
                    // Ending the old storyboard at its final values lets the new animation start
                    // from where the previous one was heading, instead of jumping back.
                    m_storyboard = null;
                }

                Storyboard sb                   = new Storyboard();
                sb.Duration                     = new Duration(new TimeSpan(0, 0, 0, 0, ANIM_DURATION_MS));
                
                double newWidth         = 
                              Math.Max(0, image.Width * (1 - delta));
                double newHeight        = 
                            Math.Max(0, image.Height * (1 - delta));

                double currentTopPos    = (double)image.GetValue(Canvas.TopProperty);
                double currentLeftPos   = (double)image.GetValue(Canvas.LeftProperty);
                
                // Ignore mouse horizontal offset, if width is less then canvas
                if (newWidth <= ActualWidth)
                {
                    m_percOffsetX   = 0.5;
                }
                // Example: an 800-wide control, a 1600-wide image and the pointer at 0.25 give a
                // left of (800 − 1600) × 0.25 = −200; an image narrower than the control is
                // centered instead.
                double newLeftPos       = (ActualWidth - newWidth) * m_percOffsetX ;

                // Ignore mouse vertical offset, if height is less then canvas
                if( newHeight <= ActualHeight)
                {
                    m_percOffsetY   = 0.5;
                }

                double newTopPos        = (ActualHeight - newHeight) * m_percOffsetY;
                
                

                // All four animations share the storyboard's duration, so position and size change
                // in step.
                AddDoubleAnimation(sb, currentTopPos, newTopPos, image, Canvas.TopProperty);
                AddDoubleAnimation(sb, currentLeftPos, newLeftPos, image, Canvas.LeftProperty);
                AddDoubleAnimation(sb, image.Width, newWidth, image, Image.WidthProperty);
                AddDoubleAnimation(sb, image.Height, newHeight, image, Image.HeightProperty);

                sb.Begin();
                // Kept so the next zoom or pan can end this animation at once.
                m_storyboard                    = sb;
            }
        }

        private void AddDoubleAnimation(Storyboard sb, double from, double to, FrameworkElement fa, DependencyProperty dp)
        {
            DoubleAnimation da          = new DoubleAnimation();
            da.From                     = from;
            da.To                       = to;
            // Each child copies the storyboard's 500 ms, so the storyboard and its children end
            // together.
            da.Duration                 = sb.Duration;

            Storyboard.SetTarget(da, fa);
            Storyboard.SetTargetProperty(da, new PropertyPath(dp));
            sb.Children.Add(da);
        }

        private void OnImageOpened(object sender, RoutedEventArgs e)
        {
            // The image starts at its native pixel size, so a large image first shows larger than
            // the control and is centered.
            image.Height    = m_image.PixelHeight;
            image.Width     = m_image.PixelWidth;

            canvas.Children.Remove(m_progress);

            image.SetValue(Canvas.TopProperty, (ActualHeight - image.Height )/2);
            image.SetValue(Canvas.LeftProperty, (ActualWidth - image.Width) / 2);

            // Zoom and pan are enabled only from here on.
            m_initialized   = true;
        }

        private void OnImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            canvas.Children.Remove(m_progress);

        	// The message includes the URL that failed; the image stays uninitialized, so zoom and
        	// pan stay disabled.
        	MessageBox.Show( string.Format(ERR_LOAD_FMT, ImageUrl), ERR_TITLE, MessageBoxButton.OK);
        }
    }
}
