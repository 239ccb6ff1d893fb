using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.WinFormControls.LicenseTool
{
    /// <summary>
    /// LicenseWizardViewStyle class.
    /// </summary>
    [Serializable]
    public class LicenseWizardViewStyle
    {
        #region properties

        /// <summary>
        /// Description fore color property.
        /// </summary>
        public Color DescriptionForeColor { get; set; }

        /// <summary>
        /// License type fore color property.
        /// </summary>
        public Color LicenseTypeForeColor { get; set; }

        /// <summary>
        /// Header font property.
        /// </summary>
        public Font HeadeFont { get; set; }

        /// <summary>
        /// SubHeader font property.
        /// </summary>
        public Font SubHeaderFont { get; set; }

        /// <summary>
        /// Tick image property.
        /// </summary>
        public string TickImage { get; set; }

        /// <summary>
        /// Fore color of the pages' labels.
        /// </summary>
        public Color ForeColor { get; set; }

        /// <summary>
        /// Flat style of the pages' combo boxes.
        /// </summary>
        public System.Windows.Forms.FlatStyle ComboBoxFlatStyle { get; set; }

        #endregion        
    }
}
