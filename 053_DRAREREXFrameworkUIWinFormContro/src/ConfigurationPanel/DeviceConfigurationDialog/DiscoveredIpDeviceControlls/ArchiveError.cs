using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls
{
    /// <summary>
    /// The notice in the found devices' header that no archive is there to record to, with a link that opens the
    /// archives tab (DiscoveredIpDeviceManager).
    /// </summary>
    public class ArchiveError : UserControl
    {
        private readonly PictureBox _icon = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding(0, 3, 3, 0) };
        private readonly Label _label = new Label
        {
            AutoSize = true,
            Margin = new Padding(0, 5, 3, 0),
            Text = StringResources.DiscoveredIpDeviceManager_NoArchive
        };
        private readonly LinkLabel _link = new LinkLabel
        {
            AutoSize = true,
            Margin = new Padding(0, 5, 3, 0),
            Text = StringResources.DiscoveredIpDeviceManager_GotoArchiveDialog
        };

        public event EventHandler LinkClicked;

        public ArchiveError()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            panel.Controls.AddRange(new Control[] { _icon, _label, _link });
            Controls.Add(panel);
            _link.LinkClicked += (sender, e) => CallHelper.Call(LinkClicked, this);
        }

        public void SetNoArchiveIcon(Image icon)
        {
            _icon.Image = icon;
        }
    }
}
