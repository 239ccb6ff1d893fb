using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public partial class NotifierController
    {
        /// <summary>
        /// SelectedObjectControllerManager makes this controller for the three notifier nodes; any other node is
        /// refused as CheckSelectedObject refuses it.
        /// </summary>
        private void checkSelectedObject()
        {
            if (SelectedObject.Type != DisplayableObjectType.NotifierControl1
                && SelectedObject.Type != DisplayableObjectType.NotifierControl2
                && SelectedObject.Type != DisplayableObjectType.NotifierControl3)
            {
                CheckSelectedObject(DisplayableObjectType.NotifierControl1);
            }
        }
    }
}
