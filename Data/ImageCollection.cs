/*
 * Holds image folders as an observable collection; Find returns the first folder whose Id equals
 * the given id, otherwise null.
 */
using System.Collections.ObjectModel;

namespace MySilverlightAlbum.Data
{
    public class ImageCollection : ObservableCollection<ImageFolder>
    {
        public ImageFolder Find(string id)
        {
            foreach(ImageFolder item in Items)
            {
                if (item.Id == id)
                {
                    return item;
                }
            }

            return null;
        }
    }
}
