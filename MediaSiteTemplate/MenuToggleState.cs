/*
 * Four menu display states, from showing everything to hiding all or only descriptions.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace MediaSiteTemplate
{
    public enum MenuToggleState
    {
        ShowAll = 0,
        HideAll,
        HideListDescription,
        HideDescription,
    };
}
