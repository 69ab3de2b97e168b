/*
 * A Button subclass whose look comes from the default style keyed to its own type. It exposes
 * title, more-mark, separator and description dependency properties for that style's template to
 * bind to. The three strings default to empty, and the separator defaults to a one-unit right
 * edge.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace MediaSiteTemplate
{
    public class ToolbarMenuItem : Button
    {
        public ToolbarMenuItem()
        {
            // Setting the key to this type makes the theme style for ToolbarMenuItem apply instead
            // of the plain Button style.
            this.DefaultStyleKey = typeof(ToolbarMenuItem);
        }

        public static DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ToolbarMenuItem), new PropertyMetadata(string.Empty));
        public string Title
        {
            set
            {
                SetValue(TitleProperty, value);
            }
            get
            {
                return (string)GetValue(TitleProperty);
            }
        }

        public static DependencyProperty MoreMarkProperty = DependencyProperty.Register("MoreMark", typeof(string), typeof(ToolbarMenuItem), new PropertyMetadata(string.Empty));
        public string MoreMark
        {
            set
            {
                SetValue(MoreMarkProperty, value);
            }
            get
            {
                return (string)GetValue(MoreMarkProperty);
            }
        }

        /// <summary>
        /// Thickness is ordered left, top, right, bottom, so the default draws only a one-unit
        /// right-hand divider.
        /// </summary>
        public static DependencyProperty SeparatorProperty = DependencyProperty.Register("Separator", typeof(Thickness), typeof(ToolbarMenuItem), new PropertyMetadata(new Thickness(0,0,1,0)));
        public Thickness Separator
        {
            set
            {
                SetValue(SeparatorProperty, value);
            }
            get
            {
                return (Thickness)GetValue(SeparatorProperty);
            }
        }

        public static DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(ToolbarMenuItem), new PropertyMetadata(string.Empty));
        public string Description
        {
            set
            {
                SetValue(DescriptionProperty, value);
            }
            get
            {
                return (string)GetValue(DescriptionProperty);
            }
        }
    }
}
