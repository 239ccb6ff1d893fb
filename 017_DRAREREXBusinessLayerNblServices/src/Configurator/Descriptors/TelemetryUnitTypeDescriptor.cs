/*
 * Describes a telemetry unit in the configurator and manages its tracker child units. Each tracker
 * that is not marked for removal becomes an extra property-grid entry, and tracker editing
 * statuses are folded into this unit's own status. Adding or removing a tracker child, or flipping
 * its IsRemoving flag, rebuilds those tracker entries in the shared PropertiesCache. A lazily
 * built stream publishes the sorted cameras linked to the current trackers. Trackers are created
 * from a factory template, and their pending changes are saved or cancelled together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Norvivio.Bl.Primitive;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class TelemetryUnitTypeDescriptor :
		DeviceComponentUnitTypeDescriptor,
		ITelemetryUnitTypeDescriptor,
		IUnitPropertyDescriptorFactoryMethod,
		IDynamicProperties
	{
		/// <summary>
		/// Lazy, so the camera pipeline and its Cleanup subscription are set up only when
		/// LinkedCameras is first read.
		/// </summary>
		readonly Lazy<IObservable<ISortedChangeSet<DisplayNameValue<string>, string>>> _linkedCameras;

		/// <summary>
		/// Recomputed from Units on every access and still includes trackers flagged IsRemoving, so
		/// callers filter as needed.
		/// </summary>
		IEnumerable<ITrackerUnitTypeDescriptor> _trackers => Units.OfType<ITrackerUnitTypeDescriptor>();

		public TelemetryUnitTypeDescriptor(
			IConfigUnit configUnit, string domain, Norvivio.Bl.Config.EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
			: base(configUnit, domain, displayMode, parent)
		{
			_linkedCameras = new Lazy<IObservable<ISortedChangeSet<DisplayNameValue<string>, string>>>(createLinkedCamerasObservable);

			// AutoRefresh re-emits when a tracker's IsRemoving toggles, so marking a tracker for
			// removal also rebuilds the tracker properties, not just adding or removing children.
			Cleanup.Add(
				WhenUnitsChanged(unit => unit.Type == UnitType.Tracker)
					.AutoRefresh(unit => unit.IsRemoving)
					.Subscribe(_ => updateTrackerProperties()));
		}

		/// <inheridoc/>
		public IObservable<ISortedChangeSet<DisplayNameValue<string>, string>> LinkedCameras => _linkedCameras.Value;

		/// <inheridoc/>
		public bool IsTagNTrackCalibrationCompleted => _trackers.Where(tracker => !tracker.IsRemoving).All(tracker => tracker.IsCalibrationCompleted);

		protected override void BuildExtraProperties(List<PropertyDescriptor> properties)
		{
			base.BuildExtraProperties(properties);

			// One descriptor per live tracker; the handler re-syncs that entry's error state
			// whenever the tracker's editing status changes.
			foreach (var tracker in _trackers.Where(unit => !unit.IsRemoving))
			{
				var propertyDescriptor = new TrackerPropertyDescriptor(tracker.DataSource, tracker, true);

				((ISupportEditingStatus)tracker).EditingStatusChanged += (sender, args) => updateEditingStatusOfTrackerProperty(propertyDescriptor);

				properties.Add(propertyDescriptor);
			}
		}

		protected override EditingStatus HasChanges()
		{
			var result = base.HasChanges();

			// Invalid wins outright; otherwise every tracker's status, including removing ones, is
			// OR-combined into the base result.
			return result == EditingStatus.Invalid ? result : _trackers.Aggregate(result, (current, unit) => current | unit.EditingStatus);
		}

		public async Task<ITrackerUnitTypeDescriptor> CreateTrackerAsync(ICameraAdapter camera)
		{
			// The root for this unit's Domain supplies both the configuration service and name
			// unqualification.
			var root = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(Domain);
			// The factory returns a template tracker config under this unit's Uid; the fresh GUID
			// gives it its own identity.
			var configUnit = await root.ConfigurationService.ListFactoryAsync(Uid, UnitType.Tracker).ConfigureAwait(false);

			configUnit.Uid = Guid.NewGuid().ToString();

			var dataSource = camera.GetVmdaSourceForAnalytics().Name;

			// A camera without an analytics source cannot back a tracker, so creation stops before
			// any unit exists.
			if (dataSource is null)
			{
				throw new InvalidOperationException($"Cannot create tracker for camera {camera.Name}. There are no any available vmda source.");
			}

			// The source name is stored relative to the root, not fully qualified.
			dataSource = root.Unqualify(dataSource).ToString();

			// First throws if the template lacks a DataSource property.
			var dataSourceProperty = configUnit.Properties.First(p => (PropertyName)p.Id == PropertyName.DataSource);

			dataSourceProperty.Value = dataSource;

			// The new tracker starts from a fresh CalibrationInfo instead of whatever the template
			// held.
			var emptyCalibration = new CalibrationInfo();

			var emptyCalibrationProperty = configUnit.Properties.First(p => (PropertyName)p.Id == PropertyName.CalibrationInfo);

			emptyCalibrationProperty.Value = emptyCalibration;

			var tracker = root.ConfigurationService.CreateUnit(configUnit, this).As<ITrackerUnitTypeDescriptor>();

			tracker.SetCamera(camera.Name);

			// Properties are rebuilt right here, so the returned tracker already has its grid
			// entry.
			UpdateChildren(updater => updater.AddOrUpdate(tracker));
			updateTrackerProperties();

			return tracker;
		}

		/// <inheridoc/>
		public ITrackerUnitTypeDescriptor GetTrackerByCamera(string cameraName)
			=> _trackers.FirstOrDefault(tracker => tracker.Camera.Value?.Name == cameraName);

		/// <inheridoc/>
		public void CancelTagNTrackChanges()
		{
			// Snapshot taken because RemoveChildren changes Units while the two passes below run.
			var trackers = _trackers.ToList();

			// Remove new trackers
			RemoveChildren(trackers.Where(unit => unit.IsCreating));

			// Cancel changes for other trackers
			trackers.Where(unit => !unit.IsCreating).ForEach(unit =>
				{
					// Existing trackers revert their edits and are un-marked for removal.
					unit.ResetProperties();
					unit.IsRemoving = false;
				});
		}

		/// <inheridoc/>
		public void SaveTagNTrackChanges()
		{
			// Saves every tracker, including those flagged IsRemoving.
			_trackers.ForEach(unit => unit.Save());
		}

		IObservable<ISortedChangeSet<DisplayNameValue<string>, string>> createLinkedCamerasObservable()
		{
			// Keyed by camera name, so two trackers on the same camera yield a single entry.
			var cache = new SourceCache<ICameraAdapter, string>(camera => camera.Name);

			bool NotRemoved(IUnitTypeDescriptor unit) => !unit.IsRemoving;

			// SubscribeMany watches each non-removed tracker's Camera stream and refreshes the
			// cache plus raises OnUpdated when a camera is set; the outer subscription refreshes
			// on tracker set changes.
			Cleanup.Add(
				WhenUnitsChanged(unit => unit.Type == UnitType.Tracker)
					.AutoRefresh(t => t.IsRemoving)
					.Filter(NotRemoved, true)
					.SubscribeMany(unit => unit.As<ITrackerUnitTypeDescriptor>().Camera.Where(camera => !camera.IsNullOrEmpty()).Subscribe(camera => { RefreshCameraCache(); OnUpdated(); }))
					.Subscribe(_ => RefreshCameraCache())
		   );

			var comparer = new CameraAdapterComparer();

			// Entries show DisplayIdWithName with Name as value; sorting looks the adapters back
			// up by name and orders them with CameraAdapterComparer.
			return cache.Connect()
				.Transform(camera => new DisplayNameValue<string>(camera.DisplayIdWithName, camera.Name))
				.Sort(new ExpressionComparer<DisplayNameValue<string>>((x, y) => comparer.Compare(cache.Lookup(x.Value).ValueOrDefault(), cache.Lookup(y.Value).ValueOrDefault())), SortOptimisations.IgnoreEvaluates);

			void RefreshCameraCache()
			{
				// The cache is rebuilt from the full tracker list each time rather than patched
				// incrementally.
				var cameras = _trackers.Where(tracker => !tracker.IsRemoving && !tracker.Camera.Value.IsNullOrEmpty()).Select(tracker => tracker.Camera.Value).ToList();

				cache.Edit(updater =>
				{
					// Example: cache holds A and B, trackers now use B and C; A is removed, B
					// updated, C added.
					updater.RemoveKeys(updater.Keys.Except(cameras.Select(camera => camera.Name)).ToList());
					updater.AddOrUpdate(cameras);
				});
			}
		}

		void updateTrackerProperties()
		{
			var removedProperties = PropertiesCache.Items.Where(item => item.WrappedProperty is TrackerPropertyDescriptor);

			var propertyDescriptors = new List<PropertyDescriptor>();

			PropertiesCache.Edit(updater =>
			{
				// Base extras are rebuilt too, so all extra properties are re-added inside one
				// edit.
				BuildExtraProperties(propertyDescriptors);

				foreach (var propertyDescriptor in propertyDescriptors)
				{
					AddObjectProperty(updater, propertyDescriptor);
				}
			});

			// Old tracker wrappers whose Name is absent from the new set are dropped.
			var possiblyRemoved = removedProperties.Except(propertyDescriptors, new ExpressionEqualityComparer<PropertyDescriptor>((p1, p2) => p1.Name == p2.Name)).OfType<PropertyDescriptorWrapper>();

			foreach (var propertyDescriptor in possiblyRemoved)
			{
				PropertiesCache.Remove(propertyDescriptor);
			}

			foreach (var propertyDescriptor in propertyDescriptors)
			{
				updateEditingStatusOfTrackerProperty(propertyDescriptor);
			}

			UpdateEditingStatus();
		}

		void updateEditingStatusOfTrackerProperty(PropertyDescriptor propertyDescriptor)
		{
			// Properties without a wrapper in the cache are ignored.
			if (!TryGetPropertyWrapper(propertyDescriptor, out var wrapper))
				return;

			var trackerDescriptor = ((TrackerPropertyDescriptor)wrapper.WrappedProperty).ExpandableTypeDescriptor.As<TrackerUnitTypeDescriptor>();

			wrapper.EditingStatus = trackerDescriptor.EditingStatus;

			if (wrapper.EditingStatus == EditingStatus.Invalid)
			{
				// An incomplete calibration gets the tag-and-track caption; otherwise the generic
				// error caption is used.
				var errorCaption = trackerDescriptor.IsCalibrationCompleted
					? StringResources.Global_ErrorCaption
					: StringResources.TagNTrackParamsValidationStatus;

				wrapper.SetError(errorCaption, wrapper.GetValue(null));
			}
			else
			{
				wrapper.ResetError();
			}
		}

		#region IDynamicProperties implementation

		/// <summary>
		/// The explicit interface members forward to the base class's acquiring members and events.
		/// </summary>
		bool IDynamicProperties.IsAcquiringDynamicProperties => IsAcquiringDynamicProperties;

		event EventHandler IDynamicProperties.AcquiringDynamicPropertiesStarted
		{
			add => AcquiringDynamicPropertiesStarted += value;
			remove => AcquiringDynamicPropertiesStarted -= value;
		}

		event EventHandler IDynamicProperties.AcquiringDynamicPropertiesEnded
		{
			add => AcquiringDynamicPropertiesEnded += value;
			remove => AcquiringDynamicPropertiesEnded -= value;
		}

		void IDynamicProperties.BeginAcquiringDynamicProperties() => BeginAcquiringDynamicProperties();

		void IDynamicProperties.EndAcquiringDynamicProperties() => EndAcquiringDynamicProperties();

		#endregion
	}
}
