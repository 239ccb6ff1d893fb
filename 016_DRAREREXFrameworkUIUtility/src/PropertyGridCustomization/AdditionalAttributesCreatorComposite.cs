/*
 * Combines several attribute creators into one, so callers get a single merged attribute list for
 * a property.
 */
using System;
using System.Collections.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration;
namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public class AdditionalAttributesCreatorComposite : AdditionalAttributesCreator
    {
        private readonly IEnumerable<AdditionalAttributesCreator> _creators;
        public AdditionalAttributesCreatorComposite(IEnumerable<AdditionalAttributesCreator> creators)
        {
            _creators = creators;
        }

        public override IList<Attribute> CreateAttributesTo(ISettingsProperty property)
        {
            var ret = new List<Attribute>();
            // Creators run in enumeration order, so their attributes appear in that order; an
            // empty sequence yields an empty list.
            foreach (var c in _creators)
            {
                ret.AddRange(c.CreateAttributesTo(property));
            }
            return ret;
        }
    }
}
