/*
 * Describes the detectors dialog's host grid. It can rebuild its controls, show a waiting state,
 * take face and LPR data as DataTables, show or hide those tables, and raise CloudLinkClick, whose
 * tooltip can be set.
 */
using System;
using System.Data;

using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog
{
    public interface IHostInfoControl : IGridControl
    {
        void RecreateControls();
        
        void SetWaitingForDataState();
        
        void SetFaceData(DataTable faceData);
        
        void SetLprData(DataTable lprData);
        
        void SetCloudLinkToolTip(String text);
        
        void SetTablesVisibility(bool visibility);
        
        event EventHandler CloudLinkClick;
    }
}
