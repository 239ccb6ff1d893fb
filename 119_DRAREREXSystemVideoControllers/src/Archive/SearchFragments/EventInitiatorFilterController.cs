/*
 * Builds a tree of event initiators for one camera and turns the user's choice into filter values.
 * The root "all" node holds an operator node, one node per detector engine with its visible
 * detectors, and a sensor group of rays when the camera has any. A dictionary maps each node to
 * its object, and the public properties read the selected node through it. The constructor
 * subscribes to business-layer change events, and each relevant change rebuilds the tree while
 * keeping the selection. Dispose removes those subscriptions, and until then the provider's events
 * hold a reference to this controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.LocalizableResources;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.BaseUtils;
// The detectors of an engine are the older root's IDetector2.
using IDetector = garvito.ngp.BusinessLayer.IDetector2;

namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
    /// <summary>
    /// Контроллер для фильтрации событий по инициаторам.
    /// </summary>
    public class EventInitiatorFilterController : IDisposable
    // ReSharper restore InconsistentNaming
    {
        private readonly ITreeViewSelector _initiatorSelector;
        private readonly ICamera _camera;
        /// <summary>
        /// Maps each node to an EventFilter (root, operator and sensor group), an IDetectorEngine,
        /// an IDetector or an IRay. It is cleared and refilled on every rebuild.
        /// </summary>
        private readonly IDictionary<global::System.Windows.Forms.TreeNode, object> _initiators;
        private readonly IObjectNamingService _namingService;
        private readonly IBusinessLayerProvider _blProvider;

        /// <summary>
        /// Создает контроллер для фильтрации событий по инициаторам.
        /// </summary>
        /// <param name="eventInitiatorSelector"> Компонент, который позволяет выбирать инициаторов.</param>
        /// <param name="camera"> Камера для которой создается контроллер.</param>
        /// <param name="initiators">Тип инициатора.</param>
        /// <param name="ininiatorName">Имя детектора или сенсора, для которого выбираются события.</param>
        public EventInitiatorFilterController(ITreeViewSelector eventInitiatorSelector,
                                              ICamera camera, EventFilter initiators, string ininiatorName)
        {
            _initiatorSelector = Guard.ArgumentNotNull(eventInitiatorSelector, "alertInitiatorSelector");
            _camera = Guard.ArgumentNotNull(camera, "camera");
            // The naming service is fetched with GetInstanceOrDefault, while the business-layer
            // provider must resolve with GetInstance.
            _namingService = Framework.Utility.DependencyInjector.ServiceLocator.GetInstanceOrDefault<IObjectNamingService>();
            _initiators = new Dictionary<global::System.Windows.Forms.TreeNode, object>();
            _blProvider = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
            // Subscribing happens before the first build. The constructor then applies the
            // requested selection over the default one set by initializeView.
            subscribeToBusinessLayerProvider();
            initializeView();
            SetSelection(initiators, ininiatorName);
        }

        public void Dispose()
        {
            unsubscribeFromBusinessLayerProvider();
        }

        /// <summary>
        /// Инициаторы событий
        /// </summary>
        public EventFilter Initiators
        {
            // Yields None when a detector, engine or ray is selected, or when nothing is selected.
            get { return selectedObject is EventFilter? (EventFilter) selectedObject:EventFilter.None; }
        }

        /// <summary>
        /// Луч для которого необходимо получить события
        /// </summary>
        public IRay Ray
        {
            get { return selectedObject as IRay; }
        }

		/// <summary>
		///  Детектор для которого необходимо получить события и его Engine
		/// </summary>
		public Pair<IDetector, IDetectorEngine> Detector
		{
			get
			{
				if (selectedObject is IDetector)
				{
					// createDetectorsNode puts detector nodes under their engine's node, so the
					// parent's mapped object is the engine.
					var countdorTreeNode = _initiatorSelector.SelectedNode.Parent;
					IDetectorEngine engine = null;
					if (countdorTreeNode != null) engine = (IDetectorEngine)_initiators[countdorTreeNode];
					return new Pair<IDetector, IDetectorEngine>((IDetector) selectedObject, engine);
				}
				return null;
			}
		}

        public IDetectorEngine DetectorEngine
        {
            get { return selectedObject as IDetectorEngine; }
        }

        /// <summary>
        /// Устанавливает указанного инициатора.
        /// </summary>
        /// <param name="initiators"> Инициатор.</param>
        /// <param name="ininiatorName">Имя детектора или сенсора, для которого выбираются события.</param>
        public void SetSelection(EventFilter initiators, string ininiatorName)
        {
            // The name is matched first and the filter second, so the filter's node wins when both
            // match. With a detector name and InitiatedByOperator, for example, the operator node
            // ends up selected.
            global::System.Windows.Forms.TreeNode node = getNodeBy(ininiatorName);
            if (node != null)
                _initiatorSelector.SelectedNode = node;

            node = getNodeBy(initiators);
            if (node != null )
                _initiatorSelector.SelectedNode = node;
        }

        private global::System.Windows.Forms.TreeNode getNodeBy(String name)
        {
            // An empty name means nothing to look up. A null name still runs the loop and can
            // match only a component whose Name is null.
            if (name == string.Empty)
                return null;

            foreach (var kvp in _initiators)
            {
                if (kvp.Value is INamedComponent)
                {
                    var nameComponent = (INamedComponent) kvp.Value;

                    // Returns the first match in the dictionary's enumeration, so when names
                    // repeat only one of those nodes can be reached.
                    if (nameComponent.Name == name)
                    {
                        return kvp.Key;
                    }
                }
            }

            return null;
        }

        private global::System.Windows.Forms.TreeNode getNodeBy(EventFilter initiators)
        {
            if (initiators == EventFilter.None)
                return null;

            foreach (var kvp in _initiators)
            {
                if (kvp.Value is EventFilter)
                {
                    var f = (EventFilter) kvp.Value;

                    // Subset test: with initiators = InitiatedByOperator | InitiatedBySensor, the
                    // operator node's f = InitiatedByOperator gives (initiators & f) == f. The
                    // root node matches only when every bit of EventFilter.Initiators is present.
                    // The first entry enumerated that passes is returned.
                    if ((initiators & f) == f)
                    {
                        return kvp.Key;
                    }
                }
            }

            return null;
        }

        private object selectedObject
        {
            get
            {
                // The selected node must be one made by initNode. The Dictionary indexer throws
                // KeyNotFoundException for any other node.
                if (_initiatorSelector.SelectedNode != null)
                    return _initiators[_initiatorSelector.SelectedNode];
                else
                    return null;
            }
        }

        private void initializeView()
        {
            // The selection is read before Clear, because selectedObject looks nodes up in the
            // dictionary that is about to be emptied.
            EventFilter savedInitiators = Initiators;
            string ininiatorName = tryGetSelectedInitiatorName();
            
            _initiators.Clear();
            var allNode = initNode(StringResources.EventsFilterDialog_AllInitiators, EventFilter.Initiators);
            allNode.Nodes.Add(initNode(StringResources.EventsFilterDialog_InitiatedByOperator, EventFilter.InitiatedByOperator));
            foreach (IDetectorEngine engine in _camera.DetectorEngines)
            {
                allNode.Nodes.Add(createDetectorsNode(engine));
            }

            // The sensor group is added only when the camera has at least one ray.
            if (_camera.Equipment.Rays.Count() > 0)
                allNode.Nodes.Add(createRay());

            _initiatorSelector.SetContent(new global::System.Collections.Generic.List<global::System.Windows.Forms.TreeNode>() {allNode});
            // The root is selected first as a fallback, then the saved filter or name is restored
            // if a node for it still exists.
            _initiatorSelector.SelectedNode = allNode;
            SetSelection(savedInitiators, ininiatorName);
        }

        private string tryGetSelectedInitiatorName()
        {
            if (_initiatorSelector.SelectedNode == null)
                return string.Empty;

            if (_initiators[_initiatorSelector.SelectedNode] is INamedComponent)
                return ((INamedComponent) _initiators[_initiatorSelector.SelectedNode]).Name;

            return string.Empty;
        }

        private global::System.Windows.Forms.TreeNode createRay()
        {
            string displayName = StringResources.EventsFilterDialog_Ray;
            // The group node carries InitiatedBySensor, so selecting it filters on every sensor,
            // while a child node yields a single IRay.
            global::System.Windows.Forms.TreeNode node = initNode(displayName, EventFilter.InitiatedBySensor);
            foreach (IRay sensor in _camera.Equipment.Rays)
            {
                node.Nodes.Add(initNode(_namingService.GetDisplayName(sensor), sensor));
            }
            correctNodeName(node);
            return node;
        }

        private void correctNodeName(global::System.Windows.Forms.TreeNode node)
        {
            // An empty group keeps its node but gets a suffix and gray text.
            if (node.Nodes.Count == 0)
            {
                node.Text = node.Text + StringResources.EventsFilterDialog_NoInitiators;
                node.ForeColor = global::System.Drawing.Color.Gray;
            }
        }

        private global::System.Windows.Forms.TreeNode createDetectorsNode(IDetectorEngine engine)
        {
            string displayName = engine.TypeDisplayName;
            global::System.Windows.Forms.TreeNode node = initNode(displayName, engine);
            foreach (IDetector detector in engine.Detectors)
            {
                // Detectors whose IsVisible is false get no node and cannot be selected.
                if (detector.IsVisible)
                    node.Nodes.Add(initNode(_namingService.GetDisplayName(detector), detector));
            }
            correctNodeName(node);
            return node;
        }

        private global::System.Windows.Forms.TreeNode initNode(string text, object filter)
        {
            var result = new global::System.Windows.Forms.TreeNode(text);
            // Each TreeNode is new, so Add never meets a duplicate key.
            _initiators.Add(result, filter);
            return result;
        }

        private void subscribeToBusinessLayerProvider()
        {
            _blProvider.ComponentCollectionChangedObserver.DetectorCollectionChanged += blProvider_DetectorCollectionChanged;
            _blProvider.ComponentCollectionChangedObserver.DetectorEngineCollectionChanged += blProvider_DetectorEngineCollectionChanged;
            _blProvider.ComponentCollectionChangedObserver.SensorCollectionChanged += blProvider_SensorCollectionChanged;
            _blProvider.ComponentPropertiesChangedObserver.DisplayNameChanged += blProvider_propertyChanged;
        }

        /// <summary>
        /// Any display-name change rebuilds the tree, even for a component that does not belong to
        /// this camera.
        /// </summary>
        private void blProvider_propertyChanged(object sender, DataEventArgs<IFriendlyNamedComponent> e)
        {
            initializeView();
        }

        private void unsubscribeFromBusinessLayerProvider()
        {
            _blProvider.ComponentCollectionChangedObserver.DetectorCollectionChanged -= blProvider_DetectorCollectionChanged;
            _blProvider.ComponentCollectionChangedObserver.DetectorEngineCollectionChanged -= blProvider_DetectorEngineCollectionChanged;
            _blProvider.ComponentCollectionChangedObserver.SensorCollectionChanged -= blProvider_SensorCollectionChanged;
            _blProvider.ComponentPropertiesChangedObserver.DisplayNameChanged -= blProvider_propertyChanged;
        }

        private void blProvider_SensorCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IRay> e)
        {
            reinitializeViewIfNeeded(e.Owner);
        }

        private void blProvider_DetectorEngineCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IDetectorEngine> e)
        {
            reinitializeViewIfNeeded(e.Owner);
        }

        private void blProvider_DetectorCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IDetector> e)
        {
            // A detector change matters only when the owning engine is one of this camera's
            // engines.
            if (e.Owner is IDetectorEngine)
            {
                var engine = (IDetectorEngine) e.Owner;
                if (_camera.DetectorEngines.Contains(engine))
                    initializeView();
            }
        }

        private void reinitializeViewIfNeeded(object componetOwner)
        {
            // == on object compares references, so only this exact camera instance triggers a
            // rebuild.
            if (componetOwner == _camera)
                initializeView();
        }
    }
}
