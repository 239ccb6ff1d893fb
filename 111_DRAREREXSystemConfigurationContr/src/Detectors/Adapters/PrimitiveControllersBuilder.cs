/*
 * Collects the primitive controllers for one detector. The constructor stores the detector,
 * read-only flag, controls factory, 2D and 3D primitive views and configurable object as read-only
 * properties. Build then passes this builder to four PrimitiveCreator subclasses. They read those
 * properties and append controllers to one shared list, in the order line, mask, rectangle,
 * related zones. A null detector yields an empty list and runs no creator.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.System.Configuration.Controllers.Detectors.Adapters;
using DRAREREX.System.Contracts;
using System.Collections.Generic;
using IPrimitiveView = DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.IPrimitiveView;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Configuration.Controllers.Detectors.Builders;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.System.Configuration.Contracts.Detectors;
using Norvivio.Bl.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using IRectanglePrimitive = DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive.IRectanglePrimitive;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
    public class PrimitiveControllersBuilder
    {
        /// <summary>
        /// The creators read the properties below through their Builder reference. They are fixed
        /// at construction, so a builder serves exactly one detector and one set of views.
        /// </summary>
        public IDetectorUnitTypeDescriptor Detector { get; }
        public bool IsReadonly { get; }
        public IUIControlsFactory Factory { get; }
        public IPrimitiveView PrimitiveView { get; }
        public IPrimitiveView PrimitiveView3D { get; }
        public IConfigurableObject ConfigurableObject { get; }

        public PrimitiveControllersBuilder(IDetectorUnitTypeDescriptor detector, bool isReadonly, IUIControlsFactory factory, IPrimitiveView primitiveView, IPrimitiveView primitiveView3D, IConfigurableObject configurableObject)
        {
            Detector = detector;
            IsReadonly = isReadonly;
            Factory = factory;
            PrimitiveView = primitiveView;
            PrimitiveView3D = primitiveView3D;
            ConfigurableObject = configurableObject;
        }

        public List<IPrimitiveController> Build()
        {
            List<IPrimitiveController> primitives = new List<IPrimitiveController>();

            // Returning early here keeps the creators from dereferencing a null Detector, for
            // example when they read Detector.TypeName.
            if (Detector == null) return primitives;

            var creators = new List<PrimitiveCreator>()
            {
                new LineCreator(this),
                new MaskCreator(this),
                new RectangleCreator(this),
                new RelatedZonesCreator(this),
            };

            // The creators run in list order and all add to the same list, so that order decides
            // the order of the returned controllers.
            creators.ForEach(creator => creator.Create(primitives));

            return primitives;
        }
    }
}
