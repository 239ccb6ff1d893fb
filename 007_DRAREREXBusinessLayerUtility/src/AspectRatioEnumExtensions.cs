using Norvivio.Bl.Layout.VideoParameters.Types;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.Utility
{
    public static class AspectRatioEnumExtensions
    {
        public static string GetLocalizedText(this EAspectRatioType aspectRatioType)
        {
            switch (aspectRatioType)
            {
                case EAspectRatioType.EAspectRatioType_AspectRatioFixed:
                    {
                        return StringResources.MenuItem_AspectRatio_KeepRatio;
                    }
                case EAspectRatioType.EAspectRatioType_VideoFillsViewport:
                    {
                        return StringResources.MenuItem_AspectRatio_Fill;
                    }
                // Any other value, including ones added later, falls back to the default label.
                default:
                    {
                        return StringResources.MenuItem_AspectRatio_Default;
                    }
            }
        }
    }
}
