/*
 * Adapts the native panomorph SDK in Camera3DAPIInterface to the dewarp controller. It hands the
 * SDK pinned input and output image buffers, and converts points between normalized input-video
 * coordinates and pan/tilt angles in radians. It also pulls PTZ and perimeter meshes out of the
 * SDK and maps them into the coordinates the renderer uses. InitializeModel must run before any of
 * this: it creates the SDK object, sets the lens and pushes both buffers through SetVideoParams.
 * FinalizeModel releases the SDK and all unmanaged memory. Settings changes re-apply lens and
 * position to an initialized SDK and rebuild the mesh through the current DewarpMode.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using Axiom.CrossPlatform;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.FishEye;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.Panomorph.PanomorphModes;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using MelteTro;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.Panomorph
{
    public partial class PanomorphImmerVisionWrapper : BaseDewarpController
    {
        /// <summary>
        /// Fractional margin kept clear on each side of the normalized input frame when an area
        /// zoom is requested; see adjustBounds.
        /// </summary>
        private const float AREA_ZOOM_EDGE_INDENT = 0.05f;

        /// <summary>
        /// Fixed size of the native output buffer; setOutputBuffer always allocates this size,
        /// whatever output size it is asked for.
        /// </summary>
        private readonly Size PERIMETER_OUTPUT_BUFFER_SIZE = new Size(800, 600);
        /// <summary>
        /// Managed descriptors for the SDK; _inPtr and _outPtr hold unmanaged copies of them, and
        /// _inData and _outData own the pinned pixel memory their data fields point at.
        /// </summary>
        private IMV_Buffer _inputBuf;
        private IMV_Buffer _outputBuf;
        private IntPtr _outPtr;
        private IntPtr _inPtr;
        private BufferBase _inData;
        private BufferBase _outData;
        /// <summary>
        /// Created on the first InitializeModel and set back to null by FinalizeModel.
        /// </summary>
        private MelteTro.Camera3DAPIInterface _sdk;

        public PanomorphImmerVisionWrapper()
        {
            // Meshes are drawn as triangle strips; GetPerimeterMesh relies on this when it joins
            // two index strips.
            DrawMode = PrimitiveType.TriangleStrip;
        }

        #region IPtzPanomorphController implementation

        public override void SetPanomorphSettings(DRAREREX.BusinessLayer.Contracts.Configuration.Camera.IImmervisionPanomorphSettings panomorphSettings)
        {
            // The base is updated first, then lens and position go to the SDK, and only then is
            // the mesh rebuilt, so the rebuild sees both new values.
            base.SetPanomorphSettings(panomorphSettings);
            setCameraLens(panomorphSettings.PanomorphCameraLensType.RPLName);
            setCameraPosition(panomorphSettings.PanomorphCameraPosition);
            updateModel();

            OnPanomorphSettingsChanged();
        }

        /// <summary>
        /// Tilt shift between the controller's tilt and the SDK's angle, in radians: +π/2 for Wall,
        /// −π/2 for Ceiling, 0 for any other position; added on the way in and subtracted on the
        /// way out.
        /// </summary>
        private double tiltOffset =>
            Settings.PanomorphCameraPosition switch
            {
                DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph.PanomorphCameraPosition.Wall => Math.PI / 2,
                DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph.PanomorphCameraPosition.Ceiling => -Math.PI / 2,
                _ => 0
            };

        /// <summary>
        /// Two SDK steps: pan/tilt to an SDK position, then that position to an input-video pixel.
        /// Pan is negated and both angles go to the SDK in degrees.
        /// </summary>
        public unsafe override Vertex PanTiltToInputVideoPoint(Vertex panTilt)
        {
            if (!IsInitialized)
            {
                return Vertex.ZERO;
            }

            try
            {
                float x, y;

                if (_sdk.GetRealPositionFrom3DAPI(
                    (float)MathHelper.ConvertRadiansToDegrees(-panTilt.X),
                    (float)MathHelper.ConvertRadiansToDegrees(panTilt.Y + tiltOffset),
                    &x,
                    &y) == (uint)eErrorCode.E_ERR_OK)
                {
                    int px, py;
                    if (_sdk.GetInputVideoPointFromPosition(x, y, &px, &py) == (uint)eErrorCode.E_ERR_OK)
                    {
                        // Pixel result is normalized to 0..1, e.g. px 960 on a 1920-wide input
                        // gives X 0.5.
                        return new Vertex((double)px / InputVideoSize.Width, (double)py / InputVideoSize.Height);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "panTiltToInputVideoPoint, Exception on request to sdk function.");
                // при вызове функции в библиотеке в редких случаях вылетает exception, непонятно почему
            }

            // Reached when either SDK call returns a non-OK code or throws; the base class then
            // supplies the point.
            return base.PanTiltToInputVideoPoint(panTilt);
        }

        public unsafe override Vertex InputVideoToPanTilt(PointF inputVideoPoint)
        {
            if (!IsInitialized)
            {
                return Vertex.ZERO;
            }

            try
            {
                float x, y;
                // Normalized point is scaled to whole pixels, e.g. X 0.5 on a 1920-wide input
                // rounds to 960.
                if (_sdk.GetPositionFromInputVideoPoint(
                    (int)Math.Round(inputVideoPoint.X * InputVideoSize.Width),
                    (int)Math.Round(inputVideoPoint.Y * InputVideoSize.Height),
                    &x,
                    &y) == (uint)eErrorCode.E_ERR_OK)
                {
                    float pan, tilt;
                    if (_sdk.Get3DAPIPositionFromReal(x, y, &pan, &tilt) == (uint)eErrorCode.E_ERR_OK)
                    {
                        // Inverse of PanTiltToInputVideoPoint: pan negated back, degrees to
                        // radians, and the tilt offset removed.
                        return new Vertex(MathHelper.ConvertDegreesToRadians(-pan), MathHelper.ConvertDegreesToRadians(tilt) - tiltOffset);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "inputVideoToPanTilt, Exception on request to sdk function.");
                // when calling a function in the library, in rare cases an exception is thrown, it is not clear why
            }

            return base.InputVideoToPanTilt(inputVideoPoint);
        }

        public override DigitalZoomParameters GetZoomParametersByInputAreaZoom(RectangleF zoomArea)
        {
            return GetZoomParametersByAreaZoom(adjustBounds(zoomArea), true);
        }

        /// <summary>
        /// Clips to the inset area (0.05, 0.05, 0.9, 0.9). For example, (0, 0, 0.5, 0.5) becomes
        /// (0.05, 0.05, 0.45, 0.45), and a rectangle lying wholly in the margin yields the whole
        /// inset area instead of an empty one.
        /// </summary>
        private static RectangleF adjustBounds(RectangleF bounds)
        {
            var area = new RectangleF(AREA_ZOOM_EDGE_INDENT, AREA_ZOOM_EDGE_INDENT, 1.0f - AREA_ZOOM_EDGE_INDENT * 2, 1.0f - AREA_ZOOM_EDGE_INDENT * 2);
            bounds = RectangleF.Intersect(bounds, area);
            return bounds is { Width:  > 0, Height:  > 0 }? bounds : area;
        }

        #endregion

        [HandleProcessCorruptedStateExceptions]
        protected unsafe override bool InitializeModel(DRAREREX.Framework.UI.Contracts.ITexture texture, Size normalizedOutputSize)
        {
            // The SDK object is kept across re-initializations, so the lens from Settings is
            // applied only at creation, and only when its name is non-empty.
            if (_sdk == null)
            {
                _sdk = new MelteTro.Camera3DAPIInterface();

                if (Settings.PanomorphCameraLensType.RPLName != string.Empty)
                    camSetLensWrappedCall(Settings.PanomorphCameraLensType.RPLName);
            }

            // Both buffers must be written to _inPtr and _outPtr before SetVideoParams reads them.
            setInputBuffer(texture);
            setOutputBuffer(normalizedOutputSize);

            uint cameraPosition = (uint)Settings.PanomorphCameraPosition;

            eErrorCode result = eErrorCode.E_ERR_OK;
            bool ok = false;

            // Up to 10 attempts, each preceded by a 10 ms sleep, so a persistent failure costs
            // about 100 ms.
            for (int i = 0; !ok && i < 10; i++)
            {
                Thread.Sleep(10);
                result = (eErrorCode)_sdk.SetVideoParams(_inPtr.ToPointer(), _outPtr.ToPointer(), 4, 0, cameraPosition);
                ok = result == eErrorCode.E_ERR_OK;
            }

            // Only E_ERR_NOTPANOMORPH on the last attempt reports failure; any other error code
            // still counts as initialized.
            return result != eErrorCode.E_ERR_NOTPANOMORPH;
        }

        private unsafe void setOutputBuffer(Size outputBufferSize)
        {
            // OutputVideoSize takes the requested size, while the native descriptor below uses
            // PERIMETER_OUTPUT_BUFFER_SIZE.
            OutputVideoSize = outputBufferSize;

            try
            {
                _outputBuf.frameX = 0;
                _outputBuf.frameY = 0;
                _outputBuf.width = (uint)PERIMETER_OUTPUT_BUFFER_SIZE.Width;
                _outputBuf.height = (uint)PERIMETER_OUTPUT_BUFFER_SIZE.Height;
                _outputBuf.frameWidth = (uint)PERIMETER_OUTPUT_BUFFER_SIZE.Width;
                _outputBuf.frameHeight = (uint)PERIMETER_OUTPUT_BUFFER_SIZE.Height;

                //data pointer
                _outData?.Dispose();
                // Three bytes per pixel: 800 × 600 × 3 = 1,440,000 bytes.
                var output = new byte[PERIMETER_OUTPUT_BUFFER_SIZE.Width * PERIMETER_OUTPUT_BUFFER_SIZE.Height * 3];
                _outData = BufferBase.Wrap(output);
                _outputBuf.data = (void*)_outData.Pin();

                // On reuse, StructureToPtr is told to clean up the old structure before
                // overwriting; the first call allocates instead.
                var hasExisting = _outPtr != IntPtr.Zero;
                if (!hasExisting)
                {
                    _outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(_outputBuf));
                }

                Marshal.StructureToPtr(_outputBuf, _outPtr, hasExisting);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "SetOutputBuffer, exception in process.");
            }
        }

        private Size getNormalizedSize(Size size)
        {
            // Rounds each side down to a multiple of 4, e.g. 1921×1083 becomes 1920×1080.
            return new Size(size.Width / 4 * 4, size.Height / 4 * 4);
        }

        protected override void FinalizeModel()
        {
            // The SDK is released before the pinned buffers and unmanaged structures whose
            // addresses were handed to it in SetVideoParams.
            if (_sdk != null)
            {
                _sdk.Dispose();
                _sdk = null;
            }

            if (_inData != null)
            {
                _inData.Dispose();
                _inData = null;
            }

            if (_inPtr != IntPtr.Zero)
            {
                Marshal.DestroyStructure(_inPtr, typeof(IMV_Buffer));
                Marshal.FreeHGlobal(_inPtr);
                _inPtr = IntPtr.Zero;
            }

            if (_outData != null)
            {
                _outData.Dispose();
                _outData = null;
            }

            if (_outPtr != IntPtr.Zero)
            {
                Marshal.DestroyStructure(_outPtr, typeof(IMV_Buffer));
                Marshal.FreeHGlobal(_outPtr);
                _outPtr = IntPtr.Zero;
            }

            base.FinalizeModel();
        }

        private void setCameraPosition(DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph.PanomorphCameraPosition cameraPosition)
        {
            // No-op before initialization, and no retry on error; InitializeModel reads the
            // position from Settings when it runs.
            if (!IsInitialized) return;

            var errorCode = (eErrorCode)_sdk.SetCameraPosition((uint)cameraPosition);
            if (errorCode != eErrorCode.E_ERR_OK)
            {
                Log.Info($"SetCameraPosition, wrapper not ready, value cached. New value: {cameraPosition}, error code {errorCode}");
                return;
            }

            Log.Info($"SetCameraPosition, value set. New value: {cameraPosition}");
        }

        private void setCameraLens(string rplName)
        {
            // Same pattern as setCameraPosition: skipped before initialization, and an SDK error
            // is only logged.
            if (!IsInitialized) return;

            var errorCode = (eErrorCode)camSetLensWrappedCall(rplName);
            if (errorCode != eErrorCode.E_ERR_OK)
            {
                Log.Info($"SetCameraLens, wrapper not ready, value cached. New value: {rplName}, errorCode {errorCode}");
                return;
            }

            Log.Info($"SetCameraLens, value set. New value: {rplName}");
        }

        private void updateModel()
        {
            if (!IsInitialized) return;

            // Rebuilds the active mode's vertex data, then OnPTZChanged is raised so listeners see
            // the new model.
            DewarpMode.Get3DModelData(InputVideoSize, TextureDimensions, FlipY);

            OnPTZChanged();
        }

        private unsafe uint camSetLensWrappedCall(string lensType)
        {
            // The lens name is passed as ASCII bytes, pinned only for the duration of the SetLens
            // call.
            var ansiLens = global::System.Text.Encoding.ASCII.GetBytes(lensType);
            fixed (byte* p = ansiLens)
            {
                var l = (sbyte*)p;
                return _sdk.SetLens(l);
            }
        }

        private unsafe void setInputBuffer(DRAREREX.Framework.UI.Contracts.ITexture texture)
        {
            // The texture image is fetched at the multiple-of-4 size as 24-bit RGB, and the
            // descriptor dimensions match it.
            var size = getNormalizedSize(texture.OriginalImageSize);
            var bmpData = texture.GetTextureImage(size).GetBitmapData(global::System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            _inputBuf.frameX = 0;
            _inputBuf.frameY = 0;
            _inputBuf.width = (uint)size.Width;
            _inputBuf.height = (uint)size.Height;
            _inputBuf.frameWidth = (uint)size.Width;
            _inputBuf.frameHeight = (uint)size.Height;

            //data pointer
            _inData?.Dispose();
            _inData = BufferBase.Wrap(bmpData);
            _inputBuf.data = (void*)_inData.Pin();

            bool hasExisting = _inPtr != IntPtr.Zero;

            if (!hasExisting)
            {
                _inPtr = Marshal.AllocHGlobal(Marshal.SizeOf(_inputBuf));
            }

            Marshal.StructureToPtr(_inputBuf, _inPtr, hasExisting);
        }

        public unsafe override void GetPtzMesh(out Vertex3D[] immersiveVertices, out int[] indexArray, bool flipY)
        {
            int verticesLength = 0;
            int indexLength = 0;

            // Three pointer-sized slots for the SDK to write array addresses into; they are
            // unpacked into managed arrays and then freed.
            var pointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)));
            var indexPtzPointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)));
            var outerIndexPointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)));

            bool completed = false;
            eErrorCode result = eErrorCode.E_ERR_OK;
            Exception error = null;
            // Up to 10 immediate attempts, with no delay; an exception is remembered and the loop
            // continues.
            for (int i = 0; !completed && i < 10; i++)
            {
                try
                {
                    result = (eErrorCode)_sdk.GetPTZ3DModel(pointer, indexPtzPointer, &verticesLength, outerIndexPointer, &indexLength, 0, 0);
                    completed = result == eErrorCode.E_ERR_OK;
                }
                catch (Exception ex)
                {
                    error = ex;
                    Trace.WriteLine(ex.Message);
                }
            }
            // After 10 failures the last exception is rethrown or, if none was thrown, an
            // exception naming the last error code.
            if (!completed) // failure wasn't transient
                throw error ?? new Exception($"[PanomorphPTZMode] Immersion SDK method Get3DModelData failed with error: {result}");

            // Vertices come from the first slot and indices from the third; counts are the lengths
            // the SDK reported.
            immersiveVertices = PointerOperationsHelper.UnpackDblPtrToArray<Vertex3D>(pointer, verticesLength);
            indexArray = PointerOperationsHelper.UnpackDblPtrToArray<int>(outerIndexPointer, indexLength);

            Marshal.FreeHGlobal(outerIndexPointer);
            Marshal.FreeHGlobal(pointer);
            Marshal.FreeHGlobal(indexPtzPointer);

            for (int i = 0; i < immersiveVertices.Length; i++)
            {
                // correct texture to VideoChannel coordinates
                correctPtzVertex(ref immersiveVertices[i], flipY);
            }
        }

        public override unsafe void GetPerimeterMesh(out Vertex3D[] immersiveVertices, out int[] indexArray, bool flipY)
        {
            int vertexArraySize = 0;
            int indexArraySize = 0;

            var pointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)));
            var vertexArrayPointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)));
            var triangleArrayPointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)));

            // Single SDK call with no retry; it returns an inner index strip and an outer one of
            // the same length.
            _sdk.GetPerimetric3DModel(pointer, &vertexArraySize, vertexArrayPointer, triangleArrayPointer, &indexArraySize, 0, 0);

            immersiveVertices = PointerOperationsHelper.UnpackDblPtrToArray<Vertex3D>(pointer, vertexArraySize);
            indexArray = PointerOperationsHelper.UnpackDblPtrToArray<int>(vertexArrayPointer, indexArraySize);

            // For Wall and Ceiling the second strip is used as well; Ground keeps only the first.
            if (CameraPosition != DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph.PanomorphCameraPosition.Ground)
            {
                var outerArr = PointerOperationsHelper.UnpackDblPtrToArray<int>(triangleArrayPointer, indexArraySize);

                // Adding 1 to x shifts these vertices by π after correctPerimeterVertex, e.g. x
                // 0.25 maps to −0.25π but 1.25 maps to 0.75π. Wall shifts the first strip's
                // vertices, Ceiling the outer strip's.
                var closerCenter = CameraPosition == DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph.PanomorphCameraPosition.Wall ? indexArray : outerArr;
                foreach (var i in closerCenter.Distinct())
                    immersiveVertices[i].x += 1;

                // Repeating the last index of one strip and the first of the next gives degenerate
                // triangles that join the strips into one triangle strip, e.g. [0,1,2,3] and
                // [4,5,6,7] become [0,1,2,3,3,4,4,5,6,7].
                indexArray = indexArray
                    .Concat(new[] { indexArray.Last(), outerArr.First() })
                    .Concat(outerArr)
                    .ToArray();
            }

            Marshal.FreeHGlobal(vertexArrayPointer);
            Marshal.FreeHGlobal(triangleArrayPointer);
            Marshal.FreeHGlobal(pointer);

            for (int i = 0; i < immersiveVertices.Length; i++)
            {
                // correct texture to VideoChannel coordinates
                correctPerimeterVertex(ref immersiveVertices[i], flipY);
            }
        }

        private void correctPtzVertex(ref Vertex3D v, bool flipY)
        {
            // x and y are negated, texture u is normalized by input width, and v is normalized by
            // height and passed through Flip with flipY.
            v.x *= -1;
            v.y *= -1;
            v.u /= InputVideoSize.Width;
            v.v = FishEyeBaseCoordinatesCalculator.Flip(v.v / InputVideoSize.Height, flipY);
        }

        /// <summary>
        /// Scales the perimeter tilt range: SDK y values are multiplied by π and this factor in
        /// correctPerimeterVertex.
        /// </summary>
        public override double PerimeterTiltLimit => 0.5;

        /// <summary>
        /// Wall keeps SDK y as is; other positions shift it by 0.5 before scaling.
        /// </summary>
        private double verticalOffset => CameraPosition == DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph.PanomorphCameraPosition.Wall ? 0 : 0.5;

        private void correctPerimeterVertex(ref Vertex3D v, bool flipY)
        {
            // correct spherical to angle coordinates
            v.x = (float)((v.x - 0.5) * Math.PI);
            // For example, y 0.5 on a Ceiling camera gives (0.5 + 0.5) · π · 0.5 = π/2; on a Wall
            // it gives π/4.
            v.y = (float)((v.y + verticalOffset) * Math.PI * PerimeterTiltLimit);
            v.u /= InputVideoSize.Width;
            v.v = FishEyeBaseCoordinatesCalculator.Flip(v.v / InputVideoSize.Height, flipY);
        }
    }
}
