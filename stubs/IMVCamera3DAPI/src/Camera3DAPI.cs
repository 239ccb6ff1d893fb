// Stand-in for the native lens-dewarping engine linked into MelteTro, which can't be had here. Its types sit in the
// global namespace as the native ones do; only MelteTro sees all but the object type.
// The lens is a plain equidistant fisheye: the image circle fills the shorter side of the input frame, its centre
// looks along the lens axis (tilt 90 degrees), its rim at the horizon (tilt 0), and pan is the angle around the centre.
// It has no lens table and no dewarped output views; positions, points and meshes come from that model alone.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: InternalsVisibleTo("MelteTro")]

/// <summary>The native engine object: one pointer-sized handle to its state.</summary>
public struct IMV_Camera3DAPIInterface
{
    internal IntPtr state;
}

/// <summary>The base part of IMV_Camera3DAPIInterface, at the same address.</summary>
internal struct IMV_CameraInterface
{
    internal IntPtr state;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal unsafe struct IMV_Buffer
{
    public uint width, height, frameX, frameY, frameWidth, frameHeight;
    public void* data;
}

/// <summary>An entry of the lens table (MelteTro's StaticGetLensDescription): the lens's RPL name, an ANSI string.</summary>
public unsafe struct IMV_LensDescription
{
    public sbyte* RPL;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct Vertex3D
{
    public float x, y, z, u, v;
}

internal static unsafe class Module1
{
    private const uint OK = 0, ViewTypeInvalid = 3, ColorInvalid = 5, InputInvalid = 6, OutputInvalid = 7, NotInitialized = 9, ParamInvalid = 11;
    private const uint LastColorFormat = 23;
    private const int Rings = 8, Segments = 16;

    private class Engine
    {
        public uint inputWidth, inputHeight, viewType, cameraPosition;
        public float pan, tilt, zoom, zoomMin, zoomMax;
        public readonly IntPtr[] meshes = new IntPtr[6];

        public float CentreX => inputWidth / 2f;
        public float CentreY => inputHeight / 2f;
        public float Radius => Math.Min(inputWidth, inputHeight) / 2f;

        public Vertex3D Point(double panDegrees, double tiltDegrees)
        {
            double p = panDegrees * Math.PI / 180, t = tiltDegrees * Math.PI / 180, r = Radius * (90 - tiltDegrees) / 90;
            return new Vertex3D
            {
                x = (float)(Math.Cos(t) * Math.Cos(p)), y = (float)(Math.Cos(t) * Math.Sin(p)), z = (float)Math.Sin(t),
                u = (float)(CentreX + r * Math.Cos(p)), v = (float)(CentreY + r * Math.Sin(p))
            };
        }

        /// <summary>Copies values into unmanaged memory that the engine owns until the same mesh is asked again or it is destroyed.</summary>
        public T* Keep<T>(int slot, T[] values) where T : unmanaged
        {
            Marshal.FreeHGlobal(meshes[slot]);
            T* p = (T*)Marshal.AllocHGlobal(sizeof(T) * values.Length);
            for (int i = 0; i < values.Length; i++)
                p[i] = values[i];
            meshes[slot] = (IntPtr)p;
            return p;
        }
    }

    private static Engine E(IMV_CameraInterface* self) => (Engine)GCHandle.FromIntPtr(self->state).Target;
    private static Engine E(IMV_Camera3DAPIInterface* self) => E((IMV_CameraInterface*)self);

    public static void* @new(ulong size) => (void*)Marshal.AllocHGlobal((IntPtr)(long)size);
    public static void delete(void* p) => Marshal.FreeHGlobal((IntPtr)p);

    /// <summary>Constructor.</summary>
    public static IMV_Camera3DAPIInterface* he(IMV_Camera3DAPIInterface* self)
    {
        self->state = GCHandle.ToIntPtr(GCHandle.Alloc(new Engine()));
        return self;
    }

    /// <summary>Destructor.</summary>
    public static void hd(IMV_CameraInterface* self)
    {
        foreach (IntPtr mesh in E(self).meshes)
            Marshal.FreeHGlobal(mesh);
        GCHandle.FromIntPtr(self->state).Free();
        self->state = IntPtr.Zero;
    }

    /// <summary>Lens table and its length: the stand-in has none and takes any lens name.</summary>
    public static void* hc() => null;
    public static int hb() => 0;

    /// <summary>CheckCameraType: any readable frame counts as a fisheye picture.</summary>
    public static uint ha(IMV_CameraInterface* self, IMV_Buffer* buffer, uint rgbFormat)
    {
        if (buffer == null || buffer->data == null) return InputInvalid;
        return rgbFormat > LastColorFormat ? ColorInvalid : OK;
    }

