using System.ComponentModel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    /// <summary>
    /// Grid with preview exposed as IIoDeviceChannelControl. All behaviour comes from
    /// GridWithPreview; this class only adds the designer container.
    /// </summary>
    public class IoDeviceChannelControl : GridWithPreview, IIoDeviceChannelControl
    {
        #region Methods

        public IoDeviceChannelControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        // ReSharper disable once InconsistentNaming
        private IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion

        #endregion
    }
}
