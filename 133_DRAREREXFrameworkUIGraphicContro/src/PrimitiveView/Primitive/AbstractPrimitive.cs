/*
 * Models an editable shape drawn over a video frame as an ordered list of movable hotspots, each
 * holding one vertex in the drawing area's input-relative coordinates. The drawing area turns
 * those vertices into zoomed screen positions to place the hotspot controls. Subclasses implement
 * Draw, build the shape through the protected add/insert/remove helpers and react to hotspot mouse
 * events through the virtual OnHotspot hooks. Those helpers, Move and ValidatePoints raise
 * HotspotAdded, HotspotsRemoved and PrimitiveChanged for listeners. Dispose detaches and disposes
 * both hotspot lists, and the UIA members expose the same state for automation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive
{
    public abstract class AbstractPrimitive : UIAProviderSupport, IGraphicPrimitive
    {
        #region constants

        /// <summary>
        /// Passed as the skin id to the factory for every movable hotspot created in
        /// initializeMovableHotspot.
        /// </summary>
        public const string MOVE_HOTSPOT_SKIN_ID = "{FC1D5D63-37AB-4191-A425-1BEFDC088D13}";
        public const int DEFAULT_MIN_VERTEX_COUNT = 3;
        public const int DEFAULT_MAX_VERTEX_COUNT = 100;

        #endregion

        #region fields

        private bool _isVisible;

        /// <summary>
        /// Supplies the hotspot factory and the video layer that new movable hotspots are put on.
        /// </summary>
        protected readonly IGraphicControlsFactory ControlsFactory;
        /// <summary>
        /// List order is vertex order: VertexArray element i belongs to hotspot i, and GetSegments
        /// joins vertices in this order.
        /// </summary>
        protected readonly IList<IMovableHotspot> MovableHotspots;
        /// <summary>
        /// Filled by subclasses through AddCommandHotspot; these hotspots are never repositioned,
        /// and only IsReadOnly changes their visibility, not IsVisible.
        /// </summary>
        private readonly IList<IHotspot> _commandHotspots;

        private bool _isReadOnly;
        private bool _isDeletable;

        #endregion

        #region constructor

        /// <summary>
        /// Only controlsFactory is guarded. IsDeletable is set through its property, but no handler
        /// can be attached yet, so nothing is notified.
        /// </summary>
        protected AbstractPrimitive(IGraphicControlsFactory controlsFactory, IVideoFrameDrawingArea drawingArea, string displayName, int minVertexCount, int maxVertexCount, string parentTypeName = "", Color primaryColor = default)
        {
            ControlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");

            MinVertexCount = minVertexCount;
            MaxVertexCount = maxVertexCount;

            _commandHotspots = new List<IHotspot>();
            MovableHotspots = new List<IMovableHotspot>();
            DrawingArea = drawingArea;
            DisplayName = displayName;
            _isVisible = true;
            _isReadOnly = false;
            IsDeletable = true;

            ParentTypeName = parentTypeName;
            MenuData = "";
            PrimaryColor = primaryColor;
        }

        #endregion

        #region methods

        public abstract void Draw();

        /// <summary>
        /// Set at the end of Dispose so a second Dispose call returns at once.
        /// </summary>
        protected bool Disposed { get; private set; }

        protected void AddCommandHotspot(IHotspot hotspot)
        {
            _commandHotspots.Add(hotspot);
        }

        public event EventHandler PrimitiveChanged;
        public event EventHandler PrimitiveCompleted;
        public event EventHandler LocationAndVisibilityOfHotspotsRecalculated;

        public event EventHandler RemoveRequested;

        public event DataEventHandler<IGraphicControl> HotspotAdded;

        public event DataEventHandler<IEnumerable<IGraphicControl>> HotspotsRemoved;

        public event EventHandler IsDeletableChanged;

        public event DataEventHandler<bool> MouseCapture;

        /// <summary>
        /// Handlers are detached before the hotspots are disposed, and both lists are emptied
        /// afterwards. Unlike ClearMovableHotspots, HotspotsRemoved is not raised here.
        /// </summary>
        public virtual void Dispose()
        {
            if (Disposed)
            {
                return;
            }

            unsubscribeFromMovableHotspots();

            disposeMovableHotspots();
            MovableHotspots.Clear();

            disposeCommandHotspots();
            _commandHotspots.Clear();

            Disposed = true;
        }

        #endregion

        #region public properties

        public virtual bool IsPrimary
        {
            get { return false; }
        }

        public bool IsSelected { get; set; }

        /// <summary>
        /// IsDeletableChanged fires on every assignment, even when the value does not change.
        /// </summary>
        public bool IsDeletable
        {
            get => _isDeletable;
            set
            {
                _isDeletable = value;
                CallHelper.Call(IsDeletableChanged, this);
            }
        }

        public bool HasMenu { get; set; }
        public string MenuData { get; set; }

        public virtual void OnMenuCalled(Point p)
        {
            CallHelper.Call(this, MenuCalled, p);
        }

        public virtual void OnMenuLocationChanged(Point p)
        {
            CallHelper.Call(this, MenuLocationChanged, p);
        }

        public event DataEventHandler<Point> MenuCalled;
        public event DataEventHandler<Point> MenuLocationChanged;

        /// <summary>
        /// Only a real change has an effect. It hides every hotspot (movable and command) when
        /// read-only and shows them all when cleared, ignoring IsVisible. So a hidden primitive
        /// that is made read-only and then writable again ends with visible hotspots.
        /// </summary>
        public virtual bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                if (_isReadOnly == value)
                {
                    return;
                }

                _isReadOnly = value;
                foreach (var hotspot in GetHotspots())
                {
                    hotspot.IsVisible = !_isReadOnly;
                }
            }
        }

        public bool IsCompleted { get; protected set; }

        /// <summary>
        /// There is no equality check, and only movable hotspots follow the new value. Command
        /// hotspots keep their own visibility.
        /// </summary>
        public virtual bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;

                foreach (var hotspot in MovableHotspots)
                {
                    hotspot.IsVisible = value;
                }
            }
        }

        public int MinVertexCount { get; }

        public int MaxVertexCount { get; }

        /// <summary>
        /// The getter builds a new array on each read. The setter writes element i to hotspot i for
        /// every hotspot, so a shorter array throws IndexOutOfRangeException and extra elements are
        /// ignored. The setter neither moves the hotspot controls nor raises PrimitiveChanged.
        /// </summary>
        public virtual PointF[] VertexArray
        {
            get { return MovableHotspots.Select(hotspot => hotspot.Vertex).ToArray(); }
            set
            {
                for (int i = 0; i < MovableHotspots.Count; i++)
                {
                    MovableHotspots[i].Vertex = value[i];
                }
            }
        }

        public virtual IVideoFrameDrawingArea DrawingArea { get; set; }

        public string DisplayName { get; }
        public string ParentTypeName { get; }

        public Color PrimaryColor { get; private set; }

        /// <summary>
        /// Returns the axis-aligned box of the relative vertices. For example, vertices (1,2),
        /// (5,1) and (3,6) give x 1..5 and y 1..6, so the result is (1,1,4,5). With no hotspots the
        /// result is RectangleF.Empty; one vertex gives a zero-size rectangle at that point.
        /// </summary>
        public virtual RectangleF GetPrimitiveBounds()
        {
            float? minX = null;
            float? maxX = null;
            float? minY = null;
            float? maxY = null;

            foreach (var vertex in VertexArray)
            {
                if (minX == null || vertex.X < minX)
                {
                    minX = vertex.X;
                }
                if (maxX == null || vertex.X > maxX)
                {
                    maxX = vertex.X;
                }
                if (minY == null || vertex.Y < minY)
                {
                    minY = vertex.Y;
                }
                if (maxY == null || vertex.Y > maxY)
                {
                    maxY = vertex.Y;
                }
            }
            
            return minX == null ? RectangleF.Empty : new RectangleF(minX.Value, minY.Value, maxX.Value - minX.Value, maxY.Value - minY.Value);
        }

        /// <summary>
        /// Hidden hotspots and those whose vertex cannot be converted keep their old Location. The
        /// completion event is raised even when nothing moved.
        /// </summary>
        public virtual void RecalculateLocationOfHotspots()
        {
            foreach (var hotspot in MovableHotspots)
            {
                if (!hotspot.IsVisible)
                {
                    continue;
                }

                bool result;
                // Clamping to the area bounds follows the drawing area's RestrictByAreaBounds
                // setting here, while Move and MoveHotspot always request it.
                var zoomedLocation = DrawingArea.GetZoomedAbsoluteCoord(hotspot.Vertex, out result, DrawingArea.RestrictByAreaBounds, false);

                if (!result)
                {
                    continue;
                }

                SetHotspotLocationByCenterPoint(hotspot, zoomedLocation, DrawingArea);
            }

            OnLocationAndVisibilityOfHotspotsRecalculated();
        }

        /// <summary>
        /// Returns this or null; a primitive with no sub-parts is its own atomic primitive.
        /// </summary>
        public virtual IGraphicPrimitive GetAtomicPrimitiveFor(PointF point, float precision)
        {
            return PointBelongsToPrimitive(point, precision) ? this : null;
        }

        /// <summary>
        /// Empty default; subclasses that need mouse input override these three hooks.
        /// </summary>
        public virtual void ProcessMouseDown(ChainedMouseEventArgs e)
        {
        }

        public virtual void ProcessMouseMove(Point cursorLocation)
        {
        }

        public virtual void ProcessMouseUp(Point cursorLocation)
        {
        }

        /// <summary>
        /// Lazily concatenates movable hotspots first, then command hotspots, so the result
        /// reflects the lists at enumeration time.
        /// </summary>
        public virtual IEnumerable<IGraphicControl> GetHotspots()
        {
            return MovableHotspots.Concat(_commandHotspots);
        }

        public virtual IEnumerable<IMovableHotspot> GetMovableHotspots()
        {
            return MovableHotspots;
        }

        /// <summary>
        /// Only a completed, visible, writable primitive can be hit. Each segment tests the point
        /// against the drawing area with the given precision.
        /// </summary>
        public virtual bool PointBelongsToPrimitive(PointF point, float precision)
        {
            if (!IsCompleted || !IsVisible || IsReadOnly)
            {
                return false;
            }

            return GetSegments().Any(segment => segment.PointBelongToLine(DrawingArea, point, precision));
        }

        /// <summary>
        /// All-or-nothing: each hotspot's screen center is shifted by (dX, dY), converted to a
        /// relative vertex and then checked to convert back to screen space. If any hotspot fails,
        /// the method returns before any vertex changes. For example, a 9x9 hotspot at Location
        /// (10,20) has center (14,24), which moves to (19,24) for dX = 5.
        /// </summary>
        public virtual void Move(int dX, int dY, bool raiseChanged = true)
        {
            if (!IsVisible)
                return;

            var verticesCache = new List<Pair<IMovableHotspot, PointF>>();

            foreach (var hotspot in MovableHotspots)
            {
                var center = getHotspotCenter(hotspot);

                bool result;

                var newRelativeCoords = DrawingArea.GetInputRelativeCoord(center.X + dX, center.Y + dY, out result, true, false);
                // A conversion that succeeds but gives the point (0,0) is also treated as failure,
                // because PointF.IsEmpty is true only for (0,0).
                if (!(result && !newRelativeCoords.IsEmpty))
                    return;

                var newAbsoluteCoords = DrawingArea.GetZoomedAbsoluteCoord(newRelativeCoords, out result, true, false);
                if (!(result && !newAbsoluteCoords.IsEmpty))
                    return;

                // Vertices are cached and applied only after every hotspot has passed the check.
                verticesCache.Add(new Pair<IMovableHotspot, PointF>(hotspot, newRelativeCoords));
            }

            foreach (var item in verticesCache)
            {
                item.First.Vertex = item.Second;
            }

            RecalculateLocationOfHotspots();

            if (raiseChanged)
            {
                OnPrimitiveChanged();
            }
        }

        /// <summary>
        /// If the drawing area is not initialized, it subscribes to InitializationCompleted to run
        /// again later and returns. Otherwise each hotspot center outside the video rectangle is
        /// clamped into it and converted back to a vertex. Hotspots whose conversion fails are left
        /// unchanged.
        /// </summary>
        protected void ValidatePoints()
        {
            if (!DrawingArea.IsInitialized)
            {
                DrawingArea.InitializationCompleted += (s, e) => { ValidatePoints(); };
                return;
            }

            var videoRect = DrawingArea.GetVideoRectangle();
            if (videoRect.Size.IsEmpty)
            {
                return;
            }

            bool raiseChanged = false;
            foreach (var hotspot in MovableHotspots)
            {
                var center = getHotspotCenter(hotspot);

                // The clamp range includes Right and Bottom. For example, with a video rectangle
                // from x = 0 to 640, a center at x = 700 becomes 640.
                int validX = MathHelper.FitToInterval(center.X, videoRect.X, videoRect.Right);
                int validY = MathHelper.FitToInterval(center.Y, videoRect.Y, videoRect.Bottom);

                if (validX != center.X || validY != center.Y)
                {
                    var validPoint = new Point(validX, validY);

                    bool result;
                    var validPointF = DrawingArea.GetInputRelativeCoord(validPoint, out result, true, false);

                    if (!(result && !validPointF.IsEmpty))
                        continue;

                    var zoomedAbsoluteCoord = DrawingArea.GetZoomedAbsoluteCoord(validPointF, out result, true, false);
                    if (!(result && !zoomedAbsoluteCoord.IsEmpty))
                        continue;

                    hotspot.Vertex = validPointF;
                    raiseChanged = true;
                }
            }

            // Hotspots are repositioned and listeners notified only if at least one vertex was
            // corrected.
            if (raiseChanged)
            {
                RecalculateLocationOfHotspots();
                OnPrimitiveChanged();
            }
        }

        /// <summary>
        /// Reverses the centering done by SetHotspotLocationByCenterPoint. For example, a 9x9
        /// hotspot at (96,46) has half-size 4 and center (100,50).
        /// </summary>
        private Point getHotspotCenter(IMovableHotspot hotspot)
        {
            var hotspotHalfSize = new Size(
                (int) Math.Round((hotspot.Width - 1)/2.0),
                (int) Math.Round((hotspot.Height - 1)/2.0));

            return new Point(hotspot.Location.X + hotspotHalfSize.Width, hotspot.Location.Y + hotspotHalfSize.Height);
        }

        protected virtual IEnumerable<Segment> GetSegments()
        {
            return Segment.GetSegments(VertexArray);
        }

        protected int GetHotspotIndex(IMovableHotspot hotspot)
        {
            return MovableHotspots.IndexOf(hotspot);
        }

        /// <summary>
        /// The new hotspot starts off screen at (-100,-100) until the recalculation places it. Only
        /// HotspotAdded is raised here; the caller decides whether to raise PrimitiveChanged.
        /// </summary>
        protected void InsertMovableHotspot(PointF relativeCursorLocation, bool isEnabled, int index)
        {
            var hotspot = initializeMovableHotspot(relativeCursorLocation, isEnabled);

            MovableHotspots.Insert(index, hotspot);

            RecalculateLocationOfHotspots();
            OnHotspotAdded(hotspot);
        }

        /// <summary>
        /// Appends at the end, so the new vertex becomes the last one in VertexArray.
        /// </summary>
        protected void AddMovableHotspot(PointF relativeCursorLocation, bool isEnabled)
        {
            InsertMovableHotspot(relativeCursorLocation, isEnabled, MovableHotspots.Count);

            OnPrimitiveChanged();
        }

        /// <summary>
        /// HotspotsRemoved receives a snapshot array while the hotspots are still undisposed.
        /// PrimitiveChanged is not raised.
        /// </summary>
        protected void ClearMovableHotspots()
        {
            unsubscribeFromMovableHotspots();

            OnHotspotsRemoved(MovableHotspots.ToArray());

            disposeMovableHotspots();
            MovableHotspots.Clear();
        }

        /// <summary>
        /// The caller's list is enumerated while MovableHotspots is modified, so passing
        /// MovableHotspots itself would throw InvalidOperationException. Each hotspot gets its own
        /// HotspotsRemoved event, even if it was not in the list.
        /// </summary>
        protected void RemoveHotspots(IList<IMovableHotspot> hotspots)
        {
            foreach (var hotspot in hotspots)
            {
                unsubscribeFrom(hotspot);

                MovableHotspots.Remove(hotspot);

                OnHotspotsRemoved(new IMovableHotspot[]{hotspot});

                hotspot.Dispose();
            }

            RecalculateLocationOfHotspots();
            OnPrimitiveChanged();
        }

        /// <summary>
        /// IsCompleted is set before the event fires, so handlers already see the primitive as
        /// completed, and PointBelongsToPrimitive can start returning hits.
        /// </summary>
        protected virtual void OnPrimitiveCompleted()
        {
            IsCompleted = true;
            CallHelper.Call(PrimitiveCompleted, this);
        }

        protected virtual void OnLocationAndVisibilityOfHotspotsRecalculated()
        {
            CallHelper.Call(LocationAndVisibilityOfHotspotsRecalculated, this);
        }

        #region public methods

        /// <summary>
        /// Positions a control so that its center lands on the given screen point. When
        /// RestrictByAreaBounds is set, the point is first clamped to [Left, Right-1] and [Top,
        /// Bottom-1], or to 0 on a zero-size axis. For example, a 9x9 control centered at (100,50)
        /// gets Location (96,46).
        /// </summary>
        public static void SetHotspotLocationByCenterPoint(IGraphicControl hotspot, Point desiredCenterPoint, IVideoFrameDrawingArea drawingArea)
        {
            int validX = desiredCenterPoint.X;
            int validY = desiredCenterPoint.Y;

            if (drawingArea.RestrictByAreaBounds)
            {
                var videoRect = drawingArea.GetVideoRectangle();

                validX = videoRect.Width == 0 ? 0 : MathHelper.FitToInterval(desiredCenterPoint.X, videoRect.Left, videoRect.Right - 1);
                validY = videoRect.Height == 0 ? 0 : MathHelper.FitToInterval(desiredCenterPoint.Y, videoRect.Top, videoRect.Bottom - 1);
            }

            hotspot.Location = new Point(
                validX - (int)Math.Round((hotspot.Size.Width - 1) / 2.0, MidpointRounding.AwayFromZero),
                validY - (int)Math.Round((hotspot.Size.Height - 1) / 2.0, MidpointRounding.AwayFromZero));

        }

        #endregion

        #region private methods

        protected void OnPrimitiveChanged()
        {
            CallHelper.Call(PrimitiveChanged, this);
        }

        protected virtual void OnHotspotMouseMove(IMovableHotspot hotspot, MouseEventArgs e)
        {
        }

        protected virtual void OnHotspotMouseUp(IMovableHotspot hotspot, MouseEventArgs e)
        {
        }

        protected virtual void OnHotspotMouseDown(IMovableHotspot hotspot, MouseEventArgs e)
        {
        }

        /// <summary>
        /// The location is in the hotspot's client coordinates and is converted to the parent
        /// first. The vertex is accepted only if it survives the same round-trip check as Move.
        /// PrimitiveChanged is left to the overriding subclass.
        /// </summary>
        protected virtual void MoveHotspot(Point location, IMovableHotspot hotspot)
        {
            if (hotspot == null || !hotspot.IsVisible)
                return;

            var hotspotLocation = hotspot.ClientPointToParent(location);

            bool result;
            var vertex = DrawingArea.GetInputRelativeCoord(hotspotLocation, out result, true, false);

            if (!result || vertex.IsEmpty)
                return;

            var zoomedLocation = DrawingArea.GetZoomedAbsoluteCoord(vertex, out result, true, false);

            if (!result || zoomedLocation.IsEmpty)
                return;

            hotspot.Vertex = vertex;

            RecalculateLocationOfHotspots();
        }

        protected void OnHotspotAdded(IGraphicControl control)
        {
            CallHelper.Call(HotspotAdded, this, control);
        }

        private void unsubscribeFromMovableHotspots()
        {
            foreach (var movableHotspot in MovableHotspots)
            {
                unsubscribeFrom(movableHotspot);
            }
        }

        private void disposeMovableHotspots()
        {
            foreach (var movableHotspot in MovableHotspots)
            {
                movableHotspot.Dispose();
            }
        }

        private void disposeCommandHotspots()
        {
            foreach (var commandHotspot in _commandHotspots)
            {
                commandHotspot.Dispose();
            }
        }

        /// <summary>
        /// The hotspot is placed on the video layer and wired to this primitive's mouse handlers.
        /// Its skin is applied after its properties are set.
        /// </summary>
        private IMovableHotspot initializeMovableHotspot(PointF relativeCursorLocation, bool isEnabled)
        {
            var hotspot = ControlsFactory.PrimitiveFactory.CreateMovableHotspot(
                MOVE_HOTSPOT_SKIN_ID,
                StringResources.Primitive_Hotspot_Move_Hotspot_Tooltip_Title,
                DisplayName);

            hotspot.Vertex = relativeCursorLocation;
            hotspot.Location = new Point(-100, -100);
            hotspot.Layer = ControlsFactory.LayerFactory.GetVideoLayer();
            hotspot.MouseDown += hotspot_MouseDown;
            hotspot.MouseUp += hotspot_MouseUp;
            hotspot.MouseMove += hotspot_MouseMove;
            hotspot.IsEnabled = isEnabled;
            hotspot.ApplySkin();

            return hotspot;
        }

        /// <summary>
        /// Must detach exactly the three handlers attached in initializeMovableHotspot.
        /// </summary>
        private void unsubscribeFrom(IMovableHotspot hotspot)
        {
            hotspot.MouseDown -= hotspot_MouseDown;
            hotspot.MouseUp -= hotspot_MouseUp;
            hotspot.MouseMove -= hotspot_MouseMove;
        }

        /// <summary>
        /// These three handlers forward to the virtual hooks and ignore senders that are not
        /// movable hotspots.
        /// </summary>
        private void hotspot_MouseMove(object sender, MouseEventArgs e)
        {
            var movableHotspot = sender as IMovableHotspot;
            if (movableHotspot != null)
            {
                OnHotspotMouseMove(movableHotspot, e);
            }
        }

        private void hotspot_MouseUp(object sender, MouseEventArgs e)
        {
            var movableHotspot = sender as IMovableHotspot;
            if (movableHotspot != null)
            {
                OnHotspotMouseUp(movableHotspot, e);
            }
        }

        private void hotspot_MouseDown(object sender, MouseEventArgs e)
        {
            var movableHotspot = sender as IMovableHotspot;
            if (movableHotspot != null)
            {
                OnHotspotMouseDown(movableHotspot, e);
            }
        }

        protected void OnHotspotsRemoved(IEnumerable<IGraphicControl> e)
        {
            CallHelper.Call(HotspotsRemoved, this, e);
        }

        protected void OnMouseCapture(bool capture)
        {
            CallHelper.Call(this, MouseCapture, capture);
        }
        #endregion
        #endregion

        #region UIA
        /// <summary>
        /// Each control is cast to IUIAHelpTextSupport, so a control without that interface throws
        /// InvalidCastException.
        /// </summary>
        protected List<HelpText> TypeAndGuid(IEnumerable<IGraphicControl> grEnum)
        {
            var list = new List<HelpText>();
            foreach (var c in grEnum)
            {
                var ht = BaseHelpText.Fabric((IUIAHelpTextSupport)c);
                list.Add(ht);

            }
            return list;
        }
        /// <summary>
        /// Adds this primitive's state to the base help text. The bounds and the help text of both
        /// hotspot lists are recomputed on every read.
        /// </summary>
        public override HelpText HelpText
        {
            get
            {
                var ht = base.HelpText;

                ht.AddValue("IsPrimary", this.IsPrimary, false);
                ht.AddValue("IsSelected", this.IsSelected, false);
                ht.AddValue("IsReadOnly", this.IsReadOnly, false);
                ht.AddValue("IsCompleted", this.IsCompleted, false);
                ht.AddValue("IsVisible", this.IsVisible, false);
                ht.AddValue("IsDeletable", this.IsDeletable, false);
                ht.AddValue("MinVertexCount", this.MinVertexCount, false);
                ht.AddValue("MaxVertexCount", this.MaxVertexCount, false);
                ht.AddValue("VertexArray", this.VertexArray, false);
                ht.AddValue("ParentTypeName", this.ParentTypeName, false);

                ht.AddValue("GetPrimitiveBounds()", this.GetPrimitiveBounds(), false);

                ht.AddValue("MovableHotspots", (IEnumerable<HelpText>)TypeAndGuid(this.MovableHotspots), false);
                ht.AddValue("_commandHotspots", (IEnumerable<HelpText>)TypeAndGuid(this._commandHotspots), false);

                return ht;
            }
        }
        
        /// <summary>
        /// Builds the automation provider that represents this primitive.
        /// </summary>
        protected override FragmentProvider UIAProviderFabric()
        {
            return new CustomUIA.IGraphicPrimitive_UIAProvider(this);
        }

        /// <summary>
        /// Returns a new list on each read, holding the movable hotspots first and then the command
        /// hotspots.
        /// </summary>
        public override List<IUIAProviderSupport> UIAChildControls
        {
            get { return new List<IUIAProviderSupport>((IEnumerable<IUIAProviderSupport>)this.GetHotspots()); }
        }

        #endregion
    }
}
