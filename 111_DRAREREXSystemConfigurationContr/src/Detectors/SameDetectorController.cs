/*
 * Drives a detector settings dialog in one of two modes, chosen each time SelectedUnit is set. A
 * detector in Changed status selects changing mode, where the base class copies the edited
 * properties to similar detectors. Any other selection selects creation mode. In creation mode,
 * cameras from a camera data source are filtered to those that could host the same detector type,
 * turned into SimilarUnit entries in the shared Cache, and shown as tree nodes. ApplyChangesAsync
 * then creates detectors of that type on the chosen targets and copies the selected detector's
 * properties onto them, skipping _forbiddenProperties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using Norvivio.Bl.Domain;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Devices;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Detectors
{
    /// <summary>
    /// SameDetectorController
    /// </summary>
    public class SameDetectorController : BaseSameConfigurableObjectController
    {
        private readonly IDetectorsConfigurationDialog _dialog;
        /// <summary>
        /// Created on the first creation-mode cache population, reused on later ones, and disposed
        /// in Dispose.
        /// </summary>
        private ICameraDataSource _cameraDataSource;
        /// <summary>
        /// Mode flag captured when SelectedUnit is assigned. SetCopyChangesAvailability compares it
        /// against the live value to detect a status change.
        /// </summary>
        private bool _isSimilarDetectorsChangingMode;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="businessLayerProvider"></param>
        /// <param name="dialog"></param>
        public SameDetectorController(IBusinessLayerProvider businessLayerProvider, IDetectorsConfigurationDialog dialog)
            : base(businessLayerProvider, dialog)
        {
            _dialog = Guard.ArgumentNotNull(dialog, nameof(dialog));
        }

        #region ConfigurableObjectController

        /// <summary>
        /// The setter recomputes the mode right after the base assignment, so the later cache and
        /// tree-source calls pick the matching path.
        /// </summary>
        protected override IUnitTypeDescriptor SelectedUnit
        {
            get => base.SelectedUnit;
            set
            {
                base.SelectedUnit = value;
                _isSimilarDetectorsChangingMode = isSimilarDetectorsChangingMode();
            }
        }

        /// <summary>
        /// Calls Update only if copy availability or the mode differs from the cached values. For
        /// example, when an unchanged detector becomes Changed, isSimilarDetectorsChangingMode()
        /// returns true while the field still holds false.
        /// </summary>
        protected override void SetCopyChangesAvailability()
        {
            // The changed-property out value is not needed here.
            bool _;

            if (HasChangesForCopy != SelectedUnitHasChangesForCopy(out _)
                || _isSimilarDetectorsChangingMode != isSimilarDetectorsChangingMode())
            {
                Update();
            }
        }

        /// <summary>
        /// Non-detector units and detectors in any other status count as creation mode.
        /// </summary>
        private bool isSimilarDetectorsChangingMode()
        {
            return SelectedUnit is IDetectorUnitTypeDescriptor detectorUnit
                && detectorUnit.EditingStatus == EditingStatus.Changed;
        }

        public override void Dispose()
        {
            base.Dispose();
            // Null when creation mode never populated the cache.
            _cameraDataSource?.Dispose();
        }

        /// <summary>
        /// Changing mode fills the cache from the base implementation. Creation mode fills it with
        /// cameras that can receive the detector.
        /// </summary>
        protected override void PopulateSimilarUnitsCache(CancellationToken token)
        {
            if (_isSimilarDetectorsChangingMode)
            {
                base.PopulateSimilarUnitsCache(token);
                return;
            }

            populateCameraCache();
        }

        private void populateCameraCache()
        {
            var selectedUnit = SelectedUnit;

            if (selectedUnit is not IDetectorUnitTypeDescriptor detectorUnit)
                return;

            if (_cameraDataSource == null)
                _cameraDataSource = new CameraDataSource(Root, new CameraDataSourceFilterParams());

            // The enclosing video channel's AccessPoint is compared against camera names to leave
            // out the selected detector's own camera.
            string cameraName = detectorUnit.GetParentOfType(UnitType.VideoChannel).AccessPoint;

            // Matching camera changes are observed on the main thread and mapped into Cache. The
            // subscription goes into Cleanup so it is released with the controller's other
            // subscriptions.
            IDisposable d = _cameraDataSource
                .Connect(OnFilterChanged(), predicate: (camera) => canCreateSameDetector(camera, cameraName))
                .ObserveOnMain()
                .Subscribe(changes => cloneChanges(changes, detectorUnit));

            Cleanup.Add(d);
        }

        /// <summary>
        /// Accepts a camera only when a detector is selected, the camera is not the current one,
        /// and it has no detector of the selected TypeName. For a nested detector, the camera must
        /// also have a detector of the parent type to host it. Example: selected type X under
        /// parent type Y. A camera with Y but no X passes, a camera without Y fails, and a camera
        /// already having X fails.
        /// </summary>
        private bool canCreateSameDetector(ICamera cameraToCheck, string currentCamera)
        {
            if (SelectedUnit is IDetectorUnitTypeDescriptor detectorUnit)
            {
                if (cameraToCheck.Name != currentCamera)
                {
                    // check if camera does not have selected detector type
                    if (!cameraToCheck.NblDetectors.Any(d => d.Type == detectorUnit.TypeName))
                    {
                        if (detectorUnit.Parent.Value is IDetectorUnitTypeDescriptor parentDetectorUnit)
                        {
                            return cameraToCheck.NblDetectors.Any(d => d.Type == parentDetectorUnit.TypeName);
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Applies the whole change batch in one Cache.Edit. Add and Update both upsert the derived
        /// units. Remove deletes them by Uid, recomputed from the removed camera. Other change
        /// reasons are ignored.
        /// </summary>
        private void cloneChanges(IChangeSet<ICamera, string> changes, IDetectorUnitTypeDescriptor detectorUnit)
        {
            Cache.Edit((updater) =>
            {
                foreach (var c in changes)
                {
                    var units = getSimilarUnits(c.Current, detectorUnit);

                    switch (c.Reason)
                    {
                        case ChangeReason.Add:
                        case ChangeReason.Update:
                            updater.AddOrUpdate(units);
                            break;
                        case ChangeReason.Remove:
                            units.ForEach(u => updater.RemoveKey(u.Uid));
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// A top-level detector yields the camera itself as one unit keyed by camera name. A nested
        /// detector yields one unit per parent-type detector on the camera, keyed by its
        /// AccessPoint and with the camera unit as Parent. A camera with no such detectors yields
        /// nothing.
        /// </summary>
        private static IEnumerable<SimilarUnit> getSimilarUnits(ICamera camera, IDetectorUnitTypeDescriptor detectorUnit)
        {
            var parent = new SimilarUnit()
            {
                Uid = camera.Name,
                DisplayId = camera.DisplayId,
                DisplayName = camera.DisplayName,
                Type = UnitType.VideoChannel,
                NodeName = camera.NodeName
            };

            if (detectorUnit.Parent.ValueOrDefault() is IDetectorUnitTypeDescriptor parentDetectorUnit)
            {
                IEnumerable<Detector> detectors = camera
                    .NblDetectors
                    .Where((d) => d.Type == parentDetectorUnit.TypeName);

                foreach (var d in detectors)
                {
                    var u = new SimilarUnit()
                    {
                        Uid = d.AccessPoint,
                        DisplayId = "",
                        DisplayName = d.DisplayName,
                        Type = parentDetectorUnit.Type,
                        NodeName = camera.NodeName,
                        Parent = parent,
                    };

                    yield return u;
                }
            }
            else
            {
                yield return parent;
            }
        }


        protected override IObservable<TreeNodeChangeSet> CreateTreeNodesDataSource()
        {
            // Creation mode builds the tree from the Cache that cloneChanges fills.
            return _isSimilarDetectorsChangingMode
                ? base.CreateTreeNodesDataSource()
                : CreateTreeNodesDataSource(Cache);
        }

        #endregion

        #region BaseSameConfigurableObjectController

        /// <summary>
        /// Применить настройки выбранного устройства к выбранным устройствам
        /// </summary>
        public override async Task ApplyChangesAsync()
        {
            _dialog.NeedToBanSaving = false;

            // Hides the copy controls on the UI thread before the asynchronous work starts.
            CallHelper.AsyncMarshalToUiIfRequired(SetSameControlsInvisible);

            // Nothing is applied unless copying is available and at least one similar unit is
            // selected.
            if (HasChangesForCopy)
            {
                var similarUnits = GetSelectedSimilarUnits();

                if (similarUnits.Any())
                {
                    // Branches on the mode captured at selection time, not on the current status.
                    if (_isSimilarDetectorsChangingMode)
                        await ChangeSimilarUnitsAsync(similarUnits).ConfigureAwait(false);
                    else
                        await createSameDetectorsAsync(similarUnits).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Works in two stages. First, a single request adds a new detector under each target that
        /// has a matching factory; targets without one are silently skipped. Second, the uids
        /// returned for the added detectors receive the selected detector's properties in another
        /// request.
        /// </summary>
        private async Task createSameDetectorsAsync(IList<SimilarUnit> similarUnits)
        {
            var selectedDetector = (IDetectorUnitTypeDescriptor)SelectedUnit;
            var addRequest = new ChangeConfigRequest();

            foreach (var s in similarUnits)
            {
                var factory = await getDetectorFactory(s.Uid, selectedDetector.TypeName).ConfigureAwait(false);

                if (factory != null)
                {
                    var node = factory.Create(selectedDetector.TypeName);
                    var unit = new Unit()
                    {
                        Uid = factory.ParentUid,
                        Type = factory.ParentType
                    };
                    // The new detector node is nested inside a unit that identifies its parent, as
                    // given by the factory.
                    unit.Units.Add(node);
                    addRequest.Added.Add(unit);
                }
            }

            // Failures in either request are logged rather than rethrown, so ApplyChangesAsync
            // still completes normally.
            try
            {
                // Null or empty uids are dropped so that no property change targets a missing
                // detector.
                var uids = (await Root.ConfigurationService.ChangeConfigStreamAsync(addRequest).ConfigureAwait(false))
                    .Added
                    .Where((item) => !item.IsNullOrEmpty())
                    .ToList();

                // Works on a list copy, so the shared array still returned by
                // GetExcludedForChangesProperties stays unchanged.
                var forbiddenProperties = _forbiddenProperties.ToList(); // copy
                // When recording-objects tracking is enabled on the source, it is not copied. When
                // disabled, its false value is copied like any other property.
                if (selectedDetector.GetPropertyValue<bool>(PropertyName.EnableRecordingObjectsTracking))
                {
                    forbiddenProperties.Add(PropertyName.EnableRecordingObjectsTracking);
                }

                // The same property list is attached to every created detector's change unit.
                var propertiesToSet = selectedDetector.Properties
                    .Where(p => !forbiddenProperties.Contains(p.Name))
                    .Select((property) => new Property()
                    {
                        Id = property.Name,
                        Value = property.Value
                    })
                    .ToList();

                var changeRequest = new ChangeConfigRequest();

                // add properties to created detectors
                foreach (var uid in uids)
                {
                    var unit = new Unit()
                    {
                        Uid = uid,
                        Type = selectedDetector.Type,
                        Properties = { propertiesToSet }
                    };

                    changeRequest.Changed.Add(unit);
                }

                await Root.ConfigurationService.ChangeConfigStreamAsync(changeRequest).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Looks up the parent unit by access point and requests the detector factories available
        /// under it. Returns the first IDetectorUnitFactory whose detector-type enum lists
        /// detectorType. Returns null if the parent is missing, no factories come back, or none
        /// match.
        /// </summary>
        private async Task<IDetectorUnitFactory> getDetectorFactory(string parent, string detectorType)
        {
            var parentUnit = await Root
                .ConfigurationService
                .GetUnitByAccessPointAsync(parent)
                .ConfigureAwait(false);

            if (parentUnit == null)
                return null;

            var factories = await Root
                .ConfigurationService
                .GetUnitFactoriesAsync(UnitType.Detectors, parentUnit)
                .ConfigureAwait(false);

            if (factories == null)
                return null;

            foreach (var f in factories.OfType<IDetectorUnitFactory>())
            {
                var typeProperty = f.GetDetectorTypeProperty();

                if (typeProperty != null)
                {
                    // For example, if the enum items are "A" and "B", a detectorType of "B"
                    // matches that factory and "C" does not.
                    var enumItems = typeProperty.EnumConstraint.Items.Select((item) => item.ValueString);
                    if (enumItems.Any((name) => detectorType == name))
                        return f;
                }
            }

            return null;
        }

        #endregion

        protected override string[] GetExcludedForChangesProperties()
        {
            // The same names are excluded in changing mode and in creation mode.
            return _forbiddenProperties;
        }

        /// <summary>
        /// Copying is allowed for a non-Invalid detector. An unchanged detector always qualifies,
        /// which is creation mode. A Changed detector qualifies only when AnyPropertyChanged finds
        /// an edited property. The out flag stays false unless that check sets it.
        /// </summary>
        protected override bool SelectedUnitHasChangesForCopy(out bool anyDevicePropertyChanged)
        {
            anyDevicePropertyChanged = false;

            return SelectedUnit is IDetectorUnitTypeDescriptor u &&
                u.EditingStatus != EditingStatus.Invalid &&
                (
                    u.EditingStatus != EditingStatus.Changed || AnyPropertyChanged(u.Properties, out anyDevicePropertyChanged)
                );
        }

        /// <summary>
        /// Once applying starts, the Same action is hidden and Apply disabled, so it cannot be
        /// triggered again.
        /// </summary>
        protected override void SetSameControlsInvisible()
        {
            // disable applying changes after launch for same detectors mode
            _dialog.SetApplyButtonText(StringResources.Global_Apply);
            _dialog.SetApplyButtonEnabled(false);
            _dialog.SetSameButtonVisibility(false);
        }

        protected override void OnSelectedNodesChanged(int count, string applyButtonText)
        {
            _dialog.SetApplyButtonText(applyButtonText);
            // Apply is enabled only when at least one tree node is selected; a count of 0 disables
            // it.
            _dialog.SetApplyButtonEnabled(count > 0);
        }

        /// <summary>
        /// Property names that are never copied to other detectors in either mode.
        /// </summary>
        private readonly string[] _forbiddenProperties = new string[] {
            PropertyName.StreamingId,
            PropertyName.DetectorTypeName,
            PropertyName.InputType,
            PropertyName.EventTypes,
        };
    }
}
