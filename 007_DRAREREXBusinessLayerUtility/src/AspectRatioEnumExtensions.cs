/*
 * Maps an aspect ratio type to its localized menu label. Ratio gives the keep-ratio text and Fill
 * gives the fill text. Every other value falls to the default label, so no input throws.
 */
using static Norvivio.Bl.Layout.VideoParameters.Types;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.Utility
{
    public static class AspectRatioEnumExtensions
    {
        public static string GetLocalizedText(this EAspectRatioType aspectRatioType)
        {
            switch (aspectRatioType)
            {
                case EAspectRatioType.Ratio:
                    {
                        return StringResources.MenuItem_AspectRatio_KeepRatio;
                    }
                case EAspectRatioType.Fill:
                    {
                        return StringResources.MenuItem_AspectRatio_Fill;
                    }
                default:
                    {
                        return StringResources.MenuItem_AspectRatio_Default;
                    }
            }
        }
    }
}
