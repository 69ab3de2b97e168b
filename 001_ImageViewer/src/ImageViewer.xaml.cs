namespace ImageViewer
{
    using System;
    using System.Windows.Controls;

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
                return (string)this.image.GetValue(Image.SourceProperty).ToString();
            }

            set
            {
                // Value must be an absolute address; new Uri throws on null or relative strings.
                this.image.SetValue(Image.SourceProperty, new Uri(value));
            }
        }
    }
}
