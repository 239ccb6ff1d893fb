/*
 * Factory that builds a Unit from its config unit, setting the DisplayName property to the given
 * name; the callback returns true for every property.
 */
using System.ComponentModel;
using Norvivio.Bl.Config;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class RealtimeRecognizerExternalUnitFactory: BaseUnitFactory, ITemplateUnitTypeFactory
	{
		public RealtimeRecognizerExternalUnitFactory(IConfigUnit configUnit) : base(configUnit)
		{
		}

		public Unit Create(string displayName)
		{
			return CreateUnitWithProperties(
				(property, unitProperty) =>
				{
					if (property.Id == PropertyName.DisplayName)
					{
						unitProperty.Value = displayName;
					}

					return true;
				}
			);
		}
	}
}
