/*
 * Exposes the inner image element's picture as a URL string, converting between text and a bitmap
 * source.
 */
namespace ImageViewer
{
    using System;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;

    public partial class ImageViewer : UserControl
    {
        public ImageViewer()
        {
            // Required to initialize variables
            InitializeComponent();
        }

        public string ImageUrl
        {
            get
            {
                BitmapImage source = this.image.GetValue(Image.SourceProperty) as BitmapImage;
                // A missing source, or one that is not a bitmap, reads back as an empty string.
                return source != null ? source.UriSource.ToString() : string.Empty;
            }

            set
            {
                // The value must be an absolute URI; new Uri throws on null or relative text.
                this.image.SetValue(Image.SourceProperty, new BitmapImage(new Uri(value)));
            }
        }
    }
}
