/*
 * Keeps link equipment controls in the equipment view and connects each link view's delete button
 * to a manager-level event. The base manager decides when controllers start and stop.
 * StartController attaches an ILinksView to the equipment view and subscribes to its DeleteClick,
 * and StopController undoes both in reverse order. A delete click is mapped back to the controller
 * whose View is the sender and raised as DeleteLinkRequested for a subscriber to handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.EquipmentMonitor
{
    internal class LinkControllersManager : EquipmentControllersManager
    {
        public LinkControllersManager(IEquipmentView equipmentView, IVerticalContainer linksContainer) :
            base(equipmentView, linksContainer)
        { }

        protected override void AddEquipmentControls(List<IMovableGraphicControl> controls)
        {
            _equipmentView?.SetLinks(controls);
        }

        protected override void RemoveEquipmentControl(IMovableGraphicControl control)
        {
            _equipmentView.RemoveLink(control);
        }

        /// <summary>
        /// Initialized with an empty handler so that raising it with no subscribers does not throw
        /// a NullReferenceException.
        /// </summary>
        public event Action<IEquipmentController> DeleteLinkRequested = a => { };

        protected override void StartController(IEquipmentController controller)
        {
            base.StartController(controller);
            var linksView = controller.View as ILinksView;
            if (linksView != null)
            {
                linksView.Attach(_equipmentView);
                linksView.DeleteClick += onDeleteClick;
            }
        }

        private void onDeleteClick(object sender, EventArgs e)
        {
            var linksView = sender as LinksView;

            if (linksView != null)
            {
                // Matches the sender against each controller's View by reference; if no started
                // controller owns it, nothing is raised.
                var controller = _controllers.FirstOrDefault(x => x.View == linksView);

                if (controller != null)
                {
                    DeleteLinkRequested(controller);
                }
            }
        }

        protected override void StopController(IEquipmentController controller)
        {
            base.StopController(controller);
            var linksView = controller.View as ILinksView;
            if (linksView != null)
            {
                linksView.DeleteClick -= onDeleteClick;
                linksView.Detach(_equipmentView);
            }
        }
    }
}
