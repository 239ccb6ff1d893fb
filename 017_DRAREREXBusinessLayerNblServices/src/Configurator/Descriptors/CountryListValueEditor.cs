/*
 * Adapts the string-list editor for country lists. It hides the "Not used" entry from the lookup
 * choices and writes it back as the value when nothing is selected, but only if the lookup list
 * offered it.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class CountryListValueEditor : StringListValueEditor
    {
        private const string NOT_USED_KEY = "Not used";

        private bool _shouldAddNotUsedByDefault = false;

        protected override List<Framework.Utility.Pair<string, string>> GetLookupValues(UnitPropertyDescriptor descriptor)
        {
            var values = base.GetLookupValues(descriptor);
            if (values == null)
            {
                _shouldAddNotUsedByDefault = false;
                return values;
            }
            // The flag is the result of Remove, so it is true only when an entry keyed "Not used"
            // was found and removed.
            _shouldAddNotUsedByDefault = values.Remove(values.FirstOrDefault(x => x.First == NOT_USED_KEY));
            return values;
        }

        protected override List<string> TransformToValue(List<string> selectedValues)
        {
            // Relies on GetLookupValues having run first for this instance, because the flag is
            // set there.
            if (selectedValues.Count == 0 && _shouldAddNotUsedByDefault)
            {
                selectedValues.Add(NOT_USED_KEY);
            }
            return selectedValues;
        }

    }
}
