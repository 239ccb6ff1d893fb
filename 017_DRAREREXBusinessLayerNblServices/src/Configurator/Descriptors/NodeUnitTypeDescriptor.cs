/*
 * Describes a node (host) unit for the configurator on top of the shared unit descriptor. It marks
 * detector unit types as unacceptable, prefers the name over the id for display, files its
 * properties under a host category, and can reset itself to a stripped, deaccepted unit with no
 * children.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class NodeUnitTypeDescriptor : UnitTypeDescriptor, INodeUnitTypeDescriptor
	{
		public NodeUnitTypeDescriptor(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent = null)
			: base(configUnit, domain, displayMode, parent)
		{
		}

		protected override UnitType[] UnacceptableUnitTypes => UnitType.Detectors;

		public override string DisplayIdWithName
		{
			// A non-empty DisplayName is returned alone, without the id; DisplayId is used only
			// when the name is null or empty.
			get { return string.IsNullOrEmpty(this.DisplayName) ? DisplayId : DisplayName; }
		}

		public void ResetNodeUnit()
		{
			// The replacement keeps the unit's identity (uid, type, configured id and name) but
			// carries no other data and is marked deaccepted.
			var nodeUnit = new ConfigUnit()
			{
				DisplayId = this.ConfigDisplayId,
				DisplayName = this.ConfigDisplayName,
				Stripped = true,
				Type = this.Type,
				Uid = Uid,
				Status = EUnitStatus.DEACCEPTED
			};
			Update(nodeUnit, EUnitDisplayMode.P_Null);
			RemoveChildren(Units);
		}

		protected override void CreateAttributes(Norvivio.Bl.Config.PropertyDescriptor property, List<Attribute> attributes)
		{
			base.CreateAttributes(property, attributes);
			// The "1. " prefix puts this category ahead of others when categories are sorted by
			// name.
			attributes.Add(new CategoryAttribute("1. " + StringResources.DeviceConfigurableObjectFactory_Host));
		}

		#region IDynamicProperties interface members

		/// <summary>
		/// These explicit interface members pass straight through to the base class
		/// implementations.
		/// </summary>
		bool IDynamicProperties.IsAcquiringDynamicProperties => base.IsAcquiringDynamicProperties;

		event EventHandler IDynamicProperties.AcquiringDynamicPropertiesStarted
		{
			add { base.AcquiringDynamicPropertiesStarted += value; }
			remove { base.AcquiringDynamicPropertiesStarted -= value; }
		}

		event EventHandler IDynamicProperties.AcquiringDynamicPropertiesEnded
		{
			add { base.AcquiringDynamicPropertiesEnded += value; }
			remove { base.AcquiringDynamicPropertiesEnded -= value; }
		}

		void IDynamicProperties.BeginAcquiringDynamicProperties()
		{
			base.BeginAcquiringDynamicProperties();
		}

		void IDynamicProperties.EndAcquiringDynamicProperties()
		{
			base.EndAcquiringDynamicProperties();
		}

		#endregion
	}
}
