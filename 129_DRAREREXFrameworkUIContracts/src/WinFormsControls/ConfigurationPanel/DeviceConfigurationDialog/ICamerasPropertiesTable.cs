/*
 * View contract for a camera properties table that can be put into a waiting state, filled with a
 * DataTable, and raise a camera search request.
 */
using System;
using System.Data;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public interface ICamerasPropertiesTable
    {
        void SetWaitingForDataState();
        void SetData(DataTable table);

        event EventHandler SearchCamerasRequested;
    }
}
