/*
 * Defines a combo box property view for choosing a RecordToArchiveMode, offering RecordAndAlert
 * and RecordAndAlertIfNoActive. The constructor sets the localized caption and registers both
 * items with their enum values as Data. It then calls FillControls.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
  internal class AlertModePropertyView : ComboPropertyView<RecordToArchiveMode>
  {
    public AlertModePropertyView()
    {
      Caption = LocalizableResources.StringResources.MacroMode;
      SetItems(new[]
        {
          new ItemDescription {Text = LocalizableResources.StringResources.AutomaticRule_RecordToArchive_RecordToArchiveMode_RecordAndAlert, Data = RecordToArchiveMode.RecordAndAlert},
          new ItemDescription {Text = LocalizableResources.StringResources.AutomaticRule_RecordToArchive_RecordToArchiveMode_RecordAndAlertIfNoActive, Data = RecordToArchiveMode.RecordAndAlertIfNoActive}
        });
      FillControls();
    }
  }
}
