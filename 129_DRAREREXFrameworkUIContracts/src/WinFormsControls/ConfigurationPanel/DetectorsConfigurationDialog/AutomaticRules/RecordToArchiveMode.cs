using Norvivio.Bl.Config;

using DynamicData.Binding;

using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Services;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules
{
    /// <summary>
    /// Alert behaviour used when an event is recorded to the archive.
    /// </summary>
    public enum RecordToArchiveMode
    {
        RecordAndAlertIfNoActive,
        RecordAndAlert,

        /// <summary>
        /// Records with no alert (the older rules' RecordToArchiveRule only; the macro panel offers the two above).
        /// </summary>
        RecordOnly
    }
}
