using System.Collections.Generic;
using System.Web.Mvc;
using DRAREREX.Reporting.Plugin.Resources;

namespace DRAREREX.Reporting.Plugin.Helpers
{
    /// <summary>
    /// Упрощает работу с ориентациями.
    /// </summary>
    public static class OrientationHelper
    {
        /// <summary> Ключ в подсовываемых данных. </summary>
        public const string VIEWDATA_KEY = "Orientations";
        /// <summary> Ключ в ресурсах. </summary>
        public const string RESOURCES_KEY = "Orientation";

        public const string LANDSCAPE = "Landscape";
        public const string PORTRAIT = "Portrait";

        /// <summary> Определяет, портретна ли ориентация? </summary>
        /// <returns>Возвращает ИСТИНА - в случае, если ориентация портретная или она не определена.</returns>
        public static bool IsPortrait(this string orientation)
        {
            return string.IsNullOrEmpty(orientation) || PORTRAIT == orientation;
        }

        public static IEnumerable<SelectListItem> GetOrientationViewData(string orientation)
        {
            return new[]
            {
                new SelectListItem { Value = PORTRAIT, Text = PluginResources.OrientationPortrait, Selected = IsPortrait(orientation) },
                new SelectListItem { Value = LANDSCAPE, Text = PluginResources.OrientationLandscape, Selected = LANDSCAPE == orientation }
            };
        }
    }
}
