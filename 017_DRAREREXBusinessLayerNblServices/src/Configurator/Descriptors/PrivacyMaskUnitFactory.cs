/*
 * Builds a new privacy mask Unit and sets its mask type property to the given type, which defaults
 * to Rectangle.
 */
using Norvivio.Bl.Config;
using static Norvivio.Bl.Settings.GDPRSettings.Types;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Utility;
using JetBrains.Annotations;
using Norvivio.Bl.Settings;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class PrivacyMaskUnitFactory : BaseUnitFactory, IPrivacyMaskUnitFactory
	{
		public PrivacyMaskUnitFactory(IConfigUnit configUnit) : base(configUnit)
		{
		}


		public Unit Create([CanBeNull] EPrivacyMaskType maskType = EPrivacyMaskType.Rectangle)
		{
			return CreateUnitWithProperties((property, unitProperty) =>
			{
				if (property.Id == DRAREREX.Framework.UI.Utility.PropertyName.PrivacyMaskType)
				{
					// The enum is stored as its integer value. The callback returns true only for
					// the mask type property.
					unitProperty.ValueInt32 = (int)maskType;
					return true;
				}
				return false;
			});
		}
	}
}
