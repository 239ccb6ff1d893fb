/*
 * Base for the adapters that turn a detector's visual elements into drawing controllers. The
 * public Create walks the detector's visual-element units, skips those being removed, and calls
 * the protected per-unit Create for each one. Subclasses override that method to append
 * controllers to the shared list, and the base version adds nothing. Subclasses also share the
 * Builder context and a helper that reads a unit's optional primary colour.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Configuration.Controllers.Detectors.Builders;
using DRAREREX.System.Contracts;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
    public abstract class PrimitiveCreator
    {
        protected readonly PrimitiveControllersBuilder Builder;

        protected PrimitiveCreator(PrimitiveControllersBuilder builder)
        {
            Builder = builder;
        }

        /// <summary>
        /// Each unit is cast to IVisualElementUnitTypeDescriptor before the per-unit overload
        /// receives it.
        /// </summary>
        public virtual void Create(List<IPrimitiveController> primitives)
        {
            foreach (IVisualElementUnitTypeDescriptor item in Builder.Detector.GetUnitsOfType(UnitType.VisualElement)
                                                              .Where(unit => !unit.IsRemoving)
                                                              .Cast<IVisualElementUnitTypeDescriptor>())
            {
                Create(item, primitives);
            }
        }

        protected virtual void Create(IVisualElementUnitTypeDescriptor visualElementUnit, List<IPrimitiveController> primitives)
        {
        }

        /// <summary>
        /// Returns Color.Empty when the details lack PrimaryColor or its text is empty; otherwise
        /// returns whatever ColorHelper.TryParseColor yields for that text.
        /// </summary>
        protected Color GetCustomPrimaryColor(IDictionary<string, object> details)
        {
            if (details.TryGetValue((string)PropertyName.PrimaryColor, out var value) && !StringExtensions.IsNullOrEmpty(value.ToString()))
            {
                return ColorHelper.TryParseColor(value.ToString());
            }
            return Color.Empty;
        }
    }
}
