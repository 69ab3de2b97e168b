using System.Xml.Linq;

namespace MySilverlightAlbum.Data
{
    /// <summary>
    /// One node of the album file: the album itself, a folder or a photo. Its attributes give the
    /// fields, and its child elements, whatever their names, become Children in the same order.
    /// </summary>
    public class ImageFolder
    {
        private ImageCollection m_children  = new ImageCollection();

        public string Id { get; private set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        public string Location { get; private set; }
        public string MailTo { get; private set; }

        public ImageCollection Children
        {
            get
            {
                return m_children;
            }
        }

        /// <summary>
        /// A missing attribute leaves its field null.
        /// </summary>
        public static ImageFolder FromXElement(XElement element)
        {
            ImageFolder folder      = new ImageFolder();
            folder.Id               = (string)element.Attribute("id");
            folder.Title            = (string)element.Attribute("title");
            folder.Description      = (string)element.Attribute("description");
            folder.Location         = (string)element.Attribute("location");
            folder.MailTo           = (string)element.Attribute("mailto");

            foreach (XElement child in element.Elements())
            {
                folder.Children.Add(FromXElement(child));
            }

            return folder;
        }
    }
}
