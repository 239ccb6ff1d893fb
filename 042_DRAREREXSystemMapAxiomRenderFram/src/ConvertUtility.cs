/*
 * Builds a string key from a widget's type and size and, for each child showing an SVG or an
 * image, that image with the child's visibility, enablement and size. Materials and textures use
 * this key as their name, so widgets that render alike resolve to the same resources.
 */
using System.Linq;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal static class ConvertUtility
    {
        public static string WidgetToMaterialName(UniversalWidget widget)
        {
            // For example, a 40 by 20 widget with one visible, enabled 16 by 16 image child
            // "a.png" gives the type name, then "40|20", then "a.png,True,True,16,16".
            return $"{widget.GetType()}" +
                   $"{widget.Width}|{widget.Height}" +
                   widget.Controls.Select(c =>
                   {
                       string image;
                       if (c is SvgWidget svgWidget)
                           image = svgWidget.Image;
                       else if (c is ImageWidget imageWidget)
                           image = imageWidget.Image.IsNullOrEmpty() ? imageWidget.Identity.ToString() : imageWidget.Image;
                       else
                           image = "";
                       if (!image.IsNullOrEmpty())
                           return $"{image},{c.IsVisible},{c.IsEnabled}," +
                                  $"{c.Width},{c.Height}";
                       // Children without an image add an empty entry to the joined list.
                       return "";
                   }).JoinToString("|", false);
        }
    }
}