    /// <summary>SetVideoParams.</summary>
    public static uint gz(IMV_CameraInterface* self, IMV_Buffer* input, IMV_Buffer* output, uint colorFormat, uint viewType, uint cameraPosition)
    {
        if (colorFormat > LastColorFormat) return ColorInvalid;
        uint result = gy(self, input);
        if (result == OK) result = gx(self, output);
        if (result != OK) return result;
        E(self).viewType = viewType;
        E(self).cameraPosition = cameraPosition;
        return OK;
    }

    /// <summary>SetInputVideoParams.</summary>
    public static uint gy(IMV_CameraInterface* self, IMV_Buffer* input)
    {
        if (input == null || input->data == null || input->width == 0 || input->height == 0) return InputInvalid;
        E(self).inputWidth = input->width;
        E(self).inputHeight = input->height;
        return OK;
    }

    /// <summary>SetOutputVideoParams.</summary>
    public static uint gx(IMV_CameraInterface* self, IMV_Buffer* output)
    {
        return output == null || output->data == null || output->width == 0 || output->height == 0 ? OutputInvalid : OK;
    }

    public static uint gw(IMV_CameraInterface* self, uint viewType) { E(self).viewType = viewType; return OK; }

    public static uint gu(IMV_CameraInterface* self, uint cameraPosition) { E(self).cameraPosition = cameraPosition; return OK; }

    public static uint gq(IMV_CameraInterface* self, uint* viewType) { *viewType = E(self).viewType; return OK; }

    public static uint gp(IMV_CameraInterface* self, uint* cameraPosition) { *cameraPosition = E(self).cameraPosition; return OK; }

    /// <summary>SetZoomLimits.</summary>
    public static uint gt(IMV_CameraInterface* self, float zoomMin, float zoomMax)
    {
        if (zoomMin > zoomMax) return ParamInvalid;
        E(self).zoomMin = zoomMin;
        E(self).zoomMax = zoomMax;
        return OK;
    }

    /// <summary>SetPosition: the zoom is held within the limits, once set, and written back.</summary>
    public static uint gv(IMV_CameraInterface* self, float* pan, float* tilt, float* zoom, uint coordinates, uint viewIndex)
    {
        Engine e = E(self);
        if (e.zoomMax > 0) *zoom = Math.Max(e.zoomMin, Math.Min(e.zoomMax, *zoom));
        e.pan = *pan;
        e.tilt = *tilt;
        e.zoom = *zoom;
        return OK;
    }

    /// <summary>GetPosition.</summary>
    public static uint gr(IMV_CameraInterface* self, float* pan, float* tilt, float* zoom, uint viewIndex)
    {
        Engine e = E(self);
        *pan = e.pan;
        *tilt = e.tilt;
        *zoom = e.zoom;
        return OK;
    }

    /// <summary>Update.</summary>
    public static uint gs(IMV_CameraInterface* self) => E(self).inputWidth == 0 ? NotInitialized : OK;

    /// <summary>SetLens.</summary>
    public static uint go(IMV_CameraInterface* self, sbyte* rpl) => rpl == null ? ParamInvalid : OK;

    /// <summary>GetPositionFromInputVideoPoint: a point outside the image circle has no position.</summary>
    public static uint gn(IMV_CameraInterface* self, int x, int y, float* pan, float* tilt)
    {
        Engine e = E(self);
        if (e.inputWidth == 0) return NotInitialized;
        double dx = x - e.CentreX, dy = y - e.CentreY, r = Math.Sqrt(dx * dx + dy * dy) / e.Radius;
        if (r > 1) return ParamInvalid;
        *pan = (float)(Math.Atan2(dy, dx) * 180 / Math.PI);
        *tilt = (float)(90 * (1 - r));
        return OK;
    }

    /// <summary>GetInputVideoPointFromPosition: a tilt below the horizon or past the axis is outside the image circle.</summary>
    public static uint gl(IMV_CameraInterface* self, float pan, float tilt, int* x, int* y)
    {
        Engine e = E(self);
        if (e.inputWidth == 0) return NotInitialized;
        if (tilt < 0 || tilt > 90) return ParamInvalid;
        Vertex3D point = e.Point(pan, tilt);
        *x = (int)Math.Round(point.u);
        *y = (int)Math.Round(point.v);
        return OK;
    }

