/*
 * Bruker detector types, each with a display name in its Description attribute.
 */
using System.ComponentModel;

namespace Maps.Mineralogy.Plugin.Common
{
    public enum BrukerDetectorType
    {
        [Description("XFlash 6 Series")]
        XFlash6
    }
}
