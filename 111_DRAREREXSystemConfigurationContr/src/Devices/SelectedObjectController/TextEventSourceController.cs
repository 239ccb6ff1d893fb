/*
 * Edits a text event source by keeping its keywords, bound camera, overlay area and overlay
 * opacity in step between the business object and the dialog's text event source control, and
 * shows a live preview of the bound camera. Start gives the control the camera list of the folder
 * in the object's domain, subscribes to business-object replacements and hooks control and
 * viewport events. Each new descriptor gets fresh property subscriptions that push values into the
 * control, while control events write edits back into the business object. A bound-camera change
 * resolves a camera adapter asynchronously, then setCamera swaps the adapter, video frame and
 * viewport as needed. Stop signals cancellation to pending lookups, unhooks everything and removes
 * the preview source.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using ConfigurationDialogShowMode = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.ConfigurationDialogShowMode;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts.Devices;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Factories.Contracts;

using DataEventHandler = DRAREREX.Framework.Utility.DataEventHandler<Norvivio.Bl.Primitive.KeyWords.Types.KeyWord[]>;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class TextEventSourceController : GridSupportedController
    {
        private readonly IVideoControlsFactory _videoControlsFactory;
        private readonly TextEventSourceConfigurableObject _configurableObject;
        private readonly TextEventSourceControl _textEventSourceControl;
        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly IVideoMonitorModelProxy _videoMonitorModel;
        /// <summary>
        /// Its token is passed to camera-adapter lookups, and disposing it with _cleanup in Stop
        /// signals cancellation to any lookup still running.
        /// </summary>
        private readonly CancellationDisposable _cancellation;
        private readonly IRootContainer _root;

        private ICameraAdapter _cameraAdapterForPreview;
        /// <summary>
        /// A value of -1 means no preview source is registered in the video monitor model, and
        /// removeSource resets it to -1.
        /// </summary>
        private int _cameraPreviewViewportId = -1;
        /// <summary>
        /// Holds the access point of the stream the current frame was built for; setCamera compares
        /// against it to decide whether to rebuild the frame.
        /// </summary>
        private string _videoStreamAccessPoint;
        private IVideoFrame _videoFrame;

        private readonly CompositeDisposable _cleanup;
        /// <summary>
        /// Holds only the current descriptor's property subscriptions, which are disposed and
        /// replaced on each business-object update and disposed in Stop.
        /// </summary>
        private CompositeDisposable _descriptorSubscription;

        public TextEventSourceController(IRootConfigurableObject rootConfigurableObject,
            IDeviceConfigurationDialog view,
            IDisplayableObject selectedObject,
            IBusinessLayerProvider businessLayerProvider,
            IVideoMonitorModelProxy videoMonitorModel,
            IVideoControlsFactory videoControlsFactory)
            : base(rootConfigurableObject, view, selectedObject, view.TextEventSourceControl)
        {
            _businessLayerProvider = businessLayerProvider;
            _configurableObject = (TextEventSourceConfigurableObject) selectedObject;
            _videoMonitorModel = videoMonitorModel;
            _videoControlsFactory = videoControlsFactory;
            _textEventSourceControl = (TextEventSourceControl) view.TextEventSourceControl;
            _cancellation = new CancellationDisposable();

            _cleanup = new CompositeDisposable(_cancellation);

            // This root container for the business object's domain is used both to pick the camera
            // folder and to resolve camera adapters.
            _root = _businessLayerProvider.RootCollection.GetRoot(_configurableObject.BusinessObject.Domain);
        }

        public override void Start()
        {
            base.Start();
            // The camera list comes from the first folder whose domain matches the root's domain
            // name, and the data source is added to Cleanup.
            var folder = _businessLayerProvider.Folders.Items.FirstOrDefault(f => f.Domain == _root.DomainName);
            var cameras = new GroupComponentDataSource(folder, _root);
            _textEventSourceControl.Cameras = cameras;
            Cleanup.Add(cameras);

            // Updates are filtered to non-null values and observed on the main thread, because the
            // handler writes to the control.
            Cleanup.Add(_configurableObject.BusinessObjectUpdated
                .Where(b => b != null)
                .ObserveOnMain()
                .Subscribe(onBusinessObjectUpdated));

            _textEventSourceControl.KeyWordsChanged += onKeyWordsChanged;
            _textEventSourceControl.CameraSelected += onCameraSelected;
            _textEventSourceControl.TitlesBoundsChanged += onTitlesBoundsChanged;
            _textEventSourceControl.TitlesOpacityChanged += onTitlesOpacityChanged;
            _textEventSourceControl.Preview.PreviewSizeChanged += view_PreviewSizeChanged;
            _videoMonitorModel.Model.ViewportUpdated += videoMonitorModel_ViewportUpdated;
        }

        private void onBusinessObjectUpdated(ITextEventSourceTypeDescriptor descriptor)
        {
            // The previous descriptor's subscriptions are disposed first, so an old descriptor
            // cannot keep pushing values into the control.
            _descriptorSubscription?.Dispose();

            var cleanup = new CompositeDisposable();
            // Passing true makes each subscription fire at once with the current value, which
            // fills the control immediately, and then again on every change.
            cleanup.Add(descriptor.WhenValueChanged(bo => bo.BoundCamera, true)
                .Subscribe(onBoundCameraChanged));

            cleanup.Add(descriptor.WhenValueChanged(bo => bo.Area, true)
                .Subscribe(area => _textEventSourceControl.Area = (RectangleF) area));

            cleanup.Add(descriptor.WhenValueChanged(bo => bo.Opacity, true)
                .Subscribe(opacity => _textEventSourceControl.Opacity = (float) opacity));

            _descriptorSubscription = cleanup;
        }

        private async void onBoundCameraChanged(string value)
        {
            // This is async void, so a failed lookup is logged here instead of escaping. The
            // control's camera is set before the await, so Update's comparison already sees the
            // new value while the adapter is loading.
            try
            {
                _textEventSourceControl.Camera = value;
                setCamera(await getCameraAdapterAsync(value));
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        private async Task<ICameraAdapter> getCameraAdapterAsync(string value)
        {
            ICameraAdapter result = null;
            // A null or empty name skips the lookup, and a null result in either case falls back
            // to an adapter created without a camera.
            if (!string.IsNullOrEmpty(value))
            {
                result = await _businessLayerProvider.GetCameraAdapterAsync(value, _root, _cancellation.Token);
            }

            return result ?? _businessLayerProvider.CreateCameraAdapterWithoutCamera();
        }

        public override void Stop()
        {
            base.Stop();
            // Disposing _cleanup cancels the token, so a lookup in flight is told to stop rather
            // than setting a camera after Stop.
            _descriptorSubscription?.Dispose();

            _cleanup.Dispose();

            _textEventSourceControl.KeyWordsChanged -= onKeyWordsChanged;
            _textEventSourceControl.CameraSelected -= onCameraSelected;
            _textEventSourceControl.TitlesBoundsChanged -= onTitlesBoundsChanged;
            _textEventSourceControl.TitlesOpacityChanged -= onTitlesOpacityChanged;
            _textEventSourceControl.Preview.PreviewSizeChanged -= view_PreviewSizeChanged;

            _videoMonitorModel.Model.ViewportUpdated -= videoMonitorModel_ViewportUpdated;

            // Removing the camera last also removes the preview source from the video monitor
            // model and drops the connection-broken handler.
            removeCamera();
        }

        protected override void OnDescriptorUpdated(IBaseObjectDescriptor descriptor)
        {
            Update();
        }

        public override void Update()
        {
            base.Update();

            // The camera is reloaded only when the stored bound camera differs from the control's,
            // so repeated Updates do not rebuild the preview; area, opacity and keywords are
            // always pushed.
            if (_configurableObject.BusinessObject.BoundCamera != _textEventSourceControl.Camera)
            {
                onBoundCameraChanged(_configurableObject.BusinessObject.BoundCamera);
            }

            _textEventSourceControl.Area = (RectangleF) _configurableObject.BusinessObject.Area;
            _textEventSourceControl.Opacity = (float) _configurableObject.BusinessObject.Opacity;
            _textEventSourceControl.Keywords = _configurableObject.BusinessObject.KeyWords;
        }

        private void onKeyWordsChanged(object sender, Framework.Utility.DataEventArgs<Norvivio.Bl.Primitive.KeyWords.Types.KeyWord[]> args)
        {
            // Each of these handlers maps one control event directly onto one business-object
            // property.
            _configurableObject.BusinessObject.KeyWords = args.Data;
        }

        private void onTitlesOpacityChanged(object sender, DataEventArgs<double> e)
        {
            _configurableObject.BusinessObject.Opacity = e.Data;
        }

        private void onCameraSelected(object sender, DataEventArgs<string> e)
        {
            _configurableObject.BusinessObject.BoundCamera = e.Data;
        }

        private void onTitlesBoundsChanged(object sender, DataEventArgs<RectangleF> e)
        {
            // The RectangleF from the control is wrapped in the business layer's rectangle type
            // before it is stored.
            _configurableObject.BusinessObject.Area = new Norvivio.Bl.Primitive.Rectangle(e.Data);
        }

        #region camera preview handling

        private void view_PreviewSizeChanged(object sender, EventArgs e)
        {
            // The viewport is resized only while a frame exists, that is, while a preview source
            // is registered.
            if (_videoFrame != null)
            {
                _videoMonitorModel.Model.ChangeViewportSize(_cameraPreviewViewportId, _textEventSourceControl.Preview.PreviewSize, null, null);
            }
        }

        private void setCamera(ICameraAdapter camera)
        {
            // An adapter is replaced only when none is held or a different instance arrives; the
            // same instance keeps its subscription and frame.
            if (_cameraAdapterForPreview == null || !ReferenceEquals(_cameraAdapterForPreview, camera))
            {
                // The old viewport and subscription are torn down first. If setCameraAdapter then
                // refuses the new adapter, the field stays null and no preview is built.
                removeCamera();
                setCameraAdapter(camera);
                // Only adapters with a real camera get the connection-broken handler, and
                // removeCamera unsubscribes under the same condition.
                if (_cameraAdapterForPreview?.Camera != null)
                {
                    _cameraAdapterForPreview.IsConnectionBrokenChanged += cameraAdapter_IsConnectionBrokenChanged;
                }
            }

            // The access point is read from the passed adapter. A frame is rebuilt when none
            // exists, which always holds after removeCamera cleared it, or when the default
            // channel's access point has changed for the same adapter.
            var videoStreamAccessPoint = camera.DefaultVideoChannel?.ChannelAccessPoint;
            if (_cameraAdapterForPreview != null)
            {
                if (_videoFrame == null || _videoStreamAccessPoint != videoStreamAccessPoint)
                {
                    _videoStreamAccessPoint = videoStreamAccessPoint;
                    setVideoFrame(videoStreamAccessPoint);
                    _textEventSourceControl.Preview.ShowCameraPreview(_videoFrame);
                }
            }

            // This runs on every call, so the frame always reflects the adapter's current broken
            // flag.
            setConnectionBrokenState();
        }

        private void removeCamera()
        {
            // Removing the source does not depend on the adapter, so it runs even when no adapter
            // is held.
            removeSource();

            if (_cameraAdapterForPreview == null)
            {
                return;
            }

            if (_cameraAdapterForPreview.Camera != null)
            {
                _cameraAdapterForPreview.IsConnectionBrokenChanged -= cameraAdapter_IsConnectionBrokenChanged;
            }

            _cameraAdapterForPreview = null;
        }

        private void removeSource()
        {
            if (_cameraPreviewViewportId == -1)
            {
                return;
            }

            _videoMonitorModel.Model.RemoveSource(_cameraPreviewViewportId, true);
            // The id and the frame are reset together, so later checks on either one agree.
            _cameraPreviewViewportId = -1;
            _videoFrame = null;
        }

        private void cameraAdapter_IsConnectionBrokenChanged(object sender, EventArgs e)
        {
            setConnectionBrokenState();
        }

        private void setCameraAdapter(ICameraAdapter camera)
        {
            // An adapter with a camera is adopted only when PTZConfigure access to it is granted,
            // while an adapter without a camera is always adopted.
            if (camera.Camera != null && !DRAREREX.BusinessLayer.Utility.SecurityPermissionChecker.CheckCameraAccess(camera, Norvivio.Bl.Security.ECameraAccess.PTZConfigure))
            {
                return;
            }

            _cameraAdapterForPreview = camera;
        }

        private void setVideoFrame(string accessPoint)
        {
            // The preview is prepared at medium resolution and the current preview size, and the
            // factory writes the new viewport id into _cameraPreviewViewportId.
            _videoFrame = _videoControlsFactory.PreparePreviewForCamera(
                _cameraAdapterForPreview,
                _videoMonitorModel,
                _textEventSourceControl.Preview.PreviewSize,
                new VideoStreamParams
                {
                    AccessPoint = accessPoint,
                    Resolution = CameraStreamResolution.Medium,
                    ViewPortSize = _textEventSourceControl.Preview.PreviewSize,
                },
                false, out _cameraPreviewViewportId);
            
            if (_videoFrame != null && _cameraAdapterForPreview.Camera != null)
            {
                // For real cameras, privacy video starts switched off when the main domain grants
                // privacy-protection feature access; otherwise showing it is not allowed.
                _videoFrame.AllowShowPrivacyVideo = DRAREREX.BusinessLayer.Utility.SecurityPermissionChecker.CheckFeatureAccessForMainDomain(Norvivio.Bl.Security.EFeatureAccess.PrivacyProtection)
                    ? PrivacyVideoShowing.SwitchedOff
                    : PrivacyVideoShowing.NotAllowed;
            }
        }

        private void videoMonitorModel_ViewportUpdated(object sender, Framework.Utility.DataEventArgs<IEnumerable<int>> e)
        {
            // The model reports a batch of updated viewport ids, and the preview redraws only when
            // its own id is among them.
            if (e.Data.Contains(_cameraPreviewViewportId))
            {
                _textEventSourceControl.Preview.ProcessContentUpdate();
            }
        }

        private void setConnectionBrokenState()
        {
            // This is skipped while either the frame or the adapter is missing; every adapter
            // broken-state change calls it again.
            if (_videoFrame != null && _cameraAdapterForPreview != null)
            {
                _videoFrame.IsConnectionBroken = _cameraAdapterForPreview.IsConnectionBroken;
            }
        }

        #endregion

        /// <summary>
        /// Hides the base View behind the dialog interface, so ShowMode and
        /// UpdateCommandAvailability can be reached.
        /// </summary>
        protected new IDeviceConfigurationDialog View
        {
            get { return (IDeviceConfigurationDialog) base.View; }
        }

        #region methods prohibiting actions with objects

        protected override void ProcessDeviceSelection()
        {
            if (View.ShowMode == ConfigurationDialogShowMode.ChooseDevice)
            {
                // In device-choosing mode, add, cut and paste are enabled only when the parent is
                // the text event source settings node, while copy is always enabled; other modes
                // use the base rules.
                var objectCanBeModified = SelectedConfigurableObject.Parent.Type == DisplayableObjectType.EventSourceTextSettings;
                var arguments = new CommandAvailabilityParameterObject
                {
                    IsAddGroupButtonEnabled = objectCanBeModified,
                    IsCopyGroupButtonEnabled = true,
                    IsCutGroupButtonEnabled = objectCanBeModified,
                    IsPastGroupButtonEnabled = objectCanBeModified
                };
                View.UpdateCommandAvailability(arguments);
            }
            else
            {
                base.ProcessDeviceSelection();
            }
        }

        #endregion
    }
}