    /// <summary>Output-view point and polygon calls: the stand-in has no dewarped views.</summary>
    public static uint gm(IMV_CameraInterface* self, int x, int y, float* pan, float* tilt) => ViewTypeInvalid;
    public static uint gk(IMV_CameraInterface* self, float pan, float tilt, int* x, int* y, uint viewIndex) => ViewTypeInvalid;
    public static uint gj(IMV_CameraInterface* self, int count, int* x, int* y, float* pan, float* tilt, float* zoom) => ViewTypeInvalid;
    public static uint gi(IMV_CameraInterface* self, int count, int* x, int* y, float* pan, float* tilt, float* zoom) => ViewTypeInvalid;

    /// <summary>Real and 3D-API positions are the same angles in this lens model.</summary>
    public static uint gf(IMV_Camera3DAPIInterface* self, float panIn, float tiltIn, float* panOut, float* tiltOut)
    {
        *panOut = panIn;
        *tiltOut = tiltIn;
        return OK;
    }

    public static uint ge(IMV_Camera3DAPIInterface* self, float panIn, float tiltIn, float* panOut, float* tiltOut) => gf(self, panIn, tiltIn, panOut, tiltOut);

    /// <summary>
    /// GetPTZ3DModel: a hemisphere of Rings x Segments cells from the lens axis to the horizon, as one triangle strip;
    /// the flat ellipse is the same grid laid on the image circle (radius 1).
    /// </summary>
    public static uint gh(IMV_Camera3DAPIInterface* self, Vertex3D** immersive, Vertex3D** flatEllipse, int* vertexCount, int** indices, int* indexCount, int quality, int format)
    {
        Engine e = E(self);
        if (e.inputWidth == 0) return NotInitialized;
        var sphere = new Vertex3D[(Rings + 1) * (Segments + 1)];
        var flat = new Vertex3D[sphere.Length];
        for (int i = 0; i <= Rings; i++)
            for (int j = 0; j <= Segments; j++)
            {
                Vertex3D v = e.Point(360.0 * j / Segments, 90.0 - 90.0 * i / Rings);
                sphere[i * (Segments + 1) + j] = v;
                flat[i * (Segments + 1) + j] = new Vertex3D { x = (v.u - e.CentreX) / e.Radius, y = (v.v - e.CentreY) / e.Radius, u = v.u, v = v.v };
            }
        int[] strip = Strip(0, Segments);
        *immersive = e.Keep(0, sphere);
        *flatEllipse = e.Keep(1, flat);
        *indices = e.Keep(2, strip);
        *vertexCount = sphere.Length;
        *indexCount = strip.Length;
        return OK;
    }

    /// <summary>
    /// GetPerimetric3DModel: the hemisphere unrolled in two halves of pan (0-180 and 180-360 degrees), each a strip over
    /// its own vertices; x is the pan across the half and y the tilt, both 0..1.
    /// </summary>
    public static uint gg(IMV_Camera3DAPIInterface* self, Vertex3D** immersive, int* vertexCount, int** indicesPart1, int** indicesPart2, int* indexCount, int quality, int format)
    {
        Engine e = E(self);
        if (e.inputWidth == 0) return NotInitialized;
        const int half = Segments / 2, perHalf = (Rings + 1) * (half + 1);
        var vertices = new Vertex3D[2 * perHalf];
        for (int h = 0; h < 2; h++)
            for (int i = 0; i <= Rings; i++)
                for (int j = 0; j <= half; j++)
                {
                    Vertex3D v = e.Point(180.0 * h + 180.0 * j / half, 90.0 - 90.0 * i / Rings);
                    v.x = (float)j / half;
                    v.y = 1 - (float)i / Rings;
                    v.z = 0;
                    vertices[h * perHalf + i * (half + 1) + j] = v;
                }
        int[] part1 = Strip(0, half), part2 = Strip(perHalf, half);
        *immersive = e.Keep(3, vertices);
        *indicesPart1 = e.Keep(4, part1);
        *indicesPart2 = e.Keep(5, part2);
        *vertexCount = vertices.Length;
        *indexCount = part1.Length;
        return OK;
    }

    /// <summary>One triangle strip over a grid of Rings+1 rows of columns+1 vertices, rows joined by repeated indices.</summary>
    private static int[] Strip(int first, int columns)
    {
        var strip = new List<int>();
        for (int i = 0; i < Rings; i++)
        {
            if (i > 0) strip.Add(first + i * (columns + 1));
            for (int j = 0; j <= columns; j++)
            {
                strip.Add(first + i * (columns + 1) + j);
                strip.Add(first + (i + 1) * (columns + 1) + j);
            }
            if (i < Rings - 1) strip.Add(first + (i + 1) * (columns + 1) + columns);
        }
        return strip.ToArray();
    }
}
