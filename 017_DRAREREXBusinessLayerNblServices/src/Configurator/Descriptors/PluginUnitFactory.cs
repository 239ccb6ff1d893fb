using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class PluginUnitFactory : BaseUnitFactory, IPluginUnitFactory
	{
		public PluginUnitFactory(IConfigUnit configUnit) : base(configUnit)
		{

		}

		/// <summary>
		/// Fills in the display name, module name and type. Other enum properties with no value get
		/// their first item.
		/// </summary>
		public Unit Create(string displayName, string moduleName, int type)
		{
			return CreateUnitWithProperties((property, unitProperty) =>
			{
				if (property.Id == PropertyName.DisplayName)
				{
					unitProperty.Value = displayName;
				}
				else if (property.Id == PropertyName.ModuleName)
				{
					unitProperty.Value = moduleName;
				}
				else if (property.Id == PropertyName.Type)
				{
					unitProperty.Value = type;
				}
				else
				{
					// To select the default enum value instead of (None), since value in the unitProperty is set previously by the data from Configuration API.
					if (property.EnumConstraint == null || property.EnumConstraint.Items.Count == 0 || unitProperty.Value != null)
					{
						return true;
					}

					unitProperty.Value = property.EnumConstraint.Items[0].Value;
				}

				return true;
			});
		}
	}
}
