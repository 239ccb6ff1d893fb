/*
 * Wraps a detector engine as a node in the configuration tree and keeps track of detectors created
 * through its builder, so they can be marked as new and deleted again on cancel. Each
 * DetectorCreated event from the builder records the new detector's id. A child counts as new when
 * a recorded id ends with the detector prefix plus that child's name. Apply clears the recorded
 * ids, applies the children first, and then saves the engine settings and the unit if they
 * changed. Cancel deletes the recorded detectors, reloads the settings and the unit, and clears
 * the visual element flag.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Configuration.Controllers.Detectors.Descriptors;
using garvito.ngp.BusinessLayer;
using Drarerex.Ngp.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects
{
	public class DetectorEngineConfigurableObject : BaseConfigurableObject<IDetectorEngine>, IConfigurableObjectWithVisualElement
	{
		/// <summary>
		/// Ids are matched by suffix, so a recorded id ending in "detector.Door" matches a child
		/// detector named "Door".
		/// </summary>
		private const string DETECTOR_PREFIX = "detector.";
		private readonly DetectorEngineTypeDescriptor _descriptor;
		private readonly ISettings _detectorEngineSettings;
		private bool _isVisualElementModified;
		private readonly DetectorEngineDetectorBuilder _builder;
		/// <summary>
		/// Holds the ids from DetectorCreated events since the last apply or cancel; cancel deletes
		/// the detectors they identify.
		/// </summary>
		private readonly IList<string> _createdDetectors;
		/// <summary>
		/// Holds only the most recent id; it is empty until the builder reports a creation.
		/// </summary>
		private string _lastAddedDetector;

		public DetectorEngineConfigurableObject(IDetectorEngine businessObject)
			: base(businessObject, businessObject.DisplayId, businessObject.Name, DisplayableObjectType.DetectorEngine)
		{
			Guard.ArgumentNotNull(businessObject, "businessObject");
			_detectorEngineSettings = businessObject.GetSettings();
			Descriptor = _descriptor = DetectorEngineTypeDescriptor.Create(_detectorEngineSettings, businessObject.Unit.GetEmbeddedVisualElement(),
				businessObject.Unit == null ? null : businessObject.Unit.VisualElements);
			ImageListSubKey = businessObject.TypeName;
			_createdDetectors = new List<string>();
			_builder = new DetectorEngineDetectorBuilder(businessObject);
			// This subscription is the only thing that fills _createdDetectors and
			// _lastAddedDetector.
			_builder.DetectorCreated += builder_DetectorCreated;
			_lastAddedDetector = string.Empty;
		}

		public ContextMenu CreateDetectorRequest()
		{
			return _builder.CreateDetectorRequest();
		}

		public override void UpdateDescriptors()
		{
			_descriptor.EmbeddedVisualElement = BusinessObject.Unit.GetEmbeddedVisualElement();
			base.UpdateDescriptors();
		}

		public override bool IsStarted
		{
			get
			{
				try
				{
					// An engine whose IsActivated throws NotImplementedException is reported as
					// not started rather than failing.
					return BusinessObject.IsActivated;
				}
				catch (NotImplementedException)
				{
					return false;
				}
			}
		}

		public override void AddChild(IConfigurableObject configurableObject)
		{
			base.AddChild(configurableObject);

			// A child added after a builder creation may be that detector, so the status is
			// recomputed; hasNewDetector also marks matching children ChangedNew.
			if (hasNewDetector())
			{
				UpdateEditingStatus();
			}
		}

		public bool IsDetectorNew(IDetector2 detector)
		{
			// Returns false while nothing has been created; otherwise this is a suffix match
			// against the latest id only.
			return _lastAddedDetector != string.Empty && _lastAddedDetector.EndsWith(DETECTOR_PREFIX + detector.Name);
		}

		protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
		{
			// Once this clears, detectors created so far stop counting as new and a later cancel
			// will not delete them.
			_createdDetectors.Clear();

			await ApplyChangesForChildren(progressTracker);

			// The engine itself cannot be removed: the attempt is logged as a failure and the
			// state goes back to Normal.
			if (CurrentState == ConfigurableObjectState.Removing || CurrentState == ConfigurableObjectState.RemovedNew)
			{
				Guard.LogAndFail("[DetectorEngineConfigurableObject] Attempts to remove detector engine.");
				CurrentState = ConfigurableObjectState.Normal;
			}
			else if (CurrentState == ConfigurableObjectState.Normal)
			{
				try
				{
					// Exceptions are registered, not rethrown, so the flag reset and descriptor
					// refresh below still run.
					if (_detectorEngineSettings.IsPersistent && _detectorEngineSettings.IsModified)
					{
						Log.Debug("[DetectorEngineConfigurableObject]: Save detector engine settings {0}", BusinessObject.Name);
						_detectorEngineSettings.Save();
					}
					if (_isVisualElementModified)
					{
						Log.Debug("[DetectorEngineConfigurableObject]: Save detector engine unit settings {0}", BusinessObject.Name);
						BusinessObject.Unit.Save();
					}
				}
				catch (Exception ex)
				{
					Guard.RegisterException(ex, "[DetectorEngineConfigurableObject] Can't apply changes for detector engine.");
				}
			}

			// Reset whether or not saving succeeded; the refresh then picks up the unit's current
			// embedded visual element.
			setVisualElementModifyingStatus(false);

			UpdateDescriptors();
		}

		public override void CancelChanges()
		{
			CurrentState = ConfigurableObjectState.Normal;
			// Must run while the recorded ids are still present, because it uses them to find the
			// children to delete and then clears them.
			remodeDetectors();

			try
			{
				if (_detectorEngineSettings.IsPersistent)
				{
					Log.Debug("[DetectorEngineConfigurableObject]: Update detector engine settings {0}", BusinessObject.Name);
					_detectorEngineSettings.Update();
				}
				if (BusinessObject.Unit != null)
				{
					Log.Debug("[DetectorEngineConfigurableObject]: Update detector engine unit settings {0}", BusinessObject.Name);
					BusinessObject.Unit.Load();
				}
			}
			catch (Exception ex)
			{
				Guard.RegisterException(ex, "[DetectorEngineConfigurableObject]: Can't cancel changes");
			}

			setVisualElementModifyingStatus(false);

			base.CancelChanges();
		}

		private void remodeDetectors()
		{
			// If one delete fails, the error is registered and the loop goes on; the ids are
			// cleared even when some deletes failed.
			IList<IDetector2> createdDetectors = getCreatedDetector();
			foreach (IDetector2 detector in createdDetectors)
			{
				try
				{
					BusinessObject.Detectors.Delete(detector);
				}
				catch (Exception ex)
				{
					Guard.RegisterException(ex, "[DetectorEngineConfigurableObject] Can not remove detector from engine.");
					CurrentState = ConfigurableObjectState.Normal;
				}
			}

			_createdDetectors.Clear();
		}

		public void OnVisualElementChanged()
		{
			setVisualElementModifyingStatus(true);
		}

		protected override void ProcessNewDisplayName(string newDisplayName)
		{
			if (NamingService != null)
				DisplayName = NamingService.GetDisplayName(BusinessObject);
		}

		protected override EditingStatus HasChanges()
		{
			EditingStatus result = base.HasChanges();

			// Because && binds tighter than ||, a flagged visual element counts as a change even
			// when the settings are not persistent.
			if (_detectorEngineSettings.IsPersistent && _detectorEngineSettings.IsModified || _isVisualElementModified)
			{
				result |= EditingStatus.Changed;
			}

			return result;
		}

		public override void UpdateChildCreationAvailability()
		{
			var detectorEngine = BusinessObject;

			// A null business object turns detector creation off.
			bool curCreationAbility = detectorEngine != null && detectorEngine.IsDetectorCreationAllowed();
			SetChildCreationAvailability(DisplayableObjectType.Detector, curCreationAbility);
		}

		private bool hasNewDetector()
		{
			// Skips the scan of the children when nothing has been recorded.
			if (_createdDetectors.Count <= 0)
				return false;

			return getCreatedDetector().Count > 0;
		}

		/// <summary>
		/// Besides collecting matches, this sets each matching child's state to ChangedNew.
		/// </summary>
		private IList<IDetector2> getCreatedDetector()
		{
			IList<IDetector2> createdDetectors = new List<IDetector2>();

			foreach (IConfigurableObject configurableObject in Children)
			{
				var detector = configurableObject.BusinessObject as IDetector2;
				if (detector == null)
					continue;

				if (_createdDetectors.Any(uid => uid.EndsWith(DETECTOR_PREFIX + detector.Name)))
				{
					createdDetectors.Add(detector);
					configurableObject.CurrentState = ConfigurableObjectState.ChangedNew;
				}
			}

			return createdDetectors;
		}

		private void setVisualElementModifyingStatus(bool isModified)
		{
			_isVisualElementModified = isModified;
			UpdateEditingStatus();
		}

		private void builder_DetectorCreated(object sender, DataEventArgs<string> e)
		{
			// e.Data is the created detector's id, and it is stored before the status is
			// recomputed so HasChanges sees it.
			_lastAddedDetector = e.Data;
			_createdDetectors.Add(e.Data);
			UpdateEditingStatus();
		}
	}
}
