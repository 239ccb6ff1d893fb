/*
 * A themeable base for the device configuration dialog's panels. It gives subclasses a logger
 * bound to the instance and a header hook they can override. The constructor is protected, so only
 * subclasses create it.
 */
using System.ComponentModel;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    public class BaseConfigurationControl : ThemeableUserControl
    {
        #region Fields

        /// <summary>
        /// A new context-bound logger is built on each access rather than cached.
        /// </summary>
        protected ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

        #endregion

        #region Methods

        protected BaseConfigurationControl()
        { 
        }

        /// <summary>
        /// Does nothing here. The unattached-host override treats a null object the same as any
        /// object that is not an unattached host.
        /// </summary>
        public virtual void SetHeaderText(IDisplayableObject displayableObject)
        {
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
        }

        #endregion

        #endregion
    }
}
