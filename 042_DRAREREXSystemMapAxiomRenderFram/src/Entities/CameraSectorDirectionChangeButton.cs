/*
 * A camera sector change button that can also be dragged, and shows the rotate cursor from the
 * resource manager once it is built.
 */
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility.DependencyInjector;


namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal class CameraSectorDirectionChangeButton : CameraSectorChangeButton, ICameraSectorDirectionChangeButton, IDraggable
    {
        public CameraSectorDirectionChangeButton(MapScene scene) : base(scene)
        {
            Cursor = ServiceLocator.GetInstance<IResourceManager>().Cursors.Rotate;
        }
    }
}
