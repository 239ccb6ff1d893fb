/*
 * Describes the devices dialog's host control and its camera table. IHostControl is a grid with a
 * waiting state, video source rows in a BindingList and table visibility. It also covers server
 * log actions (dropping logs, level selection, setting the level), the server component's state
 * and a coloured notice. IHostVideoSourceDescriptor is one table row: each column carries a
 * localizable display name key, and BusinessObject is marked to sort ascending.
 * IHostVideoSourceTable shows the same rows, a waiting state and the server name, and asks for a
 * camera search.
 */
using System;
using System.ComponentModel;

using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility;

using DRAREREX.Framework.BaseUtils.Logging;

using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Services;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public interface IHostControl : IGridControl
    {
        IHostVideoSourceTable CamerasPropertiesTable { get; }

        void SetWaitingForDataState();

        /// <summary>
        /// BindingList raises ListChanged on edits, so a grid bound to it follows rows added or
        /// removed later.
        /// </summary>
        void SetVideoSourceData(BindingList<IHostVideoSourceDescriptor> data);

        void SetTablesVisibility(bool visibility);

        event EventHandler DropServerLogsClicked;
        
        event EventHandler LogLevelServerSelectedItemChanged;

        void UpdateServerLogLevel(LogLevel logLevel);
        
        void UpdateServerComponentState(bool isActivate);

        /// <summary>Shows a notice (a title and its text) under the host's properties; red marks a fault.</summary>
        void SetNotification(string title, string text, System.Drawing.Color color);
    }

    public interface IHostVideoSourceDescriptor
    {
        [LocalizableDisplayName("Global_Name")]
        [SortDirection(ListSortDirection.Ascending)]
        HostVideoSource BusinessObject { get; }

        [LocalizableDisplayName("CameraTableBuilder_Ip")]
        string Address { get; }

        [LocalizableDisplayName("CameraTableBuilder_Vendor")]
        string Vendor { get; }
        
        [LocalizableDisplayName("CameraTableBuilder_Model")]
        string Model { get; }

        [LocalizableDisplayName("GeoLocation")]
        string GeoLocation { get; }

        [LocalizableDisplayName("CameraTableBuilder_Azimuth")]
        string Azimuth { get; }

        [LocalizableDisplayName("CamerasPropertiesTable_StreamQuality")]
        string VideoStream { get; }

        [LocalizableDisplayName("CameraTableBuilder_FrameRate")]
        string FrameRate { get; }

        [LocalizableDisplayName("CameraTableBuilder_Resolution")]
        string Resolution { get; }
    }

    public interface IHostVideoSourceTable
    {
        event EventHandler SearchCamerasRequested;

        void SetWaitingForDataState();

        void SetData(BindingList<IHostVideoSourceDescriptor> data);
        
        void SetServerName(string serverName);
    }
}
