using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	/// <summary>
	/// Makes the editor property of a unit property for its owner (a unit or volume descriptor), which first adds its
	/// own attributes.
	/// </summary>
	public class UnitPropertyDescriptorFactoryMethod : IUnitPropertyDescriptorFactoryMethod
	{
		/// <param name="owner">The descriptor whose properties are made; it adds its attributes before calling.</param>
		public UnitPropertyDescriptorFactoryMethod(IUnitPropertyDescriptorFactoryMethod owner)
		{
		}

		public global::System.ComponentModel.PropertyDescriptor CreatePropertyDescriptor(Norvivio.Bl.Config.PropertyDescriptor property, List<Attribute> attributes = null)
		{
			return new UnitPropertyDescriptor(property, attributes);
		}
	}
}
