/*
 * Lets a user draw, edit and delete privacy mask polygons over a video source's view, and keeps
 * the video source's privacy mask units in step with them. Start subscribes to the view's
 * mouse-down and loads the existing mask units as PrivacyMask elements into
 * CurrentElementCollection, keyed by uid. UpdateView then turns each element into a polygon
 * primitive controller and hands the primitives to the view. A mouse-down creates a new unit
 * through the configuration service and passes the click to the new, empty primitive. Later edits
 * copy the polygon's points back to the unit, deletion marks the unit as removing, and each change
 * raises ConfigurationChanged.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Detectors.Adapters;
using DRAREREX.System.Configuration.Controllers.Detectors.Builders;
using DRAREREX.System.Contracts;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using ILogger = DRAREREX.Framework.BaseUtils.Logging.ILogger;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    /// <summary>
    /// Контроллер управляет масками приватности
    /// </summary>
    public class PrivacyMaskController : IDisposable
    {
        #region Constants

        /// <summary>
        /// Shared by all instances; used to log failures in mask creation and loading.
        /// </summary>
        private static readonly ILogger Log
            = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<PrivacyMaskController>();

        #endregion

        #region Constructors

        /// <summary>
        /// Sets up controller's instance
        /// </summary>
        public PrivacyMaskController(
            IPrimitiveView view,
            IUIControlsFactory controlsFactory,
            IVideoSourceUnitTypeDescriptor videoSourceUnit)
        {
            _view = view;
            _controlsFactory = controlsFactory.ArgumentNotNull(nameof(controlsFactory));
            _videoSourceUnit = videoSourceUnit.ArgumentNotNull(nameof(videoSourceUnit));
            _primitiveControllers = new List<IPrimitiveController>();
            CurrentElementCollection = new Dictionary<string, IVisualElement>();
        }

        #endregion

        #region Events

        /// <summary>
        /// Configuration's changed event handling
        /// </summary>
        public event EventHandler ConfigurationChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Elements shown by the controller, keyed by uid. Primitive controllers are rebuilt from
        /// its values on each UpdateView, so whatever is in here is what gets drawn.
        /// </summary>
        public IDictionary<string, IVisualElement> CurrentElementCollection { get; }

        #endregion

        /// <summary>
        /// проверяет, валидные ли у нас компоненты
        /// </summary>
        public bool IsValid
        {
            get
            {
                // True only when every primitive reports itself completed; with no primitives, All
                // returns true.
                return _primitiveControllers.All(c => c.GraphicPrimitive.IsCompleted);
            }
        }

        #region Service Members

        /// <summary>
        /// Clears all primitives
        /// </summary>
        private void clearPrimitives()
        {
            // disposeController unsubscribes both handlers before disposing, so a disposed
            // controller can no longer call back into this one.
            _primitiveControllers.ForEach(disposeController);
            _primitiveControllers.Clear();
            _view.Clear();
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Copies the points of an edited PrivacyMask into the unit with the same uid as a new
        /// polygon, replacing the unit's points as a whole. Controllers whose business object is
        /// not a PrivacyMask, and masks without a matching unit, leave the units unchanged.
        /// </summary>
        private void setPrivacyMask(IPrimitiveController changedController)
        {
            if (changedController?.BusinessObject is not PrivacyMask privacyMaskElement)
            {
                return;
            }

            changedController.Save();

            var privacyMaskUnits = _videoSourceUnit
                .GetUnitsOfType(UnitType.PrivacyMask)
                .OfType<IPrivacyMaskUnitTypeDescriptor>();

            var privacyMaskUnit = privacyMaskUnits.FirstOrDefault(u => u.Uid == privacyMaskElement.Uid);
            if (privacyMaskUnit != null)
            {
                var points =
                    privacyMaskElement.Points.Select(p => new Norvivio.Bl.Primitive.Point() {X = p.X, Y = p.Y}).ToList();
                var polygon = new Norvivio.Bl.Primitive.SimplePolygon();
                polygon.Points.AddRange(points);
                privacyMaskUnit.Points = polygon;
            }
        }

        private void primitiveController_PrimitiveChanged(object sender, EventArgs e)
        {
            // Events that arrive before Start or after Stop are dropped without touching units or
            // the view.
            if (_isStarted == false)
            {
                return;
            }

            if (sender is IPrimitiveController primitiveController)
            {
                setPrivacyMask(primitiveController);
            }

            // The change is announced first; the refresh then shares the full primitive list among
            // polygons again and pushes it to the view.
            onConfigurationChanged();
            updateExistingPrimitivesAndMask();
        }

        /// <summary>
        /// Handles deletion of a primitive by the user: the matching unit is flagged, the
        /// controller is detached and disposed, and its element is forgotten.
        /// </summary>
        private void primitiveController_PrimitiveRemoved(object sender, EventArgs e)
        {
            if (_isStarted == false)
            {
                return;
            }

            if (sender is IPrimitiveController primitiveController)
            {
                if (primitiveController.BusinessObject is PrivacyMask privacyMask)
                {
                    var privacyMaskUnit = _videoSourceUnit
                        .GetUnitsOfType(UnitType.PrivacyMask)
                        .FirstOrDefault(u => u.Uid == privacyMask.Uid);
                    if (privacyMaskUnit != null)
                    {
                        // Flagging the unit, not deleting it here, is what makes LoadPrivacyMasks
                        // skip it on later loads.
                        privacyMaskUnit.IsRemoving = true;
                    }
                }

                // Detaching before removal means this controller raises no further events into
                // this class.
                disposeController(primitiveController);
                _primitiveControllers.Remove(primitiveController);

                // Without this, the next UpdateView would rebuild a primitive for the deleted
                // mask.
                if (primitiveController.BusinessObject is IVisualElement element)
                {
                    CurrentElementCollection.Remove(element.GetUid());
                }
            }

            onConfigurationChanged();
            updateExistingPrimitivesAndMask();
        }

        private void disposeController(IPrimitiveController controller)
        {
            controller.PrimitiveChanged -= primitiveController_PrimitiveChanged;
            controller.PrimitiveRemoved -= primitiveController_PrimitiveRemoved;
            controller.Dispose();
        }

        #region Raising events

        /// <summary>
        /// Raises configuration changed event
        /// </summary>
        private void onConfigurationChanged()
        {
            ConfigurationChanged.Call(this);
        }

        #endregion

        #region Building primitives

        /// <summary>
        /// Creates all primitives
        /// </summary>
        /// <returns>List of primitives to redraw</returns>
        private IEnumerable<IGraphicPrimitive> createGraphicPrimitives()
        {
            // Cleared without disposing; its only caller, UpdateView, has already disposed the old
            // controllers via clearPrimitives.
            _primitiveControllers.Clear();

            if (CurrentElementCollection.Any() == false)
            {
                return new List<IGraphicPrimitive>();
            }

            // Only elements that pass the zone test and are PrivacyMask objects get a controller.
            _primitiveControllers.AddRange(GetAllZonePrimitiveControllers());

            // Each new controller is wired to the change and remove handlers, and its primitive is
            // marked deletable.
            foreach (IPrimitiveController controller in _primitiveControllers)
            {
                controller.PrimitiveChanged += primitiveController_PrimitiveChanged;
                controller.PrimitiveRemoved += primitiveController_PrimitiveRemoved;
                controller.GraphicPrimitive.IsDeletable = true;
            }

            return updateExistingPrimitives();
        }

        /// <summary>
        /// Gives every polygon primitive the full list of current primitives, itself included, and
        /// returns that same list; non-polygon primitives are listed but get no such update.
        /// </summary>
        private List<IGraphicPrimitive> updateExistingPrimitives()
        {
            //Обновляем всю коллекцию примитивов
            List<IGraphicPrimitive> primitives =
                _primitiveControllers.Select(controller => controller.GraphicPrimitive).ToList();

            //Обновляем коллекцию существующих примитивов у примитивов полигонов
            foreach (IPrimitiveController controller in _primitiveControllers)
            {
                if (controller.GraphicPrimitive is PolygonPrimitive item)
                {
                    item.SetExistingPrimitives(primitives);
                }
            }

            return primitives;
        }

        /// <summary>
        /// Used after edits and removals: it keeps the existing controllers rather than rebuilding
        /// them as UpdateView does, and passes the view a copy of the list.
        /// </summary>
        private void updateExistingPrimitivesAndMask()
        {
            List<IGraphicPrimitive> primitives = updateExistingPrimitives();
            _view.SetPrimitives(primitives.ToList());
        }


        #endregion

        /// <summary>
        /// On each click, creates a privacy mask unit for the video source, adds an empty
        /// PrivacyMask for it, rebuilds the view and forwards the same mouse-down to the new mask's
        /// primitive. Being async void, its exceptions cannot reach a caller, so they are caught
        /// and logged here.
        /// </summary>
        private async void view_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            // A click already marked as trapped is ignored, so no mask is created for it.
            if (e.Trapped == true)
            {
                return;
            }

            try
            {
                var service = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>()
                    .RootCollection.GetRoot(_videoSourceUnit.Domain).ConfigurationService;
                var factory = await service.GetUnitFactoryAsync<IPrivacyMaskUnitFactory>(UnitType.PrivacyMask,
                    _videoSourceUnit);

                // Without a factory no unit is created and the click has no effect.
                if (factory == null)
                {
                    return;
                }

                // Every new mask gets the InnerPatternMask type; the factory's properties are
                // copied into descriptors by createProperty, under a fresh GUID uid.
                var property =
                    factory.Create(Norvivio.Bl.Settings.GDPRSettings.Types.EPrivacyMaskType.InnerPatternMask);
                var createdUnit = new ConfigUnit
                {
                    Uid = Guid.NewGuid().ToString(),
                    Type = property.Type,
                    Properties = property.Properties.Select(createProperty).ToList(),
                };

                var privacyMaskUnit = service.CreateUnit(createdUnit, _videoSourceUnit);
                _videoSourceUnit.AddPrivacyMask(privacyMaskUnit);
                // The element takes the uid of the unit returned by CreateUnit, which
                // setPrivacyMask and the remove handler use to find that unit; it starts with no
                // points.
                var element = new PrivacyMask(privacyMaskUnit.Uid, new List<PointF>());
                CurrentElementCollection.Add(element.Uid, element);
                UpdateView();

                // Matched by reference: zoneCreator receives this same element object from
                // CurrentElementCollection.
                IPrimitiveController primitiveController = _primitiveControllers.FirstOrDefault(controller => controller.BusinessObject == element);
                primitiveController?.GraphicPrimitive.ProcessMouseDown(e);

                onConfigurationChanged();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error when creating a mask");
            }
        }

        #endregion

        /// <summary>
        /// Builds new, editable controllers for the qualifying elements on each call; the result is
        /// separate from _primitiveControllers until createGraphicPrimitives stores it.
        /// </summary>
        public IEnumerable<IPrimitiveController> GetAllZonePrimitiveControllers()
        {
            return getPrimitivesForVisualElements(false, isVisualElementZone(), zoneCreator).ToList();
        }

        /// <summary>
        /// Builds a polygon primitive in the view's drawing area and style, drawn in the privacy
        /// mask colour, and wraps it with the mask in a PrivacyMaskPolygonPrimitiveController.
        /// </summary>
        private IPrimitiveController zoneCreator(PrivacyMask businessObject, bool isReadOnly)
        {
            var builder = new DetectorPolygonPrimitiveBuilder(businessObject,
                _controlsFactory,
                _view.DrawingArea,
                _view.Style,
                isReadOnly,
                3,
                100,
                string.Empty,
                PrimitiveViewStyle.COLOR_FOR_PRIVACY_MASK_PRIMITIVE);

            return new PrivacyMaskPolygonPrimitiveController(businessObject, builder, _view);
        }

        /// <summary>
        /// Filters the element values with condition, keeps only PrivacyMask ones, and calls
        /// creator once per element with the same isReadonly flag.
        /// </summary>
        private IEnumerable<IPrimitiveController> getPrimitivesForVisualElements(bool isReadonly,
                                                                                 Func<IVisualElement, bool> condition,
                                                                                 global::System.Func<PrivacyMask, bool, IPrimitiveController> creator)
        {
            var list = new List<IPrimitiveController>();
            foreach (var collection in CurrentElementCollection.Values.Where(condition))
            {
                if (collection is PrivacyMask element)
                {
                    list.Add(creator.Invoke(element, isReadonly));
                }
            }

            return list;
        }

        /// <summary>
        /// Accepts closed polylines that are not vertical, not segments and have no normal
        /// direction; the fixed flags of PrivacyMask always satisfy it.
        /// </summary>
        private static Func<IVisualElement, bool> isVisualElementZone()
        {
            return elem => isVisualElementPolyline(elem, false, true, false, false);
        }

        /// <summary>
        /// Non-polyline elements give false; for polylines all four flags must equal the requested
        /// values exactly.
        /// </summary>
        private static bool isVisualElementPolyline(IVisualElement element,
                                                    bool hasNormalDirection,
                                                    bool isClosed,
                                                    bool isVertical,
                                                    bool isSegment)
        {
            if (element is IPolyline polyline)
            {
                return polyline.HasNormalDirection == hasNormalDirection &&
                       polyline.IsClosed == isClosed &&
                       polyline.IsVertical == isVertical &&
                       polyline.IsSegment == isSegment;
            }

            return false;
        }

        /// <summary>
        /// Узел модели камеры.
        /// </summary>
        private readonly IVideoSourceUnitTypeDescriptor _videoSourceUnit;

        /// <summary>
        /// Фабрика графических контролов
        /// </summary>
        private readonly IUIControlsFactory _controlsFactory;

        /// <summary>
        /// List of controller for all primitives
        /// </summary>
        private readonly List<IPrimitiveController> _primitiveControllers;


        /// <summary>
        /// Вью для контроллера
        /// </summary>
        private readonly IPrimitiveView _view;

        /// <summary>
        /// Indicates whether the controller is working
        /// </summary>
        private bool _isStarted;

        /// <summary>
        /// Copies a factory property's id, value and read-only flag into a descriptor for the new
        /// ConfigUnit.
        /// </summary>
        private Norvivio.Bl.Config.PropertyDescriptor createProperty(Norvivio.Bl.Config.Property property)
        {
            return new Norvivio.Bl.Config.PropertyDescriptor()
            {
                Id = property.Id,
                Value = property.Value,
                Readonly = property.Readonly
            };
        }

        /// <summary>
        /// Does nothing if already started. _isStarted is set before loading, so the handlers of
        /// the loaded primitives are active at once.
        /// </summary>
        public void Start()
        {
            if (_isStarted == false)
            {
                _view.MouseDown += view_MouseDown;
                _isStarted = true;
                LoadPrivacyMasks();
            }
        }

        /// <summary>
        /// Current primitives stay on the view, but their edits and removals are then ignored and
        /// clicks no longer create masks.
        /// </summary>
        public void Stop()
        {
            if (_isStarted == true)
            {
                _view.MouseDown -= view_MouseDown;
                _isStarted = false;
            }
        }

        /// <summary>
        /// Disposes all controllers, empties the view and forgets every element; units on the video
        /// source are not touched.
        /// </summary>
        public void Clear()
        {
            clearPrimitives();
            _view.SetPrimitives(new List<IGraphicPrimitive>());
            CurrentElementCollection.Clear();
        }

        /// <summary>
        /// Replaces the whole element set; CurrentElementCollection is a Dictionary, so a duplicate
        /// uid makes Add throw.
        /// </summary>
        public void AddElements(IList<IVisualElement> elements)
        {
            elements.ArgumentNotNull(nameof(elements));

            Clear();
            elements.ForEach(element => CurrentElementCollection.Add(element.GetUid(), element));
            UpdateView();
        }

        /// <summary>
        /// Rebuilds the elements from the video source's mask units, skipping units flagged as
        /// removing and units with fewer than three points. Any exception is logged instead of
        /// propagated.
        /// </summary>
        public void LoadPrivacyMasks()
        {
            Clear();

            try
            {
                var units = _videoSourceUnit.GetUnitsOfType(UnitType.PrivacyMask)
                    .Where(u => !u.IsRemoving)
                    .OfType<IPrivacyMaskUnitTypeDescriptor>();

                var visualElements = new List<IVisualElement>();
                units.ForEach(unit =>
                {
                    // A missing polygon or point list makes the comparison false, so such units
                    // are skipped like short ones; a unit with two points is skipped as well.
                    if (unit.Points?.Points?.Count >= 3)
                    {
                        // Unit coordinates are cast to float to fit PointF.
                        var points = unit.Points.Points.Select(p => new PointF((float)p.X, (float)p.Y)).ToList();
                        var privacyMask = new PrivacyMask(unit.Uid, points);
                        visualElements.Add(privacyMask);
                    }
                });

                // AddElements calls Clear again before adding, then draws the masks.
                AddElements(visualElements);
            }
            catch (Exception e)
            {
                Log.Error(e, "LoadPrivacyMasksFromServer: error loading masks");
            }
        }

        /// <summary>
        /// Disposes the existing controllers and builds one per qualifying element; with an empty
        /// collection the view stays cleared.
        /// </summary>
        public void UpdateView()
        {
            clearPrimitives();

            if (CurrentElementCollection.Any())
            {
                _view.SetPrimitives(createGraphicPrimitives().ToList());
            }
        }

        /// <summary>
        /// Clears controllers, view and elements like Clear.
        /// </summary>
        public void Dispose()
        {
            Clear();
        }
    }

    public partial class PrivacyMask : IPolyline
    {
        /// <summary>
        /// Fixed at construction; it is the key in CurrentElementCollection and the value matched
        /// against unit uids.
        /// </summary>
        public string Uid { get; }

        private List<PointF> _points = new List<PointF>();

        /// <summary>
        /// A new GUID string is used when no unit uid is given.
        /// </summary>
        public PrivacyMask()
        {
            Uid = Guid.NewGuid().ToString();
        }

        public PrivacyMask(string id, IEnumerable<PointF> points)
        {
            Uid = id;
            _points = points.ToList();
        }

        /// <summary>
        /// Both getter and setter copy, so changing the returned list does not change the mask; its
        /// points change only by assigning Points.
        /// </summary>
        public IList<PointF> Points
        {
            get => new List<PointF>(_points);
            set => _points = new List<PointF>(value);
        }

        /// <summary>
        /// mark it as not vertical
        /// </summary>
        public bool IsVertical => false;

        /// <summary>
        /// mark is as not segment, so it would have to be closed
        /// </summary>
        public bool IsSegment => false;

        /// <summary>
        /// means nothing for non-segment polyline
        /// </summary>
        public bool HasNormalDirection => false;

        /// <summary>
        /// mark it as a closed figure
        /// </summary>
        public bool IsClosed => true;

        /// <summary>
        /// mark it as a filled figure
        /// </summary>
        public bool IsFilled => true;

        public string DisplayName { get; set; } = StringResources.Visual_Element_Privacy_Mask_Display_Name;

        public NormalDirection NormalDirection { get; set; }

        public bool Enabled { get; set; } = true;

        /// <summary>
        /// A mask is drawn in the camera's preview, never embedded in a device.
        /// </summary>
        public bool IsEmbedded => false;

        /// <summary>
        /// Always true; completeness is judged instead by the controller's IsValid over the
        /// primitives.
        /// </summary>
        public bool IsValid => true;

        public string OrderNum => string.Empty;

        /// <summary>
        /// Returns Uid, the key used in CurrentElementCollection.
        /// </summary>
        public string GetUid() => Uid;

        public string GetTypeName() => nameof(PrivacyMask);

        public void ResetToDefault()
        {
        }

        public void Dispose()
        {
        }
    }
}
