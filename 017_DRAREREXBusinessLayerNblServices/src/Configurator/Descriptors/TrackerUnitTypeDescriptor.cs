/*
 * Descriptor for a tracker unit that hides its data source, calibration and camera-reference
 * properties from the grid and exposes the camera bound to its data source as an observable value.
 * The camera is resolved lazily on the first read of Camera or set explicitly by SetCamera, and
 * both paths share one subscription that feeds _camera on the main thread. Update restarts the
 * lookup when the data source changes, and HasChanges reports a changed unit as invalid until
 * calibration has enough points.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using Norvivio.Bl.Config;
using Norvivio.Bl.Primitive;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Services;
using static DRAREREX.Framework.UI.LocalizableResources.StringResources;
using PropertyDescriptor = Norvivio.Bl.Config.PropertyDescriptor;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public sealed class TrackerUnitTypeDescriptor: UnitTypeDescriptor, ITrackerUnitTypeDescriptor
	{
		private const int REQUIRED_CALIBRATION_POINTS = 6;
		private IDisposable _cameraSubscription;
		private readonly IDomainComponentCollections _domainCollections;

		protected override string[] LoadPropertyNames => new string[]
		{
			PropertyName.DataSource,
			PropertyName.CalibrationInfo,
			PropertyName.PredictionTime,
			PropertyName.TimeBetweenPtzCommands,
			PropertyName.CameraRef,
		};

		/// <summary>
		/// Starts empty; receives values from whichever camera subscription is current and supplies
		/// the display name.
		/// </summary>
		private readonly ObservableValue<ICameraAdapter> _camera = new (null);

		public TrackerUnitTypeDescriptor(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent) : base(configUnit, domain, displayMode, parent)
		{
			DataSource = configUnit.GetPropertyValue<string>(PropertyName.DataSource);
			// Category comes from the first config property, or the default category text when
			// there are none.
			Category = configUnit.Properties.FirstOrDefault()?.Category ?? PropertDescriptorWrapper_CategoryByDefault;
			_domainCollections = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(Domain).DomainComponentCollections;
		}

		public IObservableValue<ICameraAdapter> Camera
		{
			get
			{
				lazyGetCamera();
				return _camera;
			}
		}

		public CalibrationInfo CalibrationInfo
		{
			get => GetPropertyValue<CalibrationInfo>(PropertyName.CalibrationInfo);
			set
			{
				SetPropertyValue(PropertyName.CalibrationInfo, value);
				// Editing status is refreshed after each calibration change, since validity
				// depends on the point count.
				UpdateEditingStatus();
			}
		}

		/// <summary>
		/// A null CalibrationInfo makes the comparison false; for example 5 points gives false and
		/// 6 or more gives true.
		/// </summary>
		public bool IsCalibrationCompleted => CalibrationInfo?.CalibrationPoints.Count >= REQUIRED_CALIBRATION_POINTS;

		public string DataSource { get; private set; }

		public string Category { get; }

		protected override EditingStatus HasChanges()
		{
			var retVal = base.HasChanges();

			// Units being removed are exempt, so deleting an uncalibrated tracker is still
			// reported as Changed.
			if (retVal == EditingStatus.Changed && !IsRemoving && !IsCalibrationCompleted)
			{
				return EditingStatus.Invalid;
			}

			return retVal;
		}

		protected override string GetDisplayNameOrDefault(PropertyDescriptor property) => _camera.Value?.DisplayIdWithName ?? "";

		public void SetCamera(string camera)
		{
			// The old subscription is disposed first so only the newest camera feeds _camera.
			_cameraSubscription?.Dispose();
			_cameraSubscription = _domainCollections.WatchCamera(camera).ObserveOnMain().Subscribe(_camera);
		}

		public override void Update(IConfigUnit configUnit, EUnitDisplayMode displayMode = EUnitDisplayMode.Name)
		{
			var oldDataSource = DataSource;
			base.Update(configUnit, displayMode);
			DataSource = configUnit.GetPropertyValue<string>(PropertyName.DataSource);
			// Only an already started lookup is reset: _camera is cleared to null and a new lookup
			// runs for the new data source; if none had started, the next Camera read starts it.
			if (oldDataSource != DataSource && _cameraSubscription != null)
			{
				_cameraSubscription.Dispose();
				_cameraSubscription = null;
				_camera.OnNext(null);
				lazyGetCamera();
			}
		}

		protected override void CreateAttributes(PropertyDescriptor property, List<Attribute> attributes)
		{
			base.CreateAttributes(property, attributes);
			
			// These three properties are marked not browsable, so the property grid hides them.
			if (((PropertyName)property.Id).In(PropertyName.DataSource, PropertyName.CalibrationInfo, PropertyName.CameraRef))
			{
				attributes.Add(BrowsableAttribute.No);
			}
		}

		private void lazyGetCamera()
		{
			// An existing subscription, from SetCamera or an earlier lookup, makes this a no-op.
			if (_cameraSubscription != null)
			{
				return;
			}

			// The async step finds the first camera for DataSource and returns an observable of
			// its updates; Concat flattens that inner observable so _camera follows the camera. A
			// lookup failure is logged and, like a missing name, yields an empty sequence with no
			// camera.
			_cameraSubscription = Observable.FromAsync(async token =>
												{
													string cameraName = null;
													try
													{
														var cameras = await _domainCollections.GetCamerasByComponentsAsync(DataSource.Yield(), token);
														cameraName = cameras.FirstOrDefault()?.Name;
													}
													catch (Exception e)
													{
														Log.Error(e);
													}
													return cameraName.IsNullOrEmpty() ? Observable.Empty<ICameraAdapter>() : _domainCollections.WatchCamera(cameraName);
												})
											.Concat()
											.ObserveOnMain()
											.Subscribe(_camera);
		}

		#region Implementation of IDynamicProperties

		/// <summary>
		/// Explicit IDynamicProperties members forward straight to the base class implementations.
		/// </summary>
		bool IDynamicProperties.IsAcquiringDynamicProperties => base.IsAcquiringDynamicProperties;

		event EventHandler IDynamicProperties.AcquiringDynamicPropertiesStarted
		{
			add => base.AcquiringDynamicPropertiesStarted += value;
			remove => base.AcquiringDynamicPropertiesStarted -= value;
		}

		event EventHandler IDynamicProperties.AcquiringDynamicPropertiesEnded
		{
			add => base.AcquiringDynamicPropertiesEnded += value;
			remove => base.AcquiringDynamicPropertiesEnded -= value;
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
