/*
 * Creates a script Unit, filling display name, enabled flag, source type, body and path from the
 * arguments. Any other property that has an enum constraint with items and no value yet gets its
 * first enum item.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;
using System.Diagnostics.CodeAnalysis;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class ScriptUnitFactory : BaseUnitFactory, IScriptUnitFactory
	{
		public ScriptUnitFactory(IConfigUnit configUnit) : base(configUnit)
		{

		}

		public Unit Create(string displayName, bool enabled, int sourceType, string body = null, string path = null)
		{
			return CreateUnitWithProperties((property, unitProperty) =>
			{
				if (property.Id == PropertyName.DisplayName)
				{
					unitProperty.Value = displayName;
				}
				else if (property.Id == PropertyName.SourceType)
				{
					unitProperty.Value = sourceType;
				}
				else if (property.Id == PropertyName.Enabled)
				{
					unitProperty.Value = enabled;
				}
				else if (property.Id == PropertyName.Body)
				{
					// The body and path properties are set to null when the caller omits those
					// arguments.
					unitProperty.Value = body;
				}
				else if (property.Id == PropertyName.Path)
				{
					unitProperty.Value = path;
				}
				else
				{
					// To select the default enum value instead of (None), since value in the unitProperty is set previously by the data from Configuration API.
					if (property.EnumConstraint == null || property.EnumConstraint.Items.Count == 0 || unitProperty.Value != null)
					{
						return true;
					}

					// For example, a property constrained to items [X, Y] whose value is still
					// null gets X.
					unitProperty.Value = property.EnumConstraint.Items[0].Value;
				}

				// The callback returns true for every property, whether or not it changed the
				// value.
				return true;
			});
		}
	}
}
