using global::System;
using global::System.Threading.Tasks;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.System.Configuration.Contracts
{
    /// <summary>
    /// The scheduled recording page's controller (General/ScheduledRecordingController), as its settings node uses it:
    /// the editor it binds, whether zones were edited, and apply/cancel of those edits.
    /// </summary>
    public interface IScheduledRecordingController : IDisposable
    {
        IScheduledRecordingView View { get; set; }

        EditingStatus EditingStatus { get; }

        event EventHandler EditingStatusChanged;

        Task ApplyChanges();

        void CancelChanges();
    }
}
