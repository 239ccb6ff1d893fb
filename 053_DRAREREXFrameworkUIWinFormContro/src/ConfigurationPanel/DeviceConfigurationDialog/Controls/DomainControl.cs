using System;
using System.Drawing;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    /// <summary>
    /// Domain control representation
    /// </summary>
    public partial class DomainControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        public DomainControl()
        {
            // Placeholder texts like "[Domain name]" set by the designer are replaced with
            // localized strings only outside design mode.
            InitializeComponent();
            if (!DesignMode)
            {
                setupControls();
            }
        }

        /// <summary>
        /// Raises the BackColorChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // The read-only serial box follows the control's background, so it reads as a label
            // rather than an input. The designer copies BackColor only once, so later changes must
            // be passed on here.
            _boxSerialNumber.BackColor = BackColor;
        }

        /// <summary>
        /// Set text for domains keys expiration date
        /// </summary>
        public string KeyExpiredText
        {
            set  
            {
                _keyExpired.Text = value;
            }
        }

        /// <summary>
        /// Domain name
        /// </summary>
        public System.Windows.Forms.TextBox DomainName
        {
            // Exposes the box itself, so callers read and write its Text directly.
            get { return _boxDomainName; }
        }

        /// <summary>
        /// HID selector
        /// </summary>
        public System.Windows.Forms.TreeView HIDTreeView
        {
            get { return _treeView; }
        }

        /// <summary>
        /// Serial number
        /// </summary>
        public System.Windows.Forms.TextBox SerialNumber
        {
            get { return _boxSerialNumber; }
        }

        private void setupControls()
        {
            _groupBox.HeaderTextFont =
                DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(8.25f, System.Drawing.FontStyle.Regular,
                    System.Drawing.GraphicsUnit.Point, (byte)1);
            _groupBox.InnerPanel.Level = 1;

            _labelDomainName.Text = StringResources.EnterNewDomainName_Text;

            _labelSerialNumber.Text = StringResources.HostTypeDescriptor_LicenceSerialNumber;
            // Applies the same background as OnBackColorChanged, for the case where no change
            // event is raised after construction.
            _boxSerialNumber.BackColor = BackColor;
        }
    }
}
