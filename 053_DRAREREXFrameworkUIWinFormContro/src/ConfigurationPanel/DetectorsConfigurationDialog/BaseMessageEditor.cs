/*
 * Lets message editors close the PopUpContainer hosting them; when the editor's parent is not a
 * PopUpContainer, CloseContainer does nothing.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog
{
    public class BaseMessageEditor : BaseEditor
    {
        #region Final view helpers

        protected void CloseContainer()
        {
            var popUp = Parent as PopUpContainer;

            if (popUp != null)
            {
                popUp.Close();
            }
        } 

        #endregion
    }
}
