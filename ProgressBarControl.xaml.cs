using System.Windows.Controls;

namespace MySilverlightAlbum
{
    public partial class ProgressBarControl : UserControl
    {
        private int m_progress;

        public ProgressBarControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Percent done, 0 to 100, as DownloadProgressEventArgs.Progress gives it. The bar fills
        /// that share of Width: 40 of a control 50 wide fills 20.
        /// </summary>
        public int Progress
        {
            get
            {
                return m_progress;
            }
            set
            {
                m_progress          = value;
                progressBar.Width   = Width * value / 100;
            }
        }
    }
}
