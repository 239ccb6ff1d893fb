using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.GraphicControls.PrimitiveView;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Detectors.Adapters;
using DRAREREX.System.Configuration.Controllers.Detectors.Builders;
using DRAREREX.System.Contracts;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ILogger = DRAREREX.Framework.BaseUtils.Logging.ILogger;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    /// <summary>
    /// Edits a camera's overlay texts on its preview, as its sibling PrivacyMaskController edits the masks: each
    /// text is a rectangle (OverlayText); a click on a free place of the preview starts a new one. CameraController
    /// reads CurrentElementCollection back into the camera's overlay text settings on ConfigurationChanged.
    /// </summary>
    public class OverlayTextController : IDisposable
    {
        private static readonly ILogger Log
            = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<OverlayTextController>();

        private readonly IPrimitiveView _view;
        private readonly IUIControlsFactory _controlsFactory;
        private readonly string _displayName;
        private readonly List<IPrimitiveController> _primitiveControllers = new List<IPrimitiveController>();
        private bool _isStarted;

        /// <param name="displayName">The camera's name, which each text's rectangle is shown with.</param>
        public OverlayTextController(IPrimitiveView view, IUIControlsFactory controlsFactory, string displayName)
        {
            _view = view;
            _controlsFactory = controlsFactory.ArgumentNotNull(nameof(controlsFactory));
            _displayName = displayName;
            CurrentElementCollection = new Dictionary<string, IVisualElement>();
        }

        public event EventHandler ConfigurationChanged;

        public IDictionary<string, IVisualElement> CurrentElementCollection { get; }

        /// <summary>
        /// True when every drawn rectangle is complete (and when there are none).
        /// </summary>
        public bool IsValid => _primitiveControllers.All(c => c.GraphicPrimitive.IsCompleted);

        public void Start()
        {
            if (!_isStarted)
            {
                _view.MouseDown += view_MouseDown;
                _isStarted = true;
            }
        }

        public void Stop()
        {
            if (_isStarted)
            {
                _view.MouseDown -= view_MouseDown;
                _isStarted = false;
            }
        }

        /// <summary>
        /// Shows the camera's overlay texts in place of the ones shown before.
        /// </summary>
        public void SelectCamera(IList<IVisualElement> elements)
        {
            elements.ArgumentNotNull(nameof(elements));

            clear();
            elements.ForEach(element =>
            {
                element.DisplayName = _displayName;
                CurrentElementCollection.Add(element.GetUid(), element);
            });
            updateView();
        }

        public void Dispose()
        {
            clear();
        }

        private void clear()
        {
            _primitiveControllers.ForEach(disposeController);
            _primitiveControllers.Clear();
            _view.Clear();
            _view.SetPrimitives(new List<IGraphicPrimitive>());
            CurrentElementCollection.Clear();
        }

        private void updateView()
        {
            _primitiveControllers.ForEach(disposeController);
            _primitiveControllers.Clear();
            _view.Clear();

            foreach (var text in CurrentElementCollection.Values.OfType<OverlayText>())
            {
                var builder = new DetectorRectanglePrimitiveBuilder(text, _controlsFactory,
                    _view.DrawingArea, _view.Style, false);
                var controller = new OverlayTextPolygonPrimitiveController(text, builder, _view);
                controller.PrimitiveChanged += primitiveController_PrimitiveChanged;
                controller.PrimitiveRemoved += primitiveController_PrimitiveRemoved;
                controller.GraphicPrimitive.IsDeletable = true;
                _primitiveControllers.Add(controller);
            }

            _view.SetPrimitives(_primitiveControllers.Select(c => c.GraphicPrimitive).ToList());
        }

        private void disposeController(IPrimitiveController controller)
        {
            controller.PrimitiveChanged -= primitiveController_PrimitiveChanged;
            controller.PrimitiveRemoved -= primitiveController_PrimitiveRemoved;
            controller.Dispose();
        }

        private void primitiveController_PrimitiveChanged(object sender, EventArgs e)
        {
            if (!_isStarted)
                return;

            (sender as IPrimitiveController)?.Save();
            ConfigurationChanged.Call(this);
        }

        private void primitiveController_PrimitiveRemoved(object sender, EventArgs e)
        {
            if (!_isStarted)
                return;

            if (sender is IPrimitiveController controller)
            {
                disposeController(controller);
                _primitiveControllers.Remove(controller);
                if (controller.BusinessObject is IVisualElement element)
                    CurrentElementCollection.Remove(element.GetUid());
            }

            ConfigurationChanged.Call(this);
            _view.SetPrimitives(_primitiveControllers.Select(c => c.GraphicPrimitive).ToList());
        }

        /// <summary>
        /// A click that no drawn rectangle took starts a new, empty text there.
        /// </summary>
        private void view_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            if (e.Trapped)
                return;

            try
            {
                var text = new OverlayText(Guid.NewGuid().ToString(), RectangleF.Empty, Color.Black, string.Empty)
                {
                    DisplayName = _displayName
                };
                CurrentElementCollection.Add(text.Uid, text);
                updateView();

                _primitiveControllers.FirstOrDefault(c => c.BusinessObject == text)?.GraphicPrimitive.ProcessMouseDown(e);
                ConfigurationChanged.Call(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error when creating an overlay text");
            }
        }
    }

    /// <summary>
    /// One overlay text of a camera: the rectangle it is drawn in, its words and their colour (the camera's overlay
    /// text settings hold the three under the text's key).
    /// </summary>
    public class OverlayText : IRectangle
    {
        public OverlayText(string uid, RectangleF shape, Color textColor, string text)
        {
            Uid = uid;
            Shape = shape;
            TextColor = textColor;
            Text = text;
        }

        public string Uid { get; }

        public RectangleF Shape { get; set; }

        public Color TextColor { get; set; }

        public string Text { get; set; }

        public string DisplayName { get; set; }

        public bool Enabled { get; set; } = true;

        public bool IsEmbedded => false;

        public bool IsValid => true;

        public string OrderNum => string.Empty;

        public string GetUid() => Uid;

        public string GetTypeName() => nameof(OverlayText);

        public void ResetToDefault()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The text and its colour, as the rectangle primitive's menu data carries them.
        /// </summary>
        public static string ToJsonString(OverlayText overlayText)
        {
            return JsonConvert.SerializeObject(new { overlayText.Text, overlayText.TextColor });
        }

        public static OverlayText FromJsonString(string json)
        {
            var data = JObject.Parse(json);
            return new OverlayText(null, RectangleF.Empty, data[nameof(TextColor)].ToObject<Color>(), (string)data[nameof(Text)]);
        }
    }
}
