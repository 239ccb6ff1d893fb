using System;
using System.Windows.Forms;
using DynamicData;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView
{
    /// <summary>
    /// Filter bar over the discovered devices: the template cameras to choose from, and a drop
    /// target for CSV files.
    /// </summary>
    public interface IFoundDeviceFilter
    {
        event DataEventHandler<ITemplateItem> TemplateSelected;

        event DragEventHandler CSVDragDrop;

        event DragEventHandler CSVDragEnter;

        void SetTemplates(IObservable<ISortedChangeSet<ITemplateItem, string>> templates);

        void ClearTemplates();
    }
}
