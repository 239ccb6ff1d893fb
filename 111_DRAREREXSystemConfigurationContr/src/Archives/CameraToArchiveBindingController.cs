/*
 * Drives a camera-by-archive grid in the archive configuration dialog. It builds a matrix of
 * bitmaps: row 0 holds colored archive headers, column 0 holds camera titles, and every other cell
 * shows an icon for one camera-to-archive binding. Reinitialize must run before anything else,
 * because it sets the style and host, rebuilds the rows and the binding-to-cell map, and pushes
 * them to the view. After Start, camera activation and display-name changes rebuild the whole
 * grid, and selection changes refresh the property panel. Property changes on a binding redraw
 * only the affected cells.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.System.Configuration.Controllers.Archives
{
    public class CameraToArchiveBindingController : BaseController<IArchiveConfigurationDialog>
    {
        /// <summary>
        /// Null until Reinitialize supplies it; rebuildDataCollection logs a failure and leaves the
        /// grid empty while it is still null.
        /// </summary>
        private IArchiveConfigurationDialogStyle _style = null;
        private IObjectNamingService _namingService;
        private readonly IBusinessLayerProvider _businessLayerProvider;

        /// <summary>
        /// Maps each rendered binding to its cell, so a selected cell can be turned back into its
        /// binding. Row is the 1-based position among activated cameras and column is the 1-based
        /// archive position. The map is cleared and refilled on every rebuild.
        /// </summary>
        private readonly IDictionary<CameraToArchiveBindingConfigurableObject, CrossMappingCellLocation> _cameraToArchiveBindingWithLocationCollection;
        private IHost _host;
        /// <summary>
        /// Row 0 is the header, and each following row is one activated camera. Every row has
        /// ColumnCount + 1 entries, because column 0 is the title column.
        /// </summary>
        private IList<Bitmap[]> _dataCollection;
        /// <summary>
        /// Used to move work onto the UI thread when a handler is called from another thread.
        /// </summary>
        private readonly ISynchronizeInvoke _syncInvoke;
        /// <summary>
        /// Holds one subscription per rendered binding. All of them are disposed and cleared at the
        /// start of each rebuild, so bindings from an earlier grid stop calling back.
        /// </summary>
        private readonly IList<IDisposable> _objectPropertyChangedSubscriptions = new List<IDisposable>();

        public CameraToArchiveBindingController(IBusinessLayerProvider businessLayerProvider, IArchiveConfigurationDialog view) : base(view)
        {
            _businessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, "businessLayerProvider");
            _namingService = DependencyInjector.ServiceLocator.GetInstance<IObjectNamingService>();
            _syncInvoke = DependencyInjector.ServiceLocator.GetInstance<ISynchronizeInvoke>();
            _cameraToArchiveBindingWithLocationCollection = new Dictionary<CameraToArchiveBindingConfigurableObject, CrossMappingCellLocation>();
        }

        public IConfigurableObject HostConfigurableObject { get; private set; }
        /// <summary>
        /// Counts archives only; the title column is extra. It reads _host, so it needs
        /// Reinitialize to have run first.
        /// </summary>
        public int ColumnCount { get { return _host.Archives.Count; } }

        public override void Start()
        {
            // Repeated Start calls do nothing, so handlers are never attached twice.
            if (IsStarted) return;

            View.SelectedCameraToArchiveBindingChanged +=view_SelectedCameraToArchiveBindingChanged;
            _businessLayerProvider.ComponentPropertiesChangedObserver.IsActivatedChanged += componentPropertiesChangedObserver_IsActivatedChanged;
            _businessLayerProvider.ComponentPropertiesChangedObserver.DisplayNameChanged += componentPropertiesChangedObserver_DisplayNameChanged;
            base.Start();
        }

        public override void Stop()
        {
            // Stop before Start is ignored. The detach order mirrors Start.
            if (!IsStarted) return;
            _businessLayerProvider.ComponentPropertiesChangedObserver.IsActivatedChanged -= componentPropertiesChangedObserver_IsActivatedChanged;
            _businessLayerProvider.ComponentPropertiesChangedObserver.DisplayNameChanged -= componentPropertiesChangedObserver_DisplayNameChanged;
            View.SelectedCameraToArchiveBindingChanged -= view_SelectedCameraToArchiveBindingChanged;
            base.Stop();
        }

        /// <summary>
        /// Sets all state that the rendering methods read. toPreserveCurrentSelection is passed
        /// through to the view, so the caller decides whether the selected cell survives the
        /// refresh.
        /// </summary>
        public void Reinitialize(IConfigurableObject hostConfigurableObject, IArchiveConfigurationDialogStyle style, bool toPreserveCurrentSelection)
        {
            _style = Guard.ArgumentNotNull(style, "style");
            HostConfigurableObject = Guard.ArgumentNotNull(hostConfigurableObject, "hostConfigurableObject");
            _host = HostConfigurableObject.BusinessObject as IHost;
            foreach (CameraToArchiveBindingConfigurableObject configurableObject in HostConfigurableObject.Children.Where(o => o is CameraToArchiveBindingConfigurableObject))
            {
                configurableObject.CameraToArchiveBinding.GetArchiveBinding();
            }
            // The host check runs after the binding loop. If the business object is not an IHost,
            // the failure is reported here, before any rendering reads _host.
            Guard.ArgumentNotNull(_host, "HostConfigurableObject.BusinessObject as IHost");

            // Assigns a new list instead of clearing the old one, so a DataCollection reference
            // obtained before this call still holds the earlier rows.
            _dataCollection = new List<Bitmap[]>();
            rebuildDataCollection();

            reinitializeArchivesToCamerasLinking(toPreserveCurrentSelection);
        }

        public IEnumerable<Bitmap[]> DataCollection
        {
            get { return _dataCollection; }
        }

        /// <summary>
        /// Reverse lookup from a cell to its binding. It depends on CrossMappingCellLocation
        /// equality and scans the whole map. Header cells, title cells and cells with no binding
        /// give null.
        /// </summary>
        public CameraToArchiveBindingConfigurableObject GetSelectedConfigurableObject(CrossMappingCellLocation objectLocation)
        {
            if (_cameraToArchiveBindingWithLocationCollection.Values.Contains(objectLocation))
                return (_cameraToArchiveBindingWithLocationCollection
                            .Where(pair => pair.Value.Equals(objectLocation))
                            .Select(pair => pair.Key)).FirstOrDefault();

            return null;
        }

        public ConfigurableObjects.CameraToArchiveBinding GetCameraToArchiveBindingBy(CrossMappingCellLocation objectLocation)
        {
            CameraToArchiveBindingConfigurableObject configurableObject = GetSelectedConfigurableObject(objectLocation);
            
            // Null when no binding sits at that cell.
            return configurableObject != null ? configurableObject.BusinessObject : null;
        }

        /// <summary>
        /// A cell with no binding clears the property panel by passing nulls. Otherwise the panel
        /// gets the binding's displayable object and its named type descriptor.
        /// </summary>
        public void UpdatePropertiesOfSelectedBinding(CrossMappingCellLocation crossMappingCellLocation)
        {
            CameraToArchiveBindingConfigurableObject selectedConfigurableObject = GetSelectedConfigurableObject(crossMappingCellLocation);

            if (selectedConfigurableObject == null)
            {
                View.ReinitializeLinkedCameraToArchiveProperties(null, null);
                return;
            }
            View.ReinitializeLinkedCameraToArchiveProperties(selectedConfigurableObject.DisplayableObject, selectedConfigurableObject.GetDescriptorBy("cameraToArchiveBindingTypeDescriptor"));
        }

        #region Private methods
        /// <summary>
        /// A cell with no binding gets a blank 1x1 bitmap, so the view always receives an image.
        /// </summary>
        private Bitmap getBitmapForCameraToArchiveWritingMode(CrossMappingCellLocation objectLocation)
        {
            CameraToArchiveBindingConfigurableObject selectedConfigurableObject = GetSelectedConfigurableObject(objectLocation);

            return selectedConfigurableObject == null ? new Bitmap(1, 1) : getBitmapForCameraToArchiveWritingMode(selectedConfigurableObject);
        }

        /// <summary>
        /// Picks the cell icon from the default-archive flag and the custom-FPS flag. For example,
        /// DefaultArchive true with IsCustomFpsMode false gives DefaultArchiveWritingFullIcon, and
        /// DefaultArchive false with custom FPS on gives ArchiveWritingScalingIcon.
        /// </summary>
        private Bitmap getBitmapForCameraToArchiveWritingMode(CameraToArchiveBindingConfigurableObject cameraToArchiveBindingObject)
        {
            var writingMode = cameraToArchiveBindingObject.GetCameraToArchiveWritingMode();
            bool isCustomMode = cameraToArchiveBindingObject.IsCustomFpsMode;
            // The writing modes share one icon set. The icon shows only whether this is the default
            // archive and whether custom FPS is on, not which of the three modes is set.
            switch (writingMode)
            {
                case CameraToArchiveWritingMode.Full:
                case CameraToArchiveWritingMode.InsideOfTimeZone:
                case CameraToArchiveWritingMode.OnDemand:
                    if (cameraToArchiveBindingObject.DefaultArchive)
                    {
                        if (!isCustomMode)
                        {
                            return _style.DefaultArchiveWritingFullIcon;
                        }
                        else
                        {
                            return _style.DefaultArchiveWritingScalingIcon;
                        }
                    }
                    else
                    {
                        if (!isCustomMode)
                        {
                            return _style.ArchiveWritingFullIcon;
                        }
                        else
                        {
                            return _style.ArchiveWritingScalingIcon;   
                        }
                    }
                // Mode None ignores both flags and always shows the none icon.
                case CameraToArchiveWritingMode.None:
                    return _style.ArchiveWritingNoneIcon;
                // A mode value outside the listed cases yields no image.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Clears rows, disposes subscriptions and empties the map, in that order. The map must be
        /// empty before rendering, because findCameraArchiveConfigurableObject skips any binding
        /// already in it.
        /// </summary>
        private void rebuildDataCollection()
        {
            _dataCollection.Clear();
            unsubscribeFromCameraToArchiveConfigurableObjects();
            _cameraToArchiveBindingWithLocationCollection.Clear();
            if (_style == null)
            {
                Guard.LogAndFail("[CameraToArchiveBindingController]: style is null");
                return;
            }
            // With no archives nothing is added, not even the header row.
            if (ColumnCount == 0)
                return;

            _dataCollection.Add(getHeaderImages());
            // Counts only activated cameras, so rows have no gaps. For example, if A is active, B
            // inactive and C active, A gets row 1 and C row 2. B gets no row, and its bindings get
            // no cell.
            int cameraIndex = 1;
            // Row order follows CameraAdapterComparer rather than the host's own camera order.
            var cameras = _host.Cameras.OrderBy(camera => camera, new DRAREREX.BusinessLayer.Contracts.LogicalObjects.CameraAdapterComparer());
            foreach (var camera in cameras)
            {
                if (camera.IsActivated)
                {
                    _dataCollection.Add(renderCameraToArchiveWritingModeFor(camera, cameraIndex));
                    cameraIndex++;
                }
            }
        }

        private Bitmap[] getHeaderImages()
        {
            var headerRowData = new Bitmap[ColumnCount + 1];
            // Column 0 of the header row is a blank corner cell.
            headerRowData[0] = new Bitmap(1, 1);
            int archiveIndex = 1;
            foreach (var archive in _host.Archives)
            {
                // Header columns follow _host.Archives order, and the camera rows use the same
                // order, so a column index names the same archive in every row.
                headerRowData[archiveIndex] = renderHeaderImageOf(archive, _style.ArchiveMappingHeaderMaskIcon);
                archiveIndex++;
            }
            return headerRowData;
        }

        private Bitmap[] renderCameraToArchiveWritingModeFor(ICamera camera, int cameraIndex)
        {
            var rowData = new Bitmap[ColumnCount + 1];
            // Column 0 holds the camera title image.
            rowData[0] = renderTitleOf(camera);
            int dataMatrixColumnIndex = 1;
            foreach (var archive in _host.Archives)
            {
                var configurableObject = findCameraArchiveConfigurableObject(camera, archive);
                if (configurableObject != null)
                {
                    var subscribedObject = configurableObject;
                    // The handler is called with the binding as sender. The returned handle is
                    // kept so the next rebuild can dispose it.
                    _objectPropertyChangedSubscriptions.Add(configurableObject.ObjectPropertyChanged.Subscribe(
                        e => cameraToArchiveBindingConfigurableObject_ObjectPropertyChanged(subscribedObject, e)));
                    // Dictionary.Add throws on a duplicate key; the skip in
                    // findCameraArchiveConfigurableObject keeps each binding unique.
                    _cameraToArchiveBindingWithLocationCollection.Add(configurableObject,
                                                                      CrossMappingCellLocation.CreateSpecifiedCellIndex(
                                                                          cameraIndex, dataMatrixColumnIndex));
                    rowData[dataMatrixColumnIndex] = getBitmapForCameraToArchiveWritingMode(configurableObject);
                }
                else
                {
                    // A camera/archive pair with no binding is logged, and its cell stays null in
                    // the row.
                    Guard.LogAndFail(
                        "[CameraToArchiveBindingController].renderCameraToArchiveWritingModeFor: configurableObject is null. ICamera = {0}, IArchive = {1}",
                        camera, archive);
                }
                // The column index moves on even when no binding was found, so later archives keep
                // their columns.
                dataMatrixColumnIndex++;
            }
            return rowData;
        }

        private void unsubscribeFromCameraToArchiveConfigurableObjects()
        {
            foreach (var subscription in _objectPropertyChangedSubscriptions)
            {
                subscription.Dispose();
            }
            _objectPropertyChangedSubscriptions.Clear();
        }

        /// <summary>
        /// Scans all host children for every cell, so the cost grows with cameras times archives
        /// times children. It returns the first unplaced ArchiveBinding whose archive and camera
        /// match, or null.
        /// </summary>
        private CameraToArchiveBindingConfigurableObject findCameraArchiveConfigurableObject(ICamera camera, IArchive archive)
        {
            foreach (CameraToArchiveBindingConfigurableObject configurableObject in HostConfigurableObject.Children.Where(o => o is CameraToArchiveBindingConfigurableObject))
            {
                // Only ArchiveBinding children are considered. Objects already placed in the map are
                // skipped so that one binding is never assigned to two cells.
                if (configurableObject.DisplayableObject.Type != DisplayableObjectType.ArchiveBinding ||
                    _cameraToArchiveBindingWithLocationCollection.ContainsKey(configurableObject))
                    continue;

                var cameraToArchiveBinding = configurableObject.BusinessObject;
                if (cameraToArchiveBinding == null)
                {
                    // A binding child without a business object is logged and skipped.
                    Guard.LogAndFail("[CameraToArchiveBindingController] :");
                    continue;
                }
                if (cameraToArchiveBinding.Archive == archive &&
                    ReferenceEquals(cameraToArchiveBinding.Camera, camera))
                    return configurableObject;
            }
            return null;
        }

        /// <summary>
        /// The image is as wide as the icon plus the measured name, and as tall as the icon. The
        /// name is drawn to the right of the icon in black and cut with an ellipsis.
        /// </summary>
        private Bitmap renderTitleOf(ICamera camera)
        {
            string cameraName = _namingService.GetShortDisplayName(camera);
            // Copies the style icon, which is then drawn into the new image.
            var softwareCameraIcon = new Bitmap(_style.CameraIcon);
            var tempImage = new Bitmap(TextRenderer.MeasureText(cameraName, _style.ArchiveToCameraMappingTitleFont).Width + softwareCameraIcon.Width, softwareCameraIcon.Height);
            using (var tempGraphics = Graphics.FromImage(tempImage))
            {
                tempGraphics.SmoothingMode = global::System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                tempGraphics.TextRenderingHint = global::System.Drawing.Text.TextRenderingHint.AntiAlias;
                tempGraphics.DrawImage(softwareCameraIcon, 0, 0);
                try
                {
                    TextRenderer.DrawText(tempGraphics, cameraName, _style.ArchiveToCameraMappingTitleFont, new Point(softwareCameraIcon.Width, 0), Color.Black, TextFormatFlags.EndEllipsis);
                }
                catch (Exception e)
                {
                    // A drawing error is only logged, and the title image still holds the icon.
                    Log.Error(e, "[CameraToArchiveBindingController]: Can't draw camera name");
                }
                tempGraphics.Flush();
            }
            return tempImage;
        }

        /// <summary>
        /// Colorizes the header mask for one archive. The color at the mask's center pixel is
        /// replaced with the archive's display color; for a 32x32 mask that pixel is (16,16). Every
        /// pixel of that exact color changes, so the mask's center color sets the area that is
        /// tinted.
        /// </summary>
        private static Bitmap renderHeaderImageOf(IArchive archive, Bitmap maskArchive)
        {
            // deep copy of image mask
            var headerImage = new Bitmap(maskArchive);
            // get color
            var maskColor = headerImage.GetPixel(maskArchive.Width/2, maskArchive.Height/2);
            // colorize
            return headerImage.ReplaceColor(maskColor, archive.DisplayColor);
        }

        private void componentPropertiesChangedObserver_IsActivatedChanged(object sender, DataEventArgs<IActivatedComponent> e)
        {
            var host = HostConfigurableObject.BusinessObject as IHost;
            if (host == null)
            {
                Guard.LogAndFail("[ArchiveConfigurationController] OnComponentIsActivatedChanged: IHost equal to null.");
                return;
            }
            var camera = e.Data as ICamera;
            // Only cameras of this host trigger a rebuild; other components and other hosts'
            // cameras are ignored.
            if (camera == null || camera.Host != host)
            {
                return;
            }
            rebuildDataCollection();
            reinitializeArchivesToCamerasLinking(true);
        }

        /// <summary>
        /// Any display-name change rebuilds the grid, with no check of which component changed.
        /// </summary>
        private void componentPropertiesChangedObserver_DisplayNameChanged(object sender, DataEventArgs<IFriendlyNamedComponent> e)
        {
            rebuildDataCollection();
            reinitializeArchivesToCamerasLinking(true);
        }

        /// <summary>
        /// If called off the UI thread, it posts itself asynchronously to the UI thread with the
        /// same argument and returns. Only the view update is marshalled this way.
        /// </summary>
        private void reinitializeArchivesToCamerasLinking(bool toPreserveCurrentSelection)
        {
            if (_syncInvoke.InvokeRequired)
            {
                _syncInvoke.AsyncMarshalToUIThreadIfRequired(reinitializeArchivesToCamerasLinking, toPreserveCurrentSelection);
                return;
            }

            var host = HostConfigurableObject.BusinessObject as IHost;
            if (host == null)
            {
                Guard.LogAndFail("[ArchiveConfigurationController] archiveToCameraGenerator_ArchiveToCameraMappingDataChanged: IHost equal to null.");
                return;
            }
            // Names are listed in archive order, matching the header columns.
            var archives = _host.Archives.Select(archive => archive.DisplayName).ToList();
            View.ReinitializeArchivesToCamerasLinking(host.Name, ColumnCount, DataCollection, archives, toPreserveCurrentSelection);
        }

        void cameraToArchiveBindingConfigurableObject_ObjectPropertyChanged(object sender, ObjectPropertyChangedEventArgs e)
        {
            // A true result means the handler was sent through the UI thread, so this call returns
            // without doing the work again.
            if (_syncInvoke.SyncMarshalToUIThreadIfRequired(cameraToArchiveBindingConfigurableObject_ObjectPropertyChanged, sender, e))
                return;

            // Changes are applied to the binding at the view's selected cell; the sender argument
            // is not read.
            var objectLocation = View.SelectedPairArchiveAndCamera;
            var selectedBindingConfigurableObject = GetSelectedConfigurableObject(objectLocation);
            if (selectedBindingConfigurableObject == null)
            {
                View.ReinitializeLinkedCameraToArchiveProperties(null, null);
                return;
            }

            if (e.PropertyName == "Mode")
            {
                // A Mode change refreshes the property panel.
                View.ReinitializeLinkedCameraToArchiveProperties(selectedBindingConfigurableObject.DisplayableObject, selectedBindingConfigurableObject.GetDescriptorBy("cameraToArchiveBindingTypeDescriptor"));
            }
            // When the selected binding becomes the default, the same camera's other bindings to
            // other archives lose their default flag. Bindings with mode None are left as they
            // are.
            if((e.PropertyName == "DefaultArchive" && 
                selectedBindingConfigurableObject.DefaultArchive))
            {
                var defaultArchiveBindingObjectCollection = getBindingForResetDefaultArchive(selectedBindingConfigurableObject);
                foreach (var defaultArchiveBindingObject in defaultArchiveBindingObjectCollection)
                {
                    defaultArchiveBindingObject.DefaultArchive = false;
                }
            }
            // Only these three properties change the cell icon, so only they cause a redraw.
            if (e.PropertyName == "Mode" || 
                e.PropertyName == "DefaultArchive" ||
                e.PropertyName == "CustomFPS")
            {
                updateBindingImages(objectLocation, selectedBindingConfigurableObject);
            }
        }

        /// <summary>
        /// The result is lazy; it is evaluated while the caller loops over it and resets flags.
        /// </summary>
        private IEnumerable<CameraToArchiveBindingConfigurableObject> getBindingForResetDefaultArchive(CameraToArchiveBindingConfigurableObject selectedBindingConfigurableObject)
        {
            return getAllBindingConfigurableObjectsExceptSelected(selectedBindingConfigurableObject)
                    .Where(o => checkBindingsForResetDefaultArchive(selectedBindingConfigurableObject, o));
        }

        /// <summary>
        /// True when the second binding has the same camera but a different archive, its mode is
        /// not None, and its DefaultArchive is set.
        /// </summary>
        private bool checkBindingsForResetDefaultArchive(CameraToArchiveBindingConfigurableObject firstBindingConfigurableObject, CameraToArchiveBindingConfigurableObject secondBindingConfigurableObject)
        {
            return checkSameCameraAndDifferentArchive(firstBindingConfigurableObject, secondBindingConfigurableObject) &&
                    secondBindingConfigurableObject.GetCameraToArchiveWritingMode() != CameraToArchiveWritingMode.None && secondBindingConfigurableObject.DefaultArchive;
        }

        /// <summary>
        /// Redraws the selected cell. If the binding is now the default, every other cell in the
        /// same camera's row is redrawn as well, since those icons may have lost default status.
        /// </summary>
        private void updateBindingImages(CrossMappingCellLocation selectedPairArchiveAndCamera, CameraToArchiveBindingConfigurableObject selectedBindingConfigurableObject)
        {
            updateImageOfSelectedCameraToArchiveBinding(selectedPairArchiveAndCamera);
            if (selectedBindingConfigurableObject.DefaultArchive)
            {
                var cellLocationCollection = getBindingConfObjectsWithDiffArchiveButSameCameraFor(selectedBindingConfigurableObject);
                foreach (var cellLocation in cellLocationCollection)
                {
                    updateImageOfSelectedCameraToArchiveBinding(cellLocation);
                }
            }
        }

        /// <summary>
        /// Keeps only ArchiveBinding children other than the given object, compared by reference.
        /// </summary>
        private IEnumerable<CameraToArchiveBindingConfigurableObject> getAllBindingConfigurableObjectsExceptSelected(CameraToArchiveBindingConfigurableObject cameraToArchiveBindingObject)
        {
            // Cast assumes every ArchiveBinding child is a CameraToArchiveBindingConfigurableObject.
            // Any other type would throw during enumeration.
            return HostConfigurableObject.Children.Where(co => co.DisplayableObject.Type == DisplayableObjectType.ArchiveBinding &&
                !ReferenceEquals(co, cameraToArchiveBindingObject)).Cast<CameraToArchiveBindingConfigurableObject>();
        }

        /// <summary>
        /// Compares archives and cameras by reference. True means the same camera bound to another
        /// archive.
        /// </summary>
        private bool checkSameCameraAndDifferentArchive(CameraToArchiveBindingConfigurableObject firstConfigurationObject, CameraToArchiveBindingConfigurableObject secondConfigurationObject)
        {
            return !ReferenceEquals(secondConfigurationObject.CameraToArchiveBinding.Archive, firstConfigurationObject.CameraToArchiveBinding.Archive) &&
                    ReferenceEquals(secondConfigurationObject.CameraToArchiveBinding.Camera, firstConfigurationObject.CameraToArchiveBinding.Camera);
        }

        /// <summary>
        /// Only looks at bindings that have a cell, so bindings of deactivated cameras are never
        /// redrawn.
        /// </summary>
        private IEnumerable<CrossMappingCellLocation> getBindingConfObjectsWithDiffArchiveButSameCameraFor(CameraToArchiveBindingConfigurableObject cameraToArchiveBindingObject)
        {
            return (from valuePair in _cameraToArchiveBindingWithLocationCollection
                        where checkSameCameraAndDifferentArchive(cameraToArchiveBindingObject, valuePair.Key)
                        select valuePair.Value);
        }

        private void updateImageOfSelectedCameraToArchiveBinding(CrossMappingCellLocation selectedPairArchiveAndCamera)
        {
            // Looks the icon up again from the cell, so a cell whose binding has gone is drawn
            // blank.
            View.UpdateCameraToArchiveImage(selectedPairArchiveAndCamera, getBitmapForCameraToArchiveWritingMode(selectedPairArchiveAndCamera));
        }
        #endregion

        #region Event handlers
        private void view_SelectedCameraToArchiveBindingChanged(object sender, DataEventArgs<CrossMappingCellLocation> e)
        {
            // Each selection change in the view refreshes the property panel for the new cell.
            UpdatePropertiesOfSelectedBinding(e.Data);
        }
        #endregion
    }
}
