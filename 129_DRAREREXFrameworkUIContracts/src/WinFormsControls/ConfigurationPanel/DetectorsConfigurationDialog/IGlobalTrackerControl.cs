/*
 * Describes a global tracker grid. It adds rows in bulk, updates the current row's editing status
 * and the headers, and raises DetectorSelectionChanged with a string-bool pair.
 */
using System.Collections.Generic;

using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog
{
    public interface IGlobalTrackerControl : IGridControl
    {
        event DataEventHandler<Pair<string, bool>> DetectorSelectionChanged;

        void AddRowsToGridView(IEnumerable<GlobalTrackerRowData> rowsData);
        
        void UpdateEditingStatusInCurrentRow(bool isEdit);

        void UpdateHeaders(IDisplayableObject displayableObject);
    }
}
