/*
 * Property descriptor that exposes a unit type descriptor as an expandable visual-element
 * property, with category, converter, display name and description attributes fixed at
 * construction.
 */
using System;
using System.ComponentModel;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using static DRAREREX.Framework.UI.LocalizableResources.StringResources;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class VisualElementPropertyDescriptor : UnitPropertyDescriptor
	{
		public VisualElementPropertyDescriptor(string name, string description, IUnitTypeDescriptor visualElement, bool isReadOnly, int? uniqueIndex = null)
			: base(
				name,
				visualElement,
				visualElement.GetType(),
				isReadOnly
                )
		{
			// With uniqueIndex 2 the display name is the localized text followed by two tab
			// characters, so each index yields a different string; without an index the text is
			// used alone.
			string displayNameString = uniqueIndex.HasValue
				? $"{VisualElementComponent_VisualElementAttribute}{new string('\t', uniqueIndex.Value)}"
				: VisualElementComponent_VisualElementAttribute;
			
			AttributeArray = new Attribute[]
			{
				new CategoryAttribute("VisualElementComponent_CategoryAttribute"),
				new TypeConverterAttribute(typeof(VisualElementTypeConverter)),
				new DisplayNameAttribute(displayNameString),
				new DescriptionAttribute(description)
			};

			ExpandableTypeDescriptor = visualElement;
		}
    }
}
