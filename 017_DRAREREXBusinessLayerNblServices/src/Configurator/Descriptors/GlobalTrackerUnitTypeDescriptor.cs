/*
 * Describes a global tracker configuration unit that holds a semicolon-separated list of map ids
 * and child source units. MapsIds reads and writes the MapIds property and raises
 * MapCollectionChanged with the parsed ids. The MapIds row stays out of the grid until
 * IsAvailableMapsLoaded is set, and it is shown through GlobalTrackerMapConverter and
 * GlobalTrackerMapsEditor. CaptureChanges removes ids missing from AvailableMaps, so AvailableMaps
 * must be assigned before changes are captured. Save, HasChanges and UpdateSources fold the child
 * source units into saving and editing status.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Protocols;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class GlobalTrackerUnitTypeDescriptor : UnitTypeDescriptor, IGlobalTrackerUnitTypeDescriptor, IUnitTypeDescriptor, IBaseObjectDescriptor, ICustomTypeDescriptor, ISupportEditingStatus, INotifyPropertyChanged, IDisposable, IUnitPropertyDescriptorFactoryMethod, IFriendlyNamedObject, ITraversable, IDynamicProperties
	{
		/// <summary>
		/// Raised after each MapsIds assignment, carrying the ids parsed from the new value.
		/// </summary>
		public event DataEventHandler<IEnumerable<Guid>> MapCollectionChanged;

		public string MapsIds
		{
			get
			{
				// A missing value reads as an empty string, never null.
				return GetPropertyValue<string>(DRAREREX.Framework.UI.Utility.PropertyName.MapIds) ?? string.Empty;
			}
			set
			{
				SetPropertyValue(DRAREREX.Framework.UI.Utility.PropertyName.MapIds, value);
				// The value is stored before the event fires. Select is deferred, so the string is
				// parsed each time a handler enumerates the ids.
				CallHelper.Call(this, MapCollectionChanged, value.SplitBySeparator(";").Select(Guid.Parse));
			}
		}

		/// <summary>
		/// Keys are the map ids that CaptureChanges keeps; any other id is dropped on capture.
		/// </summary>
		public IDictionary<Guid, string> AvailableMaps { get; set; }

		/// <summary>
		/// While false, AddObjectProperty leaves the MapIds row out of the property set.
		/// </summary>
		public bool IsAvailableMapsLoaded { get; set; }

		protected override string[] LoadPropertyNames
		{
			get
			{
				return new string[] { DRAREREX.Framework.UI.Utility.PropertyName.MapIds };
			}
		}

		public GlobalTrackerUnitTypeDescriptor(IConfigUnit configUnit, string domain, Norvivio.Bl.Config.EUnitDisplayMode displayMode, IUnitTypeDescriptor parent) :
			base(configUnit, domain, displayMode, parent)
		{
		}

		public void UpdateSources(IGlobalTrackerSourceUnitTypeDescriptor gtSource, bool addSource)
		{
			// When adding, an existing child whose non-empty Source occurs inside gtSource.Source
			// is reused. For example, "cam1" matches "cam1/x", so that child is un-marked for
			// removal instead of adding a duplicate.
			if (addSource)
			{
				IGlobalTrackerSourceUnitTypeDescriptor standardSource = Units.OfType<IGlobalTrackerSourceUnitTypeDescriptor>()
					.FirstOrDefault(s => { return !string.IsNullOrEmpty(s.Source) && gtSource.Source.Contains(s.Source); });
				if (standardSource == null)
				{
					UpdateChildren(updater =>
					{
						updater.AddOrUpdate(gtSource);
					});
				}
				else
				{
					standardSource.IsRemoving = false;
				}
			}
			else
			{
				// A source still being created is removed outright. A persisted one is only
				// flagged IsRemoving and stays among the children.
				if (gtSource.IsCreating)
				{
					UpdateChildren(updater =>
					{
						updater.Remove(gtSource);
					});
				}
				else
				{
					gtSource.IsRemoving = true;
				}
			}
			// Recomputed after either branch so the status reflects the added, removed or flagged
			// source.
			UpdateEditingStatus();
		}

		public override void Save()
		{
			base.Save();
			// The unit's own properties are saved first, then each child source unit.
			Units.OfType<IGlobalTrackerSourceUnitTypeDescriptor>().ForEach(unit =>
			{
				unit.Save();
			});
		}

		public override void ResetProperties()
		{
			// Drops the cached TypeDescriptor metadata for this instance before the base rebuilds
			// the properties.
			TypeDescriptor.Refresh(this);
			base.ResetProperties();
		}

		protected override void AddObjectProperty(DynamicData.ISourceUpdater<PropertyDescriptorWrapper, DRAREREX.Framework.UI.Utility.PropertyName> updater, PropertyDescriptorWrapper objectProperty)
		{
			if (objectProperty.Name == DRAREREX.Framework.UI.Utility.PropertyName.MapIds && !IsAvailableMapsLoaded)
			{
				return;
			}
			base.AddObjectProperty(updater, objectProperty);
		}

		protected override void CreateAttributes(Norvivio.Bl.Config.PropertyDescriptor property, List<Attribute> attributes)
		{
			base.CreateAttributes(property, attributes);

			if (property.Id == DRAREREX.Framework.UI.Utility.PropertyName.MapIds)
			{
				attributes.Add(new TypeConverterAttribute(typeof(GlobalTrackerMapConverter)));
				attributes.Add(new EditorAttribute(typeof(GlobalTrackerMapsEditor), typeof(UITypeEditor)));
			}
		}
		protected override void CaptureChanges(Norvivio.Bl.Config.ChangeConfigRequest request)
		{
			var mapIds = MapsIds.SplitBySeparator(";");
			// For example, with MapsIds "A;B" and only A in AvailableMaps, "A" is stored before
			// the base captures the request. Intersect keeps the order of MapsIds and removes
			// duplicate ids.
			if (mapIds.Any(id =>
			{
				return !AvailableMaps.ContainsKey(Guid.Parse(id));
			}))
			{
				var existingMaps = mapIds.Select(Guid.Parse).Intersect(AvailableMaps.Keys)
										 .Select(id => id.ToString()).JoinToString(";");
				SetPropertyValue(DRAREREX.Framework.UI.Utility.PropertyName.MapIds, existingMaps);
			}
			base.CaptureChanges(request);
		}

		protected override DRAREREX.Framework.UI.Utility.EditingStatus HasChanges()
		{
			var status = base.HasChanges();

			// An Invalid status short-circuits. Otherwise the statuses of the child sources are
			// ORed into this unit's status as flags.
			if (status == DRAREREX.Framework.UI.Utility.EditingStatus.Invalid)
			{
				return status;
			}
			return Units.OfType<IGlobalTrackerSourceUnitTypeDescriptor>().Aggregate(status, (current, unit) =>
			{
				return current | unit.EditingStatus;
			});
		}

		#region IDynamicProperties Members

		bool DRAREREX.BusinessLayer.Contracts.Configuration.IDynamicProperties.IsAcquiringDynamicProperties
		{
			get
			{
				return base.IsAcquiringDynamicProperties;
			}
		}

		event EventHandler DRAREREX.BusinessLayer.Contracts.Configuration.IDynamicProperties.AcquiringDynamicPropertiesStarted
		{
			add { base.AcquiringDynamicPropertiesStarted += value; }
			remove { base.AcquiringDynamicPropertiesStarted -= value; }
		}

		event EventHandler DRAREREX.BusinessLayer.Contracts.Configuration.IDynamicProperties.AcquiringDynamicPropertiesEnded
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
