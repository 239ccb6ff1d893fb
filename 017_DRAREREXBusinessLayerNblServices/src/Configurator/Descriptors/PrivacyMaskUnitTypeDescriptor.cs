/*
 * Describes a privacy mask unit, exposing its name, polygon points and mask type as typed
 * properties over the base property store. Its explicit IDynamicProperties members forward to the
 * base class.
 */
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Config;
using Norvivio.Bl.Primitive;
using static Norvivio.Bl.Primitive.PrivacyMask.Types;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;
using JetBrains.Annotations;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public sealed class PrivacyMaskUnitTypeDescriptor : UnitTypeDescriptor, IPrivacyMaskUnitTypeDescriptor
	{
		public PrivacyMaskUnitTypeDescriptor(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
			: base(configUnit, domain, displayMode, parent)
		{
		}

		protected override IList<PropertyDescriptor> CreateConfigProperties(IConfigUnit configUnit)
		{
			// Uses the unit's own property list when both the unit and the list exist. Otherwise
			// it falls back to the base implementation.
			return configUnit?.Properties?.ToList() ?? base.CreateConfigProperties(configUnit);
		}

		[CanBeNull] public override string DisplayName
		{
			// The display name is backed by the ElementName property, not a separate name field.
			get { return GetPropertyValue<string>(DRAREREX.Framework.UI.Utility.PropertyName.ElementName); }
			set { SetPropertyValue(DRAREREX.Framework.UI.Utility.PropertyName.ElementName, value); }
		}

		public SimplePolygon Points
		{
			get { return GetPropertyValue<SimplePolygon>(DRAREREX.Framework.UI.Utility.PropertyName.PrivacyMask); }
			set { SetPropertyValue(DRAREREX.Framework.UI.Utility.PropertyName.PrivacyMask, value); }
		}

		public MaskType MaskType
		{
			get { return GetPropertyValue<MaskType>(DRAREREX.Framework.UI.Utility.PropertyName.PrivacyMaskType); }
			// The setter writes the mask type as an int and the getter reads it back as MaskType.
			// This matches the factory, which writes the same property through ValueInt32.
			set { SetPropertyValue(DRAREREX.Framework.UI.Utility.PropertyName.PrivacyMaskType, (int)value); }
		}

		#region IDynamicProperties Members

		/// <summary>
		/// Each explicit interface member delegates to the base member of the same name, exposing
		/// it through IDynamicProperties.
		/// </summary>
		bool DRAREREX.BusinessLayer.Contracts.Configuration.IDynamicProperties.IsAcquiringDynamicProperties
		{
			get
			{
				return base.IsAcquiringDynamicProperties;
			}
		}

		event global::System.EventHandler DRAREREX.BusinessLayer.Contracts.Configuration.IDynamicProperties.AcquiringDynamicPropertiesStarted
		{
			add { base.AcquiringDynamicPropertiesStarted += value; }
			remove { base.AcquiringDynamicPropertiesStarted -= value; }
		}

		event global::System.EventHandler DRAREREX.BusinessLayer.Contracts.Configuration.IDynamicProperties.AcquiringDynamicPropertiesEnded
		{
			add { base.AcquiringDynamicPropertiesEnded += value; }
			remove { base.AcquiringDynamicPropertiesEnded -= value; }
		}

		void DRAREREX.BusinessLayer.Contracts.Configuration.IDynamicProperties.BeginAcquiringDynamicProperties()
		{
			base.BeginAcquiringDynamicProperties();
		}

		void DRAREREX.BusinessLayer.Contracts.Configuration.IDynamicProperties.EndAcquiringDynamicProperties()
		{
			base.EndAcquiringDynamicProperties();
		}

		#endregion
	}
}
