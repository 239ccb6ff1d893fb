namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Linq;
    using Vector2 = Axiom.Math.Vector2;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.GraphicControls.VideoFrame;
    using DRAREREX.Framework.Utility;
    using OpenTK;

    /// <summary>
    /// The stitching of one group of linked channels: each frame's picture is warped by its camera transform
    /// (intrinsic and rotation matrices, warp type) into one shared surface through a mesh; the stitching area is the
    /// union of the warped pictures and the crop, relative to that area, is the part shown. While the channels are in
    /// layout editing the whole area is shown so the crop can be edited.
    /// </summary>
    public class VideoStitching : IVideoStitching
    {
        /// <summary>
        /// Mesh cells along each side of a frame's picture.
        /// </summary>
        private const int MESH_STEPS = 32;
        private static readonly RectangleF WHOLE_AREA = new RectangleF(0, 0, 1, 1);

        private readonly IGraphicControlsFactory _factory;
        private readonly Dictionary<IMonitorVideoFrame, (IVideoRenderer Renderer, IVideoFrameDrawingArea DrawingArea)> _plainFrames =
            new Dictionary<IMonitorVideoFrame, (IVideoRenderer, IVideoFrameDrawingArea)>();
        private List<IVideoChannel> _stitchedChannels = new List<IVideoChannel>();
        private RectangleF _cropRect = WHOLE_AREA;
        private bool _isEditing;

        public event EventHandler StitchingStatusChanged;
        public event EventHandler VertexDataUpdated;
        public event EventHandler InitializationCompleted;
        public event EventHandler VideoCropChanged;
        public event EventHandler TransformChanged;

        public VideoStitching(IStitchedVideoUnderlay container, IGraphicControlsFactory factory)
        {
            Container = container;
            _factory = factory;
            IsInvalidated = true;
        }

        public int StitchingId { get; set; }

        public IStitchedVideoUnderlay Container { get; }

        /// <summary>
        /// The frames of the channels set here draw through this stitching until the channels are replaced.
        /// </summary>
        public List<IVideoChannel> StitchedChannels
        {
            get => _stitchedChannels;
            set
            {
                detachChannels();
                _stitchedChannels = value ?? new List<IVideoChannel>();
                foreach (var channel in _stitchedChannels)
                {
                    var frame = channel.View.VideoFrame;
                    frame.StitchingModel.VideoStitching = this;
                    _plainFrames[frame] = (frame.Renderer?.VideoRenderer, frame.DrawingArea);
                    if (frame.Renderer != null)
                    {
                        frame.Renderer.VideoRenderer = _factory.CreateStitchedVideoRenderer(frame, this);
                    }
                    frame.DrawingArea = new StitchingVideoFrameDrawingArea(frame, this);
                    channel.MonitoringModeTypeChanged += channel_MonitoringModeTypeChanged;
                }
                _isEditing = isAnyChannelEditing();
                setStatus(false, true);
            }
        }

        public IEnumerable<IMonitorVideoFrame> VideoFrames => _stitchedChannels.Select(ch => ch.View.VideoFrame);

        public RectangleF StitchingAreaBounds { get; private set; }

        public RectangleF CropRect => _cropRect;

        /// <summary>
        /// The part of the stitching area that the view shows: all of it while editing, else the crop.
        /// </summary>
        public RectangleF DisplayRect => IsEditing ? StitchingAreaBounds : RelativeInputBoundsToAbsolute(CropRect);

        public SizeF OutputVideoSize => IsInitialized && Container.View != null ? (SizeF)Container.View.ClientSize : SizeF.Empty;

        /// <summary>
        /// View pixels per unit of the stitching area.
        /// </summary>
        public SizeF OutputVideoScale
        {
            get
            {
                var display = DisplayRect;
                var output = OutputVideoSize;
                return display.Width > 0 && display.Height > 0
                    ? new SizeF(output.Width / display.Width, output.Height / display.Height)
                    : SizeF.Empty;
            }
        }

        public Matrix4 ViewMatrix => CreateViewMatrix(Container.View?.ClientSize ?? Size.Empty);

        public bool IsActive { get; set; }

        public bool IsEditing => _isEditing;

        public bool IsEnabled { get; set; }

        public bool IsInitialized { get; private set; }

        public bool IsInvalidated { get; private set; }

        public float VideoAspectRatio
        {
            get
            {
                var display = DisplayRect;
                return display.Height > 0 ? display.Width / display.Height : 1f;
            }
        }

        public string CameraName => string.Join(", ", _stitchedChannels.Select(ch => ch.Camera?.DisplayIdWithName).Where(n => !string.IsNullOrEmpty(n)));

        /// <summary>
        /// Builds each frame's mesh from its transform. The model stays invalidated while there are no frames, a frame's
        /// stitching is not configured or its warp is not one this model projects.
        /// </summary>
        public void InitializeModel()
        {
            var models = VideoFrames.Select(f => f.StitchingModel).ToList();
            if (models.Count == 0 || models.Any(m => !m.IsStitchingConfigured || !isValidTransform(m.Transform)))
            {
                setStatus(false, true);
                return;
            }

            // One scale for all pictures, the median focal length, so that they meet on one surface.
            var scale = models.Select(m => m.Transform.IntrinsicMatrix[0]).OrderBy(f => f).ElementAt(models.Count / 2);
            var meshes = models.Select(m => CreateMesh(m.Transform, scale)).ToList();
            if (meshes.Any(mesh => mesh == null))
            {
                setStatus(false, true);
                return;
            }

            for (var i = 0; i < models.Count; i++)
            {
                models[i].Mesh = meshes[i];
            }
            StitchingAreaBounds = meshes.Select(mesh => mesh.Bounds).Aggregate(RectangleF.Union);
            _cropRect = models[0].CropRect.IsEmpty ? WHOLE_AREA : models[0].CropRect;

            this.Call(VertexDataUpdated);
            setStatus(true, false);
            this.Call(InitializationCompleted);
        }

        public RectangleF RelativeInputBoundsToAbsolute(RectangleF relativeBounds)
        {
            var area = StitchingAreaBounds;
            return new RectangleF(area.X + relativeBounds.X * area.Width, area.Y + relativeBounds.Y * area.Height,
                relativeBounds.Width * area.Width, relativeBounds.Height * area.Height);
        }

        /// <summary>
        /// Maps the shown part of the stitching area onto a client area of the given size.
        /// </summary>
        public Matrix4 CreateViewMatrix(Size clientSize)
        {
            var display = DisplayRect;
            if (display.Width <= 0 || display.Height <= 0)
            {
                return Matrix4.Identity;
            }
            return Matrix4.CreateTranslation(-display.X, -display.Y, 0) *
                   Matrix4.CreateScale(clientSize.Width / display.Width, clientSize.Height / display.Height, 1);
        }

        public void SetVideoCrop(RectangleF cropRect)
        {
            _cropRect = cropRect;
            this.Call(VideoCropChanged);
        }

        /// <summary>
        /// The window area (root coordinates) as parts of the shown picture.
        /// </summary>
        public RectangleF CalcZoomedArea(Rectangle area)
        {
            var view = Container.View;
            var size = view?.ClientSize ?? Size.Empty;
            if (size.Width <= 0 || size.Height <= 0)
            {
                return RectangleF.Empty;
            }
            var origin = ((IMouseSupport)view).ClientPointToRoot(Point.Empty);
            return new RectangleF((float)(area.X - origin.X) / size.Width, (float)(area.Y - origin.Y) / size.Height,
                (float)area.Width / size.Width, (float)area.Height / size.Height);
        }

        public void Dispose()
        {
            detachChannels();
            _stitchedChannels = new List<IVideoChannel>();
        }

        /// <summary>
        /// The mesh of one picture warped onto the stitching surface: a grid over the picture, its points projected
        /// like a stitcher's warper (ray = R * K^-1 * pixel), as one triangle strip. Null when a point does not project
        /// or the warp is not one of these.
        /// </summary>
        public static StitchedImageMesh CreateMesh(VideoStitchingTransform transform, float scale)
        {
            var rkInv = multiply(transform.RotationMatrix, invert(transform.IntrinsicMatrix));
            if (rkInv == null)
            {
                return null;
            }

            var vertices = new Vertex2D[(MESH_STEPS + 1) * (MESH_STEPS + 1)];
            for (var j = 0; j <= MESH_STEPS; j++)
            {
                for (var i = 0; i <= MESH_STEPS; i++)
                {
                    float u = (float)i / MESH_STEPS, v = (float)j / MESH_STEPS;
                    float x = u * transform.TextureSize.Width, y = v * transform.TextureSize.Height;
                    float rx = rkInv[0] * x + rkInv[1] * y + rkInv[2];
                    float ry = rkInv[3] * x + rkInv[4] * y + rkInv[5];
                    float rz = rkInv[6] * x + rkInv[7] * y + rkInv[8];
                    if (!project(transform.WarpType, rx, ry, rz, scale, out var px, out var py))
                    {
                        return null;
                    }
                    vertices[j * (MESH_STEPS + 1) + i] = new Vertex2D { X = px, Y = py, U = u, V = v };
                }
            }

            // Rows of the grid joined into one strip by repeating the last index of a row and the first of the next.
            var indices = new List<int>();
            for (var j = 0; j < MESH_STEPS; j++)
            {
                if (j > 0)
                {
                    indices.Add(indices[indices.Count - 1]);
                    indices.Add(j * (MESH_STEPS + 1));
                }
                for (var i = 0; i <= MESH_STEPS; i++)
                {
                    indices.Add(j * (MESH_STEPS + 1) + i);
                    indices.Add((j + 1) * (MESH_STEPS + 1) + i);
                }
            }

            var mesh = new StitchedImageMesh { Vertices = vertices, Indices = indices.ToArray() };
            mesh.SetBounds(new Vector2(vertices.Min(p => p.X), vertices.Min(p => p.Y)),
                new Vector2(vertices.Max(p => p.X), vertices.Max(p => p.Y)));
            return mesh;
        }

        private static bool project(WarpType warpType, float x, float y, float z, float scale, out float u, out float v)
        {
            var norm = (float)Math.Sqrt(x * x + y * y + z * z);
            var azimuth = (float)Math.Atan2(x, z);
            var polar = (float)(Math.PI - Math.Acos(y / norm));
            switch (warpType)
            {
                case WarpType.WarpPlane:
                    u = scale * x / z;
                    v = scale * y / z;
                    return z > 0;
                case WarpType.WarpCylindrical:
                    u = scale * azimuth;
                    v = scale * y / (float)Math.Sqrt(x * x + z * z);
                    return true;
                case WarpType.WarpSpherical:
                    u = scale * azimuth;
                    v = scale * polar;
                    return true;
                case WarpType.WarpFisheye:
                    u = scale * polar * (float)Math.Cos(azimuth);
                    v = scale * polar * (float)Math.Sin(azimuth);
                    return true;
                case WarpType.WarpStereographic:
                    var r = (float)(Math.Sin(polar) / (1 - Math.Cos(polar)));
                    u = scale * r * (float)Math.Cos(azimuth);
                    v = scale * r * (float)Math.Sin(azimuth);
                    return !float.IsInfinity(r);
                case WarpType.WarpMercator:
                    u = scale * azimuth;
                    v = scale * (float)Math.Log(Math.Tan(Math.PI / 4 + Math.Asin(y / norm) / 2));
                    return true;
                case WarpType.WarpTransverseMercator:
                    var sinU = x / norm;
                    u = scale / 2 * (float)Math.Log((1 + sinU) / (1 - sinU));
                    v = scale * (float)Math.Atan2(y, z);
                    return true;
                default:
                    u = v = 0;
                    return false;
            }
        }

        private static bool isValidTransform(VideoStitchingTransform transform)
        {
            return transform?.IntrinsicMatrix?.Length == 9 && transform.RotationMatrix?.Length == 9 && !transform.TextureSize.IsEmpty;
        }

        private static float[] invert(float[] m)
        {
            var det = m[0] * (m[4] * m[8] - m[5] * m[7]) - m[1] * (m[3] * m[8] - m[5] * m[6]) + m[2] * (m[3] * m[7] - m[4] * m[6]);
            if (det == 0)
            {
                return null;
            }
            return new[]
            {
                (m[4] * m[8] - m[5] * m[7]) / det, (m[2] * m[7] - m[1] * m[8]) / det, (m[1] * m[5] - m[2] * m[4]) / det,
                (m[5] * m[6] - m[3] * m[8]) / det, (m[0] * m[8] - m[2] * m[6]) / det, (m[2] * m[3] - m[0] * m[5]) / det,
                (m[3] * m[7] - m[4] * m[6]) / det, (m[1] * m[6] - m[0] * m[7]) / det, (m[0] * m[4] - m[1] * m[3]) / det
            };
        }

        private static float[] multiply(float[] a, float[] b)
        {
            if (b == null)
            {
                return null;
            }
            var result = new float[9];
            for (var row = 0; row < 3; row++)
            {
                for (var col = 0; col < 3; col++)
                {
                    result[row * 3 + col] = a[row * 3] * b[col] + a[row * 3 + 1] * b[3 + col] + a[row * 3 + 2] * b[6 + col];
                }
            }
            return result;
        }

        private bool isAnyChannelEditing()
        {
            return _stitchedChannels.Any(ch => ch.MonitoringModeType.HasFlag(MonitoringModeType.LayoutEditing));
        }

        private void channel_MonitoringModeTypeChanged(object sender, EventArgs e)
        {
            var isEditing = isAnyChannelEditing();
            if (isEditing != _isEditing)
            {
                _isEditing = isEditing;
                this.Call(StitchingStatusChanged);
            }
        }

        private void setStatus(bool isInitialized, bool isInvalidated)
        {
            var changed = IsInitialized != isInitialized || IsInvalidated != isInvalidated;
            IsInitialized = isInitialized;
            IsInvalidated = isInvalidated;
            if (changed)
            {
                this.Call(StitchingStatusChanged);
            }
        }

        /// <summary>
        /// Gives the frames back their own renderers and drawing areas.
        /// </summary>
        private void detachChannels()
        {
            foreach (var channel in _stitchedChannels)
            {
                channel.MonitoringModeTypeChanged -= channel_MonitoringModeTypeChanged;
                var frame = channel.View.VideoFrame;
                if (frame.StitchingModel.VideoStitching == this)
                {
                    frame.StitchingModel.VideoStitching = null;
                }
                if (_plainFrames.TryGetValue(frame, out var plain))
                {
                    if (frame.Renderer != null)
                    {
                        frame.Renderer.VideoRenderer?.Dispose();
                        frame.Renderer.VideoRenderer = plain.Renderer;
                    }
                    frame.DrawingArea = plain.DrawingArea;
                    _plainFrames.Remove(frame);
                }
            }
        }
    }
}
