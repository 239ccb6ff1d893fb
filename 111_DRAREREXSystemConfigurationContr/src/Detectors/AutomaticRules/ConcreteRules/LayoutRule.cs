/*
 * Lets the user pick a camera for an automatic rule that opens a layout, and turns that choice
 * into a GUI action through the rules collector. The constructor fills the camera list, restores
 * the camera named in an existing action or falls back to the owner's own camera, then subscribes
 * to business-layer camera events. Collection, activation and display-name changes on cameras
 * trigger Reinitialize, which remembers the selected camera's name, lets the base reinitialize and
 * reselects by that name. Dispose removes the subscriptions, so it must run to detach the rule
 * from the observers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.RuleProperties;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;
using static garvito.ngp.BusinessLayer.RuleAction;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.ConcreteRules;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules.ConcreteRules
{
    public class LayoutRule : RuleBase, ILayoutRule
    {
        /// <summary>
        /// Fixed identifier sent with every edited rule to the collector, while the camera name
        /// travels as the action data.
        /// </summary>
        public const string ID_VALUE_FOR_ACTIVATED_RULE = "DDADB4D9-280D-4D99-9CB5-E446B6E4AC1A";

        /// <summary>
        /// Null for a new rule; after an edited apply it holds the action returned by the
        /// collector.
        /// </summary>
        private  GuiAction?                     _guiAction;

        private readonly ComboRulePropertyView<ICamera> _cameraProperty;
        /// <summary>
        /// Camera name kept across reinitialization so the selection can be restored when the list
        /// is rebuilt.
        /// </summary>
        private          string                         _currentCameraName;

        private readonly IBusinessLayerProvider _blProvider;
        private readonly RulesContainerOwner    _ownerObject;

        public LayoutRule(IRulesRestrictionController restrictionController, GuiAction? rule,
                        RulesContainerOwner ownerObject)
            : base(restrictionController)
        {
            _guiAction   = rule;
            _ownerObject = ownerObject;
            _blProvider  = ServiceLocator.GetInstance<IBusinessLayerProvider>();

            Name = StringResources.AutomaticRule_OpenLayout;

            _cameraProperty             = AutomaticRulesControlsFactory.CreateComboPropertyView<ICamera>(false);
            _cameraProperty.Description =
                StringResources.AutomaticRule_RecordToArchive_CameraFieldName;
            AddAndSubscribeProperty(_cameraProperty);

            // The list must be filled first because selectDefaultCamera searches the list values.
            RefillBusinessObjects();
            
            var camera = default(ICamera);
            // The action's Data holds a camera name; a name that matches no domain camera leaves
            // camera null and falls through to the default.
            if (_guiAction.HasValue) camera = foundCameraByName(_guiAction.Value.Data);

            if (camera != null)
            {
                _cameraProperty.Value = camera;
                _currentCameraName = camera.Name;
            }
            else
            {
                selectDefaultCamera();
            }

            subscribeToChangeEvents();
            IsFullyCreated = true;
        }

        private void selectDefaultCamera()
        {
            if (_ownerObject.Parent is ICamera)
            {
                // Matches by reference, so the owner camera is selected only if the restriction
                // controller offered that same instance.
                var camera = _cameraProperty.Values.FirstOrDefault(value => value == _ownerObject.Parent);
                if (camera != null)
                    _cameraProperty.Value = camera;
            }
        }

        private ICamera foundCameraByName(string name)
        {
            // Exact name match; with duplicate names the first camera in domain order wins, and no
            // match returns null.
            return _blProvider.Domain.Cameras.Where(cam => cam.Name == name).FirstOrDefault();
        }

        #region Properties

        public ICamera Camera { get { return _cameraProperty.Value; } }

        #endregion //Properties

        #region IDisposable

        public override void Dispose()
        {
            unsubscribeFromChangeEvents();

            base.Dispose();
        }
        #endregion

        #region RuleBase members

        public override RuleType Type
        {
            get { return RuleType.OpenLayoutRule; }
        }

        protected override void ApplyCurrentValuesToRule(IAutomaticRulesCollector collector)
        {
            // An untouched rule re-submits its stored action as is instead of building a new one.
            if (EditingStatus == EditingStatus.Unchanged)
            {
                collector.CollectGuiActionRule(_guiAction);

                return;
            }

            // A camera must be selected here because its Name is read directly; the returned
            // action replaces the stored one.
            _guiAction = collector.CollectGuiActionRule(
                new Guid(ID_VALUE_FOR_ACTIVATED_RULE), _cameraProperty.Value.Name);
        }

        protected sealed override void RefillBusinessObjects()
        {
            // Offers only cameras the restriction controller allows for the owner's host, each
            // paired with its display text.
            var values =
                RestrictionController.GetAvailableCameras(_ownerObject.GetOwnerHost()).Select(
                    camera => new KeyValuePair<string, ICamera>(getCameraName(camera), camera));

            _cameraProperty.UpdateList(values.ToList());
        }

        public override void Reinitialize()
        {
            IsReinitializing = true;

            // With nothing selected, the previously remembered name is kept so the refill below
            // can still restore it.
            _currentCameraName = _cameraProperty.Value == null
                                     ? _currentCameraName
                                     : _cameraProperty.Value.Name;

            base.Reinitialize();

            // Reselects by name, not reference, since the values may be different objects after
            // the refresh; if no camera has that name, Value becomes null.
            if (!string.IsNullOrEmpty(_currentCameraName))
                _cameraProperty.Value = _cameraProperty.Values.FirstOrDefault(
                    value => value.Name == _currentCameraName);

            IsReinitializing = false;
        }

        private string getCameraName(ICamera camera)
        {
            // Without a naming service the camera's own DisplayName is shown.
            if (NamingService == null)
                return camera.DisplayName;

            return NamingService.GetDisplayName(camera);
        }

        #endregion

        #region Private methods

        private void subscribeToChangeEvents()
        {
            var cbo = _blProvider.ComponentCollectionChangedObserver;
            var cpo = _blProvider.ComponentPropertiesChangedObserver;

            // Each of these handlers ends in Reinitialize, and all three are detached in
            // unsubscribeFromChangeEvents.
            cbo.CameraCollectionChanged  += collectionChangedEvents_CameraCollectionChanged;
            cpo.IsActivatedChanged       += componentPropertiesChangedObserver_IsActivatedChanged;
            cpo.DisplayNameChanged       += componentPropertiesChangedObserver_DisplayNameChanged;
        }

        private void unsubscribeFromChangeEvents()
        {
            var cbo = _blProvider.ComponentCollectionChangedObserver;
            var cpo = _blProvider.ComponentPropertiesChangedObserver;

            cbo.CameraCollectionChanged -= collectionChangedEvents_CameraCollectionChanged;
            cpo.IsActivatedChanged -= componentPropertiesChangedObserver_IsActivatedChanged;
            cpo.DisplayNameChanged -= componentPropertiesChangedObserver_DisplayNameChanged;
        }

        #endregion //Private methods
        
        #region Changed events implemetation

        private void collectionChangedEvents_CameraCollectionChanged(object sender, ComponentCollectionChangedEventArgs<ICamera> e)
        {
            // A deleted rule skips the refresh.
            if (IsDeleted) return;

            Reinitialize();
        }

        private void componentPropertiesChangedObserver_IsActivatedChanged(object sender, DataEventArgs<IActivatedComponent> e)
        {
            // Activation changes of components other than cameras are ignored.
            if (e.Data is ICamera && !IsDeleted)
                Reinitialize();
        }

        private void componentPropertiesChangedObserver_DisplayNameChanged(object sender, DataEventArgs<IFriendlyNamedComponent> e)
        {
            if (e.Data is ICamera && !IsDeleted)
                Reinitialize();
        }

        #endregion

    }
}
