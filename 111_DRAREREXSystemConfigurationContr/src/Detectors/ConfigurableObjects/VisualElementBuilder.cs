/*
 * Creates visual elements on a detector from a menu choice. When a MenuItem whose Tag holds an
 * element factory is clicked, the detector builds an element of that type. The element is kept as
 * LastCreatedElement and announced through VisualElementCreated.
 */
using System;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.Utility;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects
{
    public class VisualElementBuilder
    {
        private readonly IDetector2 _detector;

        public VisualElementBuilder(IDetector2 detector)
        {
            _detector = Guard.ArgumentNotNull(detector, "detector");
        }

        public IVisualElement LastCreatedElement { get; private set; }
      
        public event DataEventHandler<IVisualElement> VisualElementCreated;

        private void visualElementTypeMenuItem_Click(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item == null)
            {
                return;
            }

            IUnitCollectionItemFactory itemFactory = item.Tag as IUnitCollectionItemFactory;
            if (itemFactory == null)
            {
                return;
            }

            // Overwritten on every click that carries a factory, so a null result also clears the
            // previously created element; the event is raised only for non-null results.
            LastCreatedElement = _detector.CreateVisualElementWithType(itemFactory);
            if (LastCreatedElement != null)
            {
                VisualElementCreated.Call(this, LastCreatedElement);
            }
        }
    }
}
