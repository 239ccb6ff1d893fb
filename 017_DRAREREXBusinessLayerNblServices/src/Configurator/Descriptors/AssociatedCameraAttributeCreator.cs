/*
 * Adds the editor, editor-settings and type-converter attributes for the associated-camera
 * property when the property is IpServerComponent, so a property grid can offer a camera picker
 * for it.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.AssociatedCamera;
using System.ComponentModel;
using System.Drawing.Design;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class AssociatedCameraAttributeCreator: IAttributesCreator, IObjectDescriptorExtender
	{
		public void AddAttributes(string propertyName, List<Attribute> attributes = null)
		{
			// Any other property name returns at once and leaves the list untouched.
			if (propertyName != PropertyName.IpServerComponent)
			{
				return;
			}

			if (attributes == null)
			{
				attributes = new();
			}

			attributes.AddRange(
				new Attribute[]
				{
					new EditorAttribute(typeof(AssociatedCameraEditor), typeof(UITypeEditor)),
					new AssociatedCameraEditorSettingsAttribute(false, true),
					new TypeConverterAttribute(typeof(AssociatedCameraConverter))
				}
			);
		}
	}
}
