using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.CustomUIA;
using DRAREREX.Framework.UI.WinFormControls.WebBrowserControl;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// Class to visualize grid or map for preview
    /// </summary>
    public partial class ExportPrintPreview : Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ExportPrintPreview()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Property to set url
        /// </summary>
        public string Url
        {
            set
            {
                // Loading starts as soon as the value is set. There is no getter.
                _webBrowser.Load(value);
            }
        }

        private void ExportPrintPreview_Load(object sender, EventArgs e)
        {
            // Localized caption set on Load, replacing the designer text.
            Text = StringResources.ExportPrint_Preview;
        }
    }
}
