/*
 * Supplies the concrete grid for PropertyGridContainer: one ConfigurationPropertyGrid that fills
 * the container. Setting the selected object and refreshing both run between SuspendLayout and
 * ResumeLayout. ResumeLayout sits in finally, so layout resumes even if the grid throws.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public class WindowsPropertyGridContainer : PropertyGridContainer
    {

        private readonly ConfigurationPropertyGrid _grid;
        public WindowsPropertyGridContainer()
        {
            _grid = new ConfigurationPropertyGrid { Dock = DockStyle.Fill };        
            Controls.Add(_grid);
        }


        public override ConfigurationPropertyGrid Grid
        {
            get { return _grid; }
        }

        public override object SelectedObject
        {
            get
            {
                return _grid.SelectedObject;
            }
            // After a new object is assigned, the setter always calls
            // ResetCategoriesAndExpandableProperties, including when the same object is set again.
            set
            {
                SuspendLayout();

                try
                {
                    _grid.SelectedObject = value;
                    ResetCategoriesAndExpandableProperties();
                }
                finally
                {
                    ResumeLayout(true);
                }
            }
        }

        /// <summary>
        /// A plain refresh skips the reset. Passing resetExpandedState as true also calls
        /// ResetCategoriesAndExpandableProperties, as setting SelectedObject does.
        /// </summary>
        public override void RefreshGrid(bool resetExpandedState = false)
        {
            SuspendLayout();
            try
            {
                _grid.Refresh();
                if (resetExpandedState)
                    ResetCategoriesAndExpandableProperties();
            }
            finally
            {
                ResumeLayout(true);
            }
        }
    }
}
