/*
 * Checks that an archive's color differs from the colors of the other archives under the same
 * host, and suggests a free color. Both public methods collect the sibling archives through
 * getOtherColorables, which skips the validated object itself and any sibling being removed. They
 * then test candidate colors with isReservedColor, and Validate reports the result on the property
 * descriptor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects;

namespace DRAREREX.System.Configuration.Controllers.Archives
{
    public class ArchiveColorValidator
    {
        private readonly IConfigurableObject _configurableObjectToValidate;

        public ArchiveColorValidator(IConfigurableObject configurableObjectToValidate)
        {
            Guard.ArgumentNotNull(configurableObjectToValidate, nameof(configurableObjectToValidate));
            _configurableObjectToValidate = configurableObjectToValidate;
        }

        /// <summary>
        /// Prefers the first known color that no sibling uses and falls back to scanning raw ARGB
        /// values only when every known color is taken.
        /// </summary>
        public Color GetFirstUnusedColor()
        {
            var otherColorables = getOtherColorables();
            var color = ColorHelper.GetKnownColors().FirstOrDefault(knownColor => !isReservedColor(knownColor, otherColorables));
            // FirstOrDefault on the Color struct yields Color.Empty when no known color qualifies,
            // so IsEmpty marks that fallback case.
            if(color.IsEmpty)
            {
                // Starting at -1 makes the first candidate Color.FromArgb(0); the loop then tries
                // 1, 2 and so on until a value matches no sibling.
                var number = -1;
                do
                    color = Color.FromArgb(++number);
                while(isReservedColor(color, otherColorables));
            }
            return color;
        }

        public void Validate(IPropertyDescriptorWrapper propertyDescriptor)
        {
            // The validated object must implement IColorable, otherwise this cast throws.
            var validationColor = ((IColorable)_configurableObjectToValidate).Color;
            if(isReservedColor(validationColor, getOtherColorables()))
            {
                propertyDescriptor.SetError(StringResources.ArchiveConfiguration_IncorrectNewArchiveColorErrorMessageFormat(validationColor), validationColor);
                return;
            }
            propertyDescriptor.ResetError();
        }

        private static bool isReservedColor(Color color, IEnumerable<IColorable> otherColorables) => otherColorables.Any(otherColorable => colorMatch(otherColorable.Color, color));

        /// <summary>
        /// A sibling with no color set reserves nothing, so any number of uncolored archives can
        /// coexist.
        /// </summary>
        private static bool colorMatch(Color otherColor, Color validatedColor) => otherColor != Color.Empty && validatedColor == otherColor;

        private IEnumerable<IColorable> getOtherColorables()
        {
            // Siblings are the children of the nearest host; without one the list is empty and
            // every color counts as free.
            var parent = _configurableObjectToValidate.GetParentOfType(DisplayableObjectType.Host, false);

            if(parent is null)
                return Array.Empty<IColorable>();

            // The Cast cannot fail because isOtherNotRemovedColorable admits only objects that
            // implement IColorable.
            return parent.Children
                .Where(isOtherNotRemovedColorable)
                .Cast<IColorable>();
        }

        private bool isOtherNotRemovedColorable(IConfigurableObject objectToCompare)
        {
            var objectToCompareType = objectToCompare.Type;
            if((objectToCompareType == DisplayableObjectType.Archive || objectToCompareType == DisplayableObjectType.NewArchive) && objectToCompare is IColorable)
                return !checkSameObjectOrRemovedState(objectToCompare);
            return false;
        }

        private bool checkSameObjectOrRemovedState(IConfigurableObject configurableObject) => ReferenceEquals(configurableObject, _configurableObjectToValidate) || configurableObject.CurrentState == ConfigurableObjectState.Removing;
    }
}
