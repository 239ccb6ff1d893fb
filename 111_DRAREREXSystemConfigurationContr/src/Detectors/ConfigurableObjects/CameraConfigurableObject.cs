/*
 * Presents a camera in the configuration tree and drives detector creation for it. A
 * DetectorBuilder over the camera's video source unit is refreshed whenever that unit updates, the
 * node is selected or expanded, or child loading is requested. The builder's availability signal
 * feeds SetChildCreationAvailability for detectors. A live camera adapter stream, looked up by
 * domain and access point, supplies the image key. The business object is disposed on replacement
 * and on dispose only when this node owns it.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.System.Configuration.Contracts.Detectors;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controls;

using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.System.Video.Factories.Contracts;

namespace DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects
{
    public class CameraConfigurableObject
        : BaseUnitConfigurableObject<ICameraTypeDescriptor>
    {
        #region Public properties

        /// <summary>
        /// Returns the same lazily created observable on every call; since the constructor already
        /// reads it, it exists before any caller sees this property.
        /// </summary>
        public IObservable<ICameraAdapter> Camera => _camera.Value;

        /// <summary>
        /// Stays null until the camera stream emits its first adapter; after that it holds the type
        /// of the most recent adapter.
        /// </summary>
        public override string ImageKey => _cameraType;
        #endregion //Public properties
        
        #region Public methods

        public CameraConfigurableObject(ICameraTypeDescriptor camera, bool ownsBusinessObject = true)
            : base(camera, DisplayableObjectType.Camera)
        {
            // When false, Update and Dispose leave the descriptor alone, so whoever created it
            // must dispose it.
            _ownsBusinessObject = ownsBusinessObject;

            _detectorBuilder = new DetectorBuilder(this, camera.VideoSourceUnit);
            // The builder and its availability subscription go into Cleanup together with the
            // other subscriptions set up below.
            Cleanup.Add(_detectorBuilder);
            Cleanup.Add(_detectorBuilder.CreationAvailableChanged.Subscribe(onCreationAvailabilityUpdated));

            // Reading Value on the next statement forces watchCamera to run inside this
            // constructor, so BusinessObject must already be set by the base constructor.
            _camera = new Lazy<IObservable<ICameraAdapter>>(watchCamera);
            Cleanup.Add(_camera.Value
                .Subscribe(c =>
                {
                    _cameraType = c.Camera.Type.ToString();
                }));

            Cleanup.Add(camera.VideoSourceUnit.Updated
                .Subscribe(_ =>
                {
                    _detectorBuilder.Update();
                }));

            // When either flag turns true, every child is marked to load its own children and the
            // builder re-evaluates; a flag turning false is filtered out and does nothing.
            Cleanup.Add(this.WhenAnyPropertyChanged(nameof(IsSelected), nameof(IsExpanded))
                .Where(v => v.IsSelected || v.IsExpanded)
                .Subscribe(property =>
                {
                    Children.ForEach(child => child.ShouldLoadChildren = true);

                    _detectorBuilder.Update();
                }));

            // The true argument makes the current value emit on subscription, so a node created
            // with ShouldLoadChildren already set updates the builder at once.
            Cleanup.Add(this.WhenPropertyChanged(v => v.ShouldLoadChildren, true)
                .Where(v => v.Value)
                .Subscribe(property =>
                {
                    _detectorBuilder.Update();
                }));
        }
        
        #endregion //Public methods
        #region IConfigurableObject Members

        public override void Update(ICameraTypeDescriptor businessObject)
        {
            // Passing the same instance must not dispose it, or the node would keep a disposed
            // descriptor; for example, Update(BusinessObject) only refreshes through base.Update.
            if (_ownsBusinessObject && !ReferenceEquals(BusinessObject, businessObject))
            {
                (BusinessObject as IDisposable)?.Dispose();
            }

            base.Update(businessObject);
        }
        
        #endregion //IConfigurableObject Members

        #region Private fields

        private readonly DetectorBuilder _detectorBuilder;
        private readonly Lazy<IObservable<ICameraAdapter>> _camera;
        private string _cameraType;

        private readonly bool _ownsBusinessObject;

        #endregion
        #region Overriden methods

        public override void Dispose()
        {
            // The owned descriptor is disposed before base.Dispose releases the rest.
            if (_ownsBusinessObject)
            {
                (BusinessObject as IDisposable)?.Dispose();
            }

            base.Dispose();
        }

        public override void UpdateChildCreationAvailability()
        {
            _detectorBuilder.Update();
        }

        public override Task<ContextMenuStrip> BuildCreationMenuAsync(CancellationToken token)
        {
            return _detectorBuilder.BuildCreationMenuAsync(token);
        }
        #endregion //Overriden methods
        /// <summary>
        /// Availability notifications can still arrive after disposal; the IsDisposed check keeps
        /// them from changing the node's state.
        /// </summary>
        private void onCreationAvailabilityUpdated(bool isCreationAvailable)
        {
            if (IsDisposed)
            {
                return;
            }

            SetChildCreationAvailability(DisplayableObjectType.Detector, isCreationAvailable);
        }

        private IObservable<ICameraAdapter> watchCamera()
        {
            // Resolves the root container for the descriptor's domain and watches the camera whose
            // uid is the descriptor's access point.
            var root = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(BusinessObject.Domain);
            var uid = BusinessObject.AccessPoint;
            return root.DomainComponentCollections.WatchCamera(uid);
        }
    }
}
