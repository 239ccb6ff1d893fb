/*
 * Coordinates two domain tree builders, one for groups and one for devices, that fill the same
 * root tree and share one auto-rules cache. Both are connected when the object is constructed, and
 * each starts suspended if the view's current show mode matches it. When the view reports a mode
 * change, one builder is suspended and the other resumed. It also mirrors the configuration
 * service's in-progress stream onto the progress tracker. Disposal tears down the builders
 * together with the event and progress subscriptions.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.System.Configuration.Contracts.Detectors;

namespace DRAREREX.System.Configuration.Controllers.Detectors
{
    internal class DetectorTreeBuilder : IDisposable
    {
        private readonly CompositeDisposable _cleanup;
        private readonly IRootConfigurableObject _rootConfigurableObject;
        private readonly IDetectorsConfigurationDialog _view;
        private readonly IRootContainer _root;
        private IDomainDetectorTreeBuilder _devices;
        private IDomainDetectorTreeBuilder _groups;
        /// <summary>
        /// Keyed by each controller's Source, so a second controller with the same Source replaces
        /// the first and reaches watching nodes as an Update.
        /// </summary>
        private readonly SourceCache<IAutoRulesController, string> _rules = new SourceCache<IAutoRulesController, string>(c => c.Source);

        public DetectorTreeBuilder(IRootConfigurableObject rooConfigurableObject, IRootContainer root, IDetectorsConfigurationDialog view, IProgressTracker progressTracker)
        {
            _rootConfigurableObject = rooConfigurableObject;
            _view = view;
            _root = root;
            _cleanup = new CompositeDisposable();

            // The builders are created and connected before the mode-change subscription exists,
            // so a mode event cannot reach a builder that is still null.
            createDomainDetectorTreeBuilders();

            var disposable = Observable.FromEventPattern(ev => _view.DeviceOrFolderModeChanged += ev, ev => _view.DeviceOrFolderModeChanged -= ev)
                                       .Subscribe(evp => deviceOrFolderModeChanged());
            _cleanup.Add(disposable);

            // True starts the tracker and false stops it; each value that arrives is applied in
            // turn.
            var progressTrackerDisposable = _root.ConfigurationService.InProgress.Subscribe(start =>
            {
                if (start)
                {
                    progressTracker.Start();
                }
                else
                {
                    progressTracker.Stop();
                }
            });
            _cleanup.Add(progressTrackerDisposable);
        }

        public void AddOrUpdateAutoRules(IAutoRulesController controller)
        {
            _rules.AddOrUpdate(controller);
        }

        public void Dispose()
        {
            _cleanup.Dispose();
        }

        private void createDomainDetectorTreeBuilders()
        {
            _groups = createGroupsDetectorTreeBuilder();
            _devices = createDevicesDetectorTreeBuilder();

            _groups.Connect();
            _devices.Connect();

            // Both builders are owned by _cleanup, so disposing this object also runs each
            // builder's teardown.
            _cleanup.Add(_groups);
            _cleanup.Add(_devices);
        }

        private IDomainDetectorTreeBuilder createGroupsDetectorTreeBuilder()
        {
            return new DomainGroupsDetectorTreeBuilder(_root, _rootConfigurableObject, _rules,
                                                       _view.ShowMode == ConfigurationDialogShowMode.Groups);
        }

        private IDomainDetectorTreeBuilder createDevicesDetectorTreeBuilder()
        {
            return new DomainDevicesDetectorTreeBuilder(_root, _rootConfigurableObject, _rules,
                                                        _view.ShowMode == ConfigurationDialogShowMode.Devices);
        }

        private void deviceOrFolderModeChanged()
        {
            switch (_view.ShowMode)
            {
                // Groups mode suspends the groups builder and resumes the devices builder,
                // matching the suspended flags passed at construction. Any other mode changes
                // nothing.
                case ConfigurationDialogShowMode.Groups:
                    _groups.Suspend();
                    _devices.Resume();
                    break;
                case ConfigurationDialogShowMode.Devices:
                    _devices.Suspend();
                    _groups.Resume();
                    break;
            }
        }
    }
}
