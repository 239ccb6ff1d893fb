/*
 * Drives the primitive views of a detector configuration dialog. Once started, it subscribes to
 * the selected detector's updates and property changes, throttles them, and then rebuilds the
 * primitive controllers and the graphic primitives shown in the 2D and 3D views. A click on free
 * space in either view opens a context menu of the visual element types that their count limits
 * still allow. Picking one either revives a removed element of that type or creates a new unit
 * through the configuration service, then starts drawing its primitive. Primitive controllers
 * report edits and removals back, and each report saves values, raises ConfigurationChanged,
 * refreshes the views and toggles the apply button. SelectDetector does nothing before Start; Stop
 * detaches click handlers and closes the menu, while Clear also disposes the subscription and
 * empties both views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Forms;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive.Decorator;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Controllers.Detectors.Adapters;
using DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects;
using DRAREREX.System.Contracts;
using Norvivio.Bl.Config;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using Unit = System.Reactive.Unit;

namespace DRAREREX.System.Configuration.Controllers.Detectors
{
    /// <summary>
    /// Controller of detector unit primitives.
    /// </summary>
    public partial class DetectorPrimitiveController
    {
        /// <summary>
        /// Configuration dialog of the detector.
        /// </summary>
        private readonly DetectorsConfigurationDialog _dialog;

        /// <summary>
        /// Object being configured.
        /// </summary>
        private IConfigurableObject _configurableObject;

        /// <summary>
        /// Current editable detector.
        /// </summary>
        private IDetectorUnitTypeDescriptor _activeDetector;

        /// <summary>
        /// Fator for creating ui controls.
        /// </summary>
        private readonly IUIControlsFactory _controlsFactory;

        /// <summary>
        /// All primitive controllers of the detector.
        /// </summary>
        private List<IPrimitiveController> _primitiveControllers;

        /// <summary>
        /// If the controller started.
        /// </summary>
        private bool _isStarted;

        /// <summary>
        /// Description of a subscription to changing the configurable object
        /// </summary>
        private IDisposable _configurableObjectSubscription;

        //Fields for primitive generaiton
        private List<IGraphicPrimitive> _graphicPrimitives;
        /// <summary>
        /// Created on the first click that shows it and reused afterwards, with its items disposed
        /// and replaced; closeVisualElementTypeMenu disposes it and sets the field back to null, so
        /// the next click builds a new one.
        /// </summary>
        private ContextMenuStrip _visualElementTypeMenu;

        /// <summary>
        /// Factory for visual element creation.
        /// </summary>
        public IVisualElementUnitFactory VisualElementUnitFactory { get; private set; }

        /// <summary>
        /// Event of changing <see cref="VisualElementUnitFactory"/>. 
        /// </summary>
        public event EventHandler VisualElementUnitFactoryChanged;

        /// <summary>
        ///Cronstructor of <see cref="DetectorPrimitiveController"/>.
        /// </summary>
        /// <param name="dialog">configuration dialog of the detector.</param>
        /// <param name="controlsFactory">Factory for creating ui controls.</param>
        public DetectorPrimitiveController(DetectorsConfigurationDialog dialog, IUIControlsFactory controlsFactory)
        {
            _dialog = dialog;
            // The factory is checked here because createGraphicPrimitives and getParentPrimitive
            // hand it to every PrimitiveControllersBuilder they create.
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
            // Starting with an empty list lets clearPrimitives and the save loop run before any
            // detector has been selected.
            _primitiveControllers = new List<IPrimitiveController>();
        }

        /// <summary>
        /// This event is raised when graphic display requires the reassembly.
        /// </summary>
        public event EventHandler ConfigurationChanged;

        /// <summary>
        /// Starts up the configuration panel.
        /// </summary>
        public void Start()
        {
            // These click handlers are the only way to start visual element creation, so clicks
            // before Start have no effect.
            _dialog.PrimitiveView.MouseClick += view_MouseClick;
            _dialog.ThreeDPrimitiveView.MouseClick += view3D_MouseClick;
            // The flag gates SelectDetector, both primitive callbacks, currentDetectorChanged and
            // mouseClick, so notifications that arrive after Stop do not rebuild the views.
            _isStarted = true;
        }

        /// <summary>
        /// Stops the work of the panel.
        /// </summary>
        public void Stop()
        {
            _dialog.PrimitiveView.MouseClick -= view_MouseClick;
            _dialog.ThreeDPrimitiveView.MouseClick -= view3D_MouseClick;
            // The menu is disposed so that an item chosen after Stop cannot create a unit; the
            // next click after Start builds a fresh menu.
            closeVisualElementTypeMenu();
            _isStarted = false;
        }

        /// <summary>
        /// Clears all the data being configured.
        /// </summary>
        public void Clear()
        {
            // The merged subscription is disposed before the state is reset, so a pending
            // throttled notification cannot rebuild the views from a detector that is being
            // dropped.
            _configurableObjectSubscription?.Dispose();
            closeVisualElementTypeMenu();
            _activeDetector = null;
            _configurableObject = null;
            // With no factory, mouseClick shows an empty menu until the next factory fetch
            // completes for a selected detector.
            VisualElementUnitFactory = null;
            clearPrimitives();
            _dialog.PrimitiveView.SetPrimitives(new List<IGraphicPrimitive>());
            _dialog.ThreeDPrimitiveView.SetPrimitives(new List<IGraphicPrimitive>());
        }

        /// <summary>
        /// Clears graphic primitives and releases all the resourcesg.
        /// </summary>
        private void clearPrimitives()
        {
            // Each controller is disposed before the list is emptied, and the views are cleared
            // afterwards to drop the primitives those controllers supplied.
            foreach (IPrimitiveController controller in _primitiveControllers)
                controller.Dispose();
            _primitiveControllers.Clear();
            _dialog.PrimitiveView.Clear();
            _dialog.ThreeDPrimitiveView.Clear();
        }

        /// <summary>
        /// Selects the detector for configuring.
        /// </summary>
        /// <param name="configurableObject">Current detector for configuring.</param>
        public void SelectDetector(IConfigurableObject configurableObject)
        {
            // A call made before Start is ignored, not queued, so the detector has to be selected
            // again once the controller is started.
            if (!_isStarted) return;
            Guard.ArgumentNotNull(configurableObject, "configurableObject");

            // Clear ends the previous detector's subscription and resets all state, so only one
            // detector is ever tracked.
            Clear();
            _configurableObject = configurableObject;
            // Direct cast: a business object that is not an IDetectorUnitTypeDescriptor throws
            // InvalidCastException here, after Clear has already emptied the views.
            var activeDetector = (IDetectorUnitTypeDescriptor)configurableObject.BusinessObject;
            _activeDetector = activeDetector;
            // Each visual element unit of the detector acquires its properties before any
            // primitive or count is derived from them.
            _activeDetector.GetUnitsOfType(UnitType.VisualElement).ForEach(unit => unit.AcquireProperties());

            // StartWith makes the factory fetch, and therefore a first rebuild, run as soon as the
            // stream is subscribed, and again on every Updated notification.
            var detectorUpdated = _activeDetector.Updated
                .StartWith(Unit.Default)
                .SelectMany(async _ =>
                {
                    var detectorSnapshot = _activeDetector;   // Do not pass mutable _activeDetector to service as we have some async operations.

                    // Because of ConfigureAwait(false), the code after this await may run off the
                    // UI thread, which is why onVisualElementUnitFactoryChanged marshals the
                    // event.
                    var factory = await ServiceLocator.GetInstance<IBusinessLayerProvider>()
                        .RootCollection
                        .GetRoot(detectorSnapshot.Domain)
                        .ConfigurationService
                        .GetUnitFactoryAsync<IVisualElementUnitFactory>(UnitType.VisualElement, detectorSnapshot)
                        .ConfigureAwait(false);

                    // If another detector was selected or Clear ran during the await, the fetched
                    // factory belongs to an older detector and is dropped instead of being
                    // published.
                    if (!ReferenceEquals(_activeDetector, detectorSnapshot))
                        return _;

                    VisualElementUnitFactory = factory;
                    onVisualElementUnitFactoryChanged();
                    
                    return _;
                });

            // Property changes are mapped to Unit so they can be merged with detector updates into
            // one trigger stream.
            var objectPropertyChanged = _configurableObject.ObjectPropertyChanged
                .Select(a =>
                {
                    return Unit.Default;
                });

            // Throttle collapses bursts: an update at 0 ms and a property change at 40 ms give a
            // single rebuild about 100 ms after the last one, at 140 ms; the rebuild is then
            // dispatched through ObserveOnMain because it touches WinForms views.
            _configurableObjectSubscription = Observable.Merge(detectorUpdated, objectPropertyChanged)
                .Throttle(TimeSpan.FromMilliseconds(100))
                .ObserveOnMain()
                .Subscribe(a => { currentDetectorChanged(); });
        }

        /// <summary>
        /// Updates the view of the control.
        /// </summary>
        private void updateView()
        {
            // The rebuild is done from scratch, so any in-progress drawing state held by the old
            // controllers is discarded.
            clearPrimitives();
            // After Clear, _activeDetector is null, so both views stay empty.
            if (_activeDetector != null)
                setPrimitives(createGraphicPrimitives());
        }

        /// <summary>
        /// sets new value(s) of the device into current configurable object.
        /// </summary>
        private void setPropertyToCurrentConfigurableObject()
        {
            if (_activeDetector == null)
                return;
            // Only controllers whose primitive is editable write back to the business object;
            // read-only primitives are skipped.
            foreach (IPrimitiveController controller in _primitiveControllers
                .Where(controller => !controller.GraphicPrimitive.IsReadOnly))
                controller.Save();
        }

        #region Primitive graphic methods

        /// <summary>
        /// Occurs when the current primitive of the active detector was changed.
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        void primitiveController_PrimitiveChanged(object sender, EventArgs e)
        {
            // It occurres after IPrimitive.ProcessMouseDown() method was called. 
            if (!_isStarted) return;
            // Values are saved first so that ConfigurationChanged listeners see the new state; the
            // views and the apply button are refreshed afterwards.
            setPropertyToCurrentConfigurableObject();
            onConfigurationChanged();
            // The existing controllers are kept; only the displayed primitive list is rebuilt, and
            // setPrimitives appends the parent detector's primitives again.
            setPrimitives(_primitiveControllers.Select(controller => controller.GraphicPrimitive));
            updateSavingAvailable();
        }

        private void updateSavingAvailable()
        {
            // Every primitive in _graphicPrimitives must be a BasePrimitiveDecorator, or the cast
            // throws InvalidCastException during enumeration.
            var graphicPrimitives = _graphicPrimitives.Cast<BasePrimitiveDecorator>();

            // A single incomplete primitive, such as a half-drawn polygon, bans saving; with an
            // empty list Any is false, so saving is allowed.
            _dialog.NeedToBanSaving = graphicPrimitives.Any(dec => !dec.IsCompleted);

            _dialog.SetApplyButtonEnabled(!_dialog.NeedToBanSaving);
        }

        /// <summary>
        /// Occurs when the current primitive of the active detector was removed.
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        void primitiveController_PrimitiveRemoved(object sender, EventArgs e)
        {
            // In the end of the IPrimitive.ProcessMouseDown() call the method IPrimitive.Remove() may be called.
            if (!_isStarted) return;
            // A sender that is not a controller skips disposal and unit removal, but the
            // configuration event and view refresh still run.
            IPrimitiveController controller = sender as IPrimitiveController;
            if (controller != null)
            {
                controller.Dispose();
                // The controller is removed from the list before setPrimitives runs, so its
                // primitive disappears from the views.
                _primitiveControllers.Remove(controller);
                // The business object is removed only when it is a visual element.
                var visualElement = controller.BusinessObject as IVisualElementUnitTypeDescriptor;

                if (visualElement != null)
                    removeVisualElement(visualElement);
            }
            onConfigurationChanged();
            setPrimitives(_primitiveControllers.Select(controller => controller.GraphicPrimitive));
            updateSavingAvailable();
        }

        private void removeVisualElement(IVisualElementUnitTypeDescriptor visualElement)
        {            
            // A unit that is still being created is removed through the configuration service at
            // once; an existing unit is only flagged IsRemoving, which drops it from the counts
            // and lets createVisualElement revive it later.
            if (visualElement.IsCreating)
            {
                var configurationServiceProxy = ServiceLocator
                    .GetInstance<IBusinessLayerProvider>()
                    .RootCollection
                    .GetRoot(_activeDetector.Domain)?
                    .ConfigurationService;

                // When no root or configuration service exists for the detector's domain, the unit
                // is left in place even though its controller is already gone.
                if (configurationServiceProxy == null)
                    return;

                configurationServiceProxy.RemoveUnit(visualElement);
            }
            else
            {
                visualElement.IsRemoving = true;
            }
        }

        /// <summary>
        /// Occurs when the current configurable object is changed. 
        /// </summary>
        private void currentDetectorChanged()
        {
            if (!_isStarted) return;
            // The rebuild happens only while started, even if a throttled notification is still
            // delivered after Stop.
            updateView();
        }

        /// <summary>
        /// Emits the event <see cref="ConfigurationChanged"/>.
        /// </summary>
        private void onConfigurationChanged()
        {
            // The delegate is copied to a local first, so an unsubscription in between cannot
            // change what is raised.
            EventHandler handler = ConfigurationChanged;
            handler.Call(this);
        }

        /// <summary>
        /// Emits the event <see cref="VisualElementUnitFactoryChanged"/> on UI thread.
        /// </summary>
        private void onVisualElementUnitFactoryChanged()
        {
            // The factory is assigned from a continuation that may run on a pool thread, so
            // handlers are invoked through the UI marshalling helper.
            CallHelper.AsyncMarshalToUiIfRequired(() =>
            {
                var handler = VisualElementUnitFactoryChanged;
                CallHelper.Call(this, handler);
            });
        }

        #endregion

        #region Create primitive controllers

        /// <summary>
        /// Creates graphics for the current configurable object.
        /// </summary>
        /// <returns> All the graphics for the current configurable object.</returns>
        private IEnumerable<IGraphicPrimitive> createGraphicPrimitives()
        {
            // A new list replaces _primitiveControllers; updateView has already disposed the
            // previous controllers through clearPrimitives.
            _primitiveControllers = new PrimitiveControllersBuilder(_activeDetector, false, _controlsFactory,
                _dialog.PrimitiveView, _dialog.ThreeDPrimitiveView, _configurableObject).Build();
            foreach (IPrimitiveController controller in _primitiveControllers)
            {
                // Both handlers are attached to every new controller, so edits and removals on any
                // primitive reach this controller.
                controller.PrimitiveChanged += primitiveController_PrimitiveChanged;
                controller.PrimitiveRemoved += primitiveController_PrimitiveRemoved;
            }

            // Deletable flags depend on the counts of all elements, so they are computed only
            // after the whole set of controllers exists.
            updateRemoveHotpotVisibility();
            return _primitiveControllers.Select(controller => controller.GraphicPrimitive);
        }

        private void updateRemoveHotpotVisibility()
        {
            var visualElementCountByType = getVisualElementCountByType();

            _primitiveControllers.ForEach(primitiveController =>
            {
                var element = primitiveController.BusinessObject as IVisualElementUnitTypeDescriptor;
                // Elements flagged as removing, and elements without an element type, keep
                // whatever IsDeletable value they already had.
                if (element != null && !element.IsRemoving)
                    element[PropertyName.ElementType]
                        .IfHasValue(filterPropertyType =>
                        {
                            int count;
                            // A type that is missing from the map leaves the flag unchanged.
                            if (!visualElementCountByType.TryGetValue(filterPropertyType.Value, out count))
                                return;
                            int minCount;
                            // Example: minimum 1 and maximum 3 with two elements of the type gives
                            // isNotSingle true and 2 > 1, so each is deletable; with one element,
                            // 1 > 1 is false; with minimum 1 and maximum 1, an element is never
                            // deletable.
                            primitiveController.GraphicPrimitive.IsDeletable = isNotSingle(element, out minCount) && count > minCount;
                        });
            });
        }

        /// <summary>
        /// The limits come from the unit's own properties, defaulting to minimum 0 and maximum 1
        /// when a property is missing or null.
        /// </summary>
        private bool isNotSingle(IVisualElementUnitTypeDescriptor visualElementUnit, out int minCount)
        {
            minCount = 0;
            if (visualElementUnit == null)
                return false;

            var minCountProp = visualElementUnit.Properties.FirstOrDefault(property => (PropertyName)property.Name == PropertyName.MinimumCount);

            // The value must be a boxed int; any other boxed type makes the unboxing cast throw.
            if (minCountProp?.Value != null)
                minCount = (int)minCountProp.Value;

            int maxCount = 1;

            var maxCountProp = visualElementUnit.Properties.FirstOrDefault(property => (PropertyName)property.Name == PropertyName.MaximumCount);

            if (maxCountProp?.Value != null)
                maxCount = (int)maxCountProp.Value;

            // Returns false only when both limits are exactly 1; a null unit also returns false,
            // with minCount 0.
            return !(minCount == 1 && maxCount == 1);
        }

        /// <summary>
        /// Reads the same limits from a menu constraint item instead of a unit, defaulting to 0 and
        /// 1 when the item or the property is missing.
        /// </summary>
        private (int min, int max) getCountLimit(EnumerationConstraintsItem enumItem)
        {
            var min = enumItem?.Properties.FirstOrDefault(item => (PropertyName)item.Id == PropertyName.MinimumCount)?.ValueInt32 ?? 0;
            var max = enumItem?.Properties.FirstOrDefault(item => (PropertyName)item.Id == PropertyName.MaximumCount)?.ValueInt32 ?? 1;

            return (min, max);
        }

        /// <param name="configurableObject">Configutable object which a parent primitive should be get</param>
        private IEnumerable<IGraphicPrimitive> getParentPrimitive(IConfigurableObject configurableObject)
        {
            // Parent primitives are added only for a DetectorConfigurableObject that has a
            // ParentDetector; any other object contributes none.
            var detectorConfigurableObject = configurableObject as DetectorConfigurableObject;

            if (detectorConfigurableObject?.ParentDetector == null)
                return Enumerable.Empty<IGraphicPrimitive>();

            // These controllers are built anew on every call and are not added to
            // _primitiveControllers, so Save and the change and removal handlers never reach them.
            return new PrimitiveControllersBuilder(detectorConfigurableObject.ParentDetector, true, _controlsFactory, _dialog.PrimitiveView, _dialog.ThreeDPrimitiveView, _configurableObject)
                .Build()
                .Select(controller => controller.GraphicPrimitive);
        }

        /// <summary>
        /// Sets shapes to device preview.
        /// </summary>
        /// <param name="primitives">Primitives.</param>
        private void setPrimitives(IEnumerable<IGraphicPrimitive> primitives)
        {
            // The list holds the detector's own primitives first, followed by the parent
            // detector's primitives.
            _graphicPrimitives = new List<IGraphicPrimitive>(primitives);
            _graphicPrimitives.AddRange(getParentPrimitive(_configurableObject));
            var graphicPrimitives = _graphicPrimitives.Cast<BasePrimitiveDecorator>();

            // The two predicates are complementary: Z-direction lines go only to the 3D view, and
            // every other primitive goes only to the 2D view.
            _dialog.PrimitiveView.SetPrimitives(graphicPrimitives.Where(o => !(o.Primitive is LinePrimitive line && line.LineDirection == LineDirection.Z)));
            _dialog.ThreeDPrimitiveView.SetPrimitives(graphicPrimitives.Where(o => o.Primitive is LinePrimitive line && line.LineDirection == LineDirection.Z));

            // Each polygon receives the full list of polygons, itself included; with three
            // polygons, each gets the same three-item list.
            var polygonPrimitives = graphicPrimitives.Select(x => x.Primitive).OfType<PolygonPrimitive>();

            polygonPrimitives
                .ForEach(p => p.SetExistingPrimitives(polygonPrimitives.ToList<IGraphicPrimitive>()));

            // Deletable flags are recomputed after every refresh, because a removal or an addition
            // can change the per-type counts.
            updateRemoveHotpotVisibility();
        }

        /// <summary>
        /// Gets flag indicates that any graphic primitive is being drawn.
        /// </summary>
        /// <returns>Flag indicates that any graphic primitive is being drawn right now.</returns>
        private bool isPrimitiveBeingDrawn()
        {
            // Before the first setPrimitives call the list is null, and no drawing is reported.
            if (_graphicPrimitives != null)
                return _graphicPrimitives.Any(primitive => (!primitive.IsReadOnly && !primitive.IsCompleted));
            
            return false;
        }
        
        #endregion

        #region Mouse click

        /// <summary>
        /// Occurs when user clicks view by mouse button.
        /// </summary>
        /// <param name="sender">sender of the event,</param>
        /// <param name="e">event arguments.</param>
        void view_MouseClick(object sender, ChainedMouseEventArgs e)
        {
            mouseClick(e, false);
        }

        void view3D_MouseClick(object sender, ChainedMouseEventArgs e)
        {
            mouseClick(e, true);
        }

        private void mouseClick(ChainedMouseEventArgs eventArgs, bool is3d)
        {
            if (!_isStarted || _activeDetector == null) return;

            var view = is3d ? _dialog.ThreeDPrimitiveView : _dialog.PrimitiveView;

            // No menu opens while a primitive is being drawn, or when the clicked point, converted
            // to root coordinates, lies on a movable primitive, so the click is left to that
            // primitive.
            if (isPrimitiveBeingDrawn() || view.IsPointBelongToMovablePrimitive(view.ClientPointToRoot(eventArgs.Location)))
                return;

            var visualElementCountByType = getVisualElementCountByType();

            var factory = VisualElementUnitFactory;
            var items = new List<EnumerationConstraintsItem>();

            // Without a factory, items stays empty and an empty menu is still shown.
            if (factory != null)
            {
                var typesSource = factory[PropertyName.ElementType].Value.EnumConstraint.Items
                    .Where(item =>
                    {
                        // The 3D view offers only LevelRodPoints; the 2D view offers every type
                        // except that one.
                        if (is3d
                            ? (PropertyName)item.ValueString != PropertyName.LevelRodPoints
                            : (PropertyName)item.ValueString == PropertyName.LevelRodPoints)
                            return false;

                        var limit = getCountLimit(item);
                        var max = limit.max;

                        // Example: with max 2, a type with two existing elements is hidden and one
                        // with a single element is shown; a type with no elements is shown only
                        // when max is above 0.
                        if (!visualElementCountByType.TryGetValue(item.Value, out var count))
                            return max > 0;

                        return count < max;
                    });

                items.AddRange(typesSource);
            }

            showVisualElementTypeMenu(items,
                eventArgs);
        }

        /// <summary>
        /// Show context menu with the list of visual element types
        /// </summary>
        /// <param name="eventArgs">Mouse event args</param>
        private void showVisualElementTypeMenu(List<EnumerationConstraintsItem> items, ChainedMouseEventArgs eventArgs)
        {
            if (_visualElementTypeMenu == null)
                _visualElementTypeMenu = new ContextMenuStrip();
            else
            {
                // The old items are disposed before the new ones are added, so repeated clicks do
                // not accumulate stale handlers.
                clearVisualElementTypeMenuItems();
            }

            var targetMenu = _visualElementTypeMenu.Items;

            // Each item captures this click's event args, so the new primitive later receives the
            // original mouse-down.
            var alertMenuItems = items.Select(item => createMenuItem(item, eventArgs)).ToArray();

            targetMenu.AddRange(alertMenuItems);

            var detectorConfigurableObjectView = _dialog.DevicePreview.Control.Parent.Parent;

            // The position adds the X offsets of fixed ancestor controls to the click point; for
            // example, ancestor X 10, view X 200 and click X 30 give a menu at X 240, so a change
            // in control nesting shifts the menu.
            _visualElementTypeMenu.Show(_dialog, new global::System.Drawing.Point(detectorConfigurableObjectView.Parent.Parent.Parent.Location.X
                + detectorConfigurableObjectView.Location.X
                + eventArgs.X,
                detectorConfigurableObjectView.Location.Y
                + eventArgs.Y));
        }

        private void clearVisualElementTypeMenuItems()
        {
            // The items are copied to an array before Clear, so disposing them does not touch the
            // collection being emptied.
            var toDispose = _visualElementTypeMenu.Items.Cast<ToolStripItem>().ToArray();

            _visualElementTypeMenu.Items.Clear();
            foreach (var item in toDispose)
            {
                item.Dispose();
            }
        }

        private void closeVisualElementTypeMenu()
        {
            if (_visualElementTypeMenu == null) return;
            var menu = _visualElementTypeMenu;
            // The field is nulled before Close and Dispose, so a re-entrant call sees null and
            // returns.
            _visualElementTypeMenu = null;
            menu.Close();
            menu.Dispose();
        }

        private ToolStripMenuItem createMenuItem(EnumerationConstraintsItem item, ChainedMouseEventArgs eventArgs)
        {
            return new ToolStripMenuItem(item.Name, null, (s, e) =>
            {
                // A null unit skips primitive creation and leaves the views as they are.
                var unit = createVisualElement(item);

                if (unit != null)
                    createPrimitive(unit, eventArgs);
            });
        }        

        private bool matchByElementType(EnumerationConstraintsItem item, IVisualElementUnitTypeDescriptor unit)
        {
            // Uses object Equals, so the match needs the same value type as well as the same
            // value; a stored non-string element type never equals the string.
            return Equals(item.ValueString, unit.GetPropertyValue<object>(PropertyName.ElementType));
        }

        /// <summary>
        /// Gets map where key ElementType, value quantity
        /// </summary>
        private Dictionary<object, int> getVisualElementCountByType()
        {
            // Units flagged as removing and units without an element type are not counted; two
            // elements of type A and one of type B give {A: 2, B: 1}.
            var visualElementCountByType = new Dictionary<object, int>();

            _activeDetector.Units.OfType<IVisualElementUnitTypeDescriptor>()
                .Where(visualElement => !visualElement.IsRemoving)
                .ForEach(visualElement =>
                {
                    visualElement[PropertyName.ElementType]
                        .IfHasValue(propertyType =>
                        {
                            // A missing key is seeded with 0 so the increment below can run for
                            // both new and existing types.
                            if (!visualElementCountByType.TryGetValue(propertyType.Value, out var currentCountByType))
                            {
                                visualElementCountByType.Add(propertyType.Value, 0);
                            }
                            visualElementCountByType[propertyType.Value]++;
                        });
                });

            return visualElementCountByType;
        }

        /// <summary>
        /// Select primitive that should be ProcessMouseDown called on from visual element to trigger creation
        /// </summary>
        private void createPrimitive(IVisualElementUnitTypeDescriptor visualElementUnit, ChainedMouseEventArgs mouseEventArgs)
        {
            //That is needed if we need to remove user added visual element to jump back to visual element list's end even if no new visual element was created
            updateView();
            // After the rebuild, the controller whose unit has the same Uid receives the stored
            // mouse-down, which starts drawing; if none matches, nothing happens.
            _primitiveControllers
                .FirstOrDefault(controller => controller.BusinessObject.As<IVisualElementUnitTypeDescriptor>().Uid == visualElementUnit.Uid)
                ?.GraphicPrimitive.ProcessMouseDown(mouseEventArgs);
        }
        
        /// <summary>
        /// Create unit of visual element type
        /// </summary>
        /// <param name="constraintItem">visual element type</param>
        private IVisualElementUnitTypeDescriptor createVisualElement(EnumerationConstraintsItem constraintItem)
        {
            // A fresh config unit is built in both cases; when an element is revived, it supplies
            // the new content.
            var unit = createVisualElementUnit(constraintItem);

            // The first removing unit of the same element type is reused, so deleting an element
            // and adding its type again restores the same unit.
            var visualElement = _activeDetector.Units
                .Where(unit => unit.IsRemoving)
                .OfType<IVisualElementUnitTypeDescriptor>()
                .FirstOrDefault(unit => matchByElementType(constraintItem, unit)); 


            if (visualElement != null)
            {
                // The fresh unit takes the revived element's Uid, so Update keeps the element's
                // identity.
                unit.Uid = visualElement.Uid;
                visualElement.Update(unit, Norvivio.Bl.Config.EUnitDisplayMode.Full);
                visualElement.IsRemoving = false;
                return visualElement;
            }

            // Without a unit to revive, a new one is created through the configuration service of
            // the detector's domain.
            var configService = ServiceLocator.GetInstance<IBusinessLayerProvider>()
                .RootCollection
                .GetRoot(_activeDetector.Domain).ConfigurationService;

            visualElement = configService.CreateUnit(unit, _activeDetector)
                .As<IVisualElementUnitTypeDescriptor>();

            // Each trait of the chosen menu item is copied into Details under the trait's Id.
            constraintItem.Traits.ForEach(t => { visualElement.Details[t.Id] = t.Value; });            


            _activeDetector.AddVisualElement(visualElement);
            return visualElement;
        }

        private static IConfigUnit createVisualElementUnit(EnumerationConstraintsItem constraintItem)
        {
            // First throws InvalidOperationException when the constraint item has no properties;
            // the first property keeps its own Id, value and read-only flag.
            var firstProperty = constraintItem.Properties.First();
            // Every new unit gets a new GUID as its Uid, so units created from the same menu item
            // never share an identity.
            var unit = new DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.ConfigUnit
            {
                Uid = Guid.NewGuid().ToString(),
                DisplayName = constraintItem.Name,
                Type = UnitType.VisualElement,
                Properties = new List<PropertyDescriptor>(),
                Units = new List<IConfigUnit>(),
            };

            // Missing limit properties are stored as null values; IsFilled defaults to true when
            // the item has no such property.
            unit.Properties.AddRange(new[]
            {
                createProperty(firstProperty.Id, firstProperty.Value, firstProperty.Readonly),
                createProperty(PropertyName.ElementType, constraintItem.ValueString),
                createProperty(PropertyName.Type, firstProperty.Type),
                createProperty(PropertyName.MinimumCount,constraintItem.Properties.FirstOrDefault(p => (PropertyName)p.Id == PropertyName.MinimumCount)?.Value),
                createProperty(PropertyName.MaximumCount, constraintItem.Properties.FirstOrDefault(p => (PropertyName)p.Id == PropertyName.MaximumCount)?.Value),
                createProperty(PropertyName.IsFilled,constraintItem.Properties.FirstOrDefault(p => (PropertyName)p.Id == PropertyName.IsFilled)?.ValueBool ?? true),
                createProperty(PropertyName.MinimumPointsCount, constraintItem.Properties.FirstOrDefault(p => (PropertyName)p.Id == PropertyName.MinimumPointsCount)?.Value),
                createProperty(PropertyName.MaximumPointsCount, constraintItem.Properties.FirstOrDefault(p => (PropertyName)p.Id == PropertyName.MaximumPointsCount)?.Value)
            });

            // Only an AreaType trait equal to this exact string adds a front edge number, which
            // starts at 0.
            if (constraintItem.Traits.FirstOrDefault(t => (PropertyName)t.Id == PropertyName.AreaType)?.ValueString == "ereaWithFrontEdge")
            {
                unit.Properties.Add(createProperty(PropertyName.FrontEdgeNumber, 0));
            }

            // The trait must equal bool.TrueString, ignoring case; the editable name starts as the
            // item's display name.
            if (string.Equals(constraintItem.Traits.FirstOrDefault(t => (PropertyName)t.Id == PropertyName.HasEditableName)?.ValueString, bool.TrueString, StringComparison.OrdinalIgnoreCase))
            {
                unit.Properties.Add(createProperty(PropertyName.ElementName, unit.DisplayName));
            }

            return unit;
        }

        /// <summary>
        /// Properties default to read-only and internal, so only the copied first property can be
        /// writable.
        /// </summary>
        private static PropertyDescriptor createProperty(string id, object value, bool isReadonly = true, bool isInternal = true)
        {
            var property = new PropertyDescriptor()
            {
                Id = id,
                Value = value,
                Readonly = isReadonly,
                Internal = isInternal,
            };
            return property;
        }

        #endregion
    }
}
