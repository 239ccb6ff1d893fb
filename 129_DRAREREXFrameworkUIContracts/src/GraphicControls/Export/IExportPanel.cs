/*
 * Adds export-specific requests (cancel, open folder) to the archive progress panel, plus
 * write-only status inputs such as remaining time.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Export {
    public interface IExportPanel : IArchiveActionProgressPanel {
        event EventHandler CancelExportRequest;
        event EventHandler OpenFolderRequest;
        TimeSpan Remaining { set; }
        bool IsProtectInProgress { set; }
        bool IsVideoFragment { set; }
    }
}
