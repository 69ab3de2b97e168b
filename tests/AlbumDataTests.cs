/*
 * Checks the shipped data.xml, copied beside the test binaries. The root must carry a mail address
 * and title and hold two or three folders, each with two or three photos. Every folder and photo
 * location must name an existing image file, and ImageCollection.Find is checked as well.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MySilverlightAlbum.Data;
using Xunit;

public class AlbumDataTests
{
    /// <summary>
    /// Reads the shipped album as PhotoAlbumSite.OnDataReadCompleted does.
    /// </summary>
    private static ImageFolder LoadAlbum()
    {
        using (Stream stream = File.OpenRead(Path.Combine(AppContext.BaseDirectory, "data.xml")))
        {
            return ImageFolder.FromXElement(XDocument.Load(stream).Root);
        }
    }

    [Fact]
    public void LoadsTheAlbumTreeWithPhotosBesideIt()
    {
        ImageFolder root = LoadAlbum();

        Assert.False(string.IsNullOrEmpty(root.MailTo));
        Assert.False(string.IsNullOrEmpty(root.Title));
        // The root element has no location attribute, so FromXElement leaves the field null.
        Assert.Null(root.Location);
        Assert.InRange(root.Children.Count, 2, 3);

        foreach (ImageFolder folder in root.Children)
        {
            // Folder ids must differ from these action names, since MainMenu names each folder's
            // item by its Id.
            Assert.DoesNotContain(folder.Id, new[] { "contact", "fullscreen", "togglemenu" });
            Assert.False(string.IsNullOrEmpty(folder.Title));
            Assert.False(string.IsNullOrEmpty(folder.Description));
            Assert.InRange(folder.Children.Count, 2, 3);

            // Covers the folder's own location together with each of its photos' locations.
            foreach (ImageFolder item in new[] { folder }.Concat(folder.Children))
            {
                Assert.StartsWith("/photos/", item.Location);
                // Location starts with a slash, so dropping it joins the path onto BaseDirectory:
                // "/photos/a.jpg" becomes BaseDirectory plus "photos/a.jpg".
                Assert.True(File.Exists(AppContext.BaseDirectory + item.Location.Substring(1)), item.Location);
            }
            foreach (ImageFolder photo in folder.Children)
            {
                Assert.False(string.IsNullOrEmpty(photo.Id));
                Assert.False(string.IsNullOrEmpty(photo.Description));
                Assert.Empty(photo.Children);
            }
        }
    }

    [Fact]
    public void FindMatchesOnlyTheIdOfADirectChild()
    {
        ImageFolder root = LoadAlbum();
        ImageFolder last = root.Children[root.Children.Count - 1];

        Assert.Same(last, root.Children.Find(last.Id));
        // ExecAction shows the root for these: a menu action's name and a photo one level down.
        Assert.Null(root.Children.Find("contact"));
        Assert.Null(root.Children.Find(last.Children[0].Id));
    }
}
