/*
 * Defines a combo box property view for choosing how a camera layout opens, offering eight
 * OpenCameraViewMode values from SELECT through UNMARK. The constructor sets a localized caption
 * and registers each mode as an ItemDescription, with its localized resource string as Text and
 * the enum value as Data.
 */
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
  internal class ViewModePropertyView : ComboPropertyView<OpenCameraViewMode>
  {
    public ViewModePropertyView()
    {
      Caption = LocalizableResources.StringResources.Rules_OpenCameraLayout_ViewMode;
      SetItems(new[]
        {
          new ItemDescription {Text = LocalizableResources.StringResources.Rules_OpenCameraLayout_ViewMode_SELECT, Data = OpenCameraViewMode.SELECT},
          new ItemDescription {Text = LocalizableResources.StringResources.Rules_OpenCameraLayout_ViewMode_ZOOM_IN, Data = OpenCameraViewMode.ZOOM_IN},
          new ItemDescription {Text = LocalizableResources.StringResources.Rules_OpenCameraLayout_ViewMode_ZOOM_OUT, Data = OpenCameraViewMode.ZOOM_OUT},
          new ItemDescription {Text = LocalizableResources.StringResources.Rules_OpenCameraLayout_ViewMode_MAP, Data = OpenCameraViewMode.MAP},
          new ItemDescription {Text = LocalizableResources.StringResources.Rules_OpenCameraLayout_ViewMode_IMMERSION, Data = OpenCameraViewMode.IMMERSION},
          new ItemDescription {Text = LocalizableResources.StringResources.Rules_OpenCameraLayout_ViewMode_ARCHIVE, Data = OpenCameraViewMode.ARCHIVE},
          new ItemDescription {Text = LocalizableResources.StringResources.Rules_OpenCameraLayout_ViewMode_MARK, Data = OpenCameraViewMode.MARK},
          new ItemDescription {Text = LocalizableResources.StringResources.Rules_OpenCameraLayout_ViewMode_UNMARK, Data = OpenCameraViewMode.UNMARK}
        });
      // Called last, once the caption and all eight items are set.
      FillControls();
    }
  }
}
