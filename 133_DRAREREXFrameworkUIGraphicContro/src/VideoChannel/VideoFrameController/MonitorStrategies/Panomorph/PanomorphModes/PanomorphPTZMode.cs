/*
 * Builds a PTZ dewarping mesh from the camera SDK by passing it pointer-wide unmanaged slots and
 * two pinned count fields. It then unpacks the results into managed vertex and index arrays and
 * frees the slots. Get3DModelData must run before NormalizeTextureCoordinates, because it sets
 * _nbVertexMesh and fills the arrays that the normalize step walks. NormalizeTextureCoordinates
 * flips the v coordinate against the video height, and also copies the flipped immersive uv into
 * IntermediateVerticesArr when a flat part exists.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using MelteTro;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.Panomorph.PanomorphModes
{
    public class PanomorphPTZMode : BasePTZDewarpMode
    {
        #region Constructor
        /*------------------------------------------------------------------------------------------------------------
        *
        * Constructor for the class PanomorphPTZ
        *
        *-----------------------------------------------------------------------------------------------------------*/
        /// <summary>_sdk Pre-initialized instance of the immervision SDK used by this class</summary>
        public PanomorphPTZMode(Camera3DAPIInterface sdk)
        {
            _sdk = sdk;
        }
        #endregion
        #region Public Methods
        /*------------------------------------------------------------------------------------------------------------
        *
        * Method that calls the DLL functions that gets the 3D model info
        *
        *-----------------------------------------------------------------------------------------------------------*/
        public override unsafe void Get3DModelData()
        {
            // Pins the two count fields so the SDK can write the vertex and index counts through
            // raw pointers during the call.
            fixed (int* nbVertexMeshPtr = (&_nbVertexMesh), nbIndexPointerPtr = (&_nbIndexPointer))
            {
                // Each slot is one pointer wide. GetPTZ3DModel writes into these slots, and
                // UnpackDblPtrToArray reads them back afterwards.
                _immersiveVertices = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)));
                _flatEllipseVertices = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)));
                // The index slot is reset to Zero at the end of this method, so this allocation
                // happens on every call.
                if (_indexPointer == IntPtr.Zero)
                {
                    _indexPointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)));
                }

                // Ask the DLL to calculate the PTZ distorsion model
                _sdk.GetPTZ3DModel(_immersiveVertices,  _flatEllipseVertices,  nbVertexMeshPtr,  _indexPointer,  nbIndexPointerPtr,  0,  0);

                // Unpack the IntPtr data into the C# types//
                ImmersiveVerticesArr = PointerOperationsHelper.UnpackDblPtrToArray<Vertex3D>(_immersiveVertices, _nbVertexMesh);
                // Both vertex arrays share the single vertex count returned by the SDK.
                FlatEllipseVerticesArr = PointerOperationsHelper.UnpackDblPtrToArray<Vertex3D>(_flatEllipseVertices, _nbVertexMesh);
                IndexPointerArr = PointerOperationsHelper.UnpackDblPtrToArray<int>(_indexPointer, _nbIndexPointer);

                // Keeps the existing intermediate array when its length still matches, and
                // allocates a new one only when the mesh size changed.
                if (IntermediateVerticesArr == null || IntermediateVerticesArr.Length != _nbVertexMesh)
                {
                    IntermediateVerticesArr = new Vertex3D[_nbVertexMesh];
                }

                // Do the mem clean up
                Marshal.FreeHGlobal(_indexPointer);
                Marshal.FreeHGlobal(_immersiveVertices);
                Marshal.FreeHGlobal(_flatEllipseVertices);
                _indexPointer = IntPtr.Zero;
                _immersiveVertices = IntPtr.Zero;
                _flatEllipseVertices = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Both divisors are 1, so u stays unchanged and v becomes Height − v. For example, with a
        /// 1080-pixel-high video a v of 100 becomes 980. The loop bound is the count from the last
        /// Get3DModelData call.
        /// </summary>
        public override void NormalizeTextureCoordinates(Size inputVideoSize)
        {
            // Normalize the UV texture coordinates
            int widthConvertedVideo = 1;
            int heightConvertedVideo = 1;
            for (int i = 0; i < _nbVertexMesh; i++)
            {
                ImmersiveVerticesArr[i].u = ImmersiveVerticesArr[i].u / widthConvertedVideo;
                ImmersiveVerticesArr[i].v = (inputVideoSize.Height) - (ImmersiveVerticesArr[i].v / heightConvertedVideo);
                if (FlatEllipseVerticesArr != null) // Check because cylindrical PTZ has no flat part
                {
                    FlatEllipseVerticesArr[i].u = FlatEllipseVerticesArr[i].u / widthConvertedVideo;
                    FlatEllipseVerticesArr[i].v = (inputVideoSize.Height) - (FlatEllipseVerticesArr[i].v / heightConvertedVideo);
                    // Takes the already-flipped immersive uv. This copy happens only inside the
                    // flat-part check, so IntermediateVerticesArr is left untouched when
                    // FlatEllipseVerticesArr is null.
                    IntermediateVerticesArr[i].u = ImmersiveVerticesArr[i].u;
                    IntermediateVerticesArr[i].v = ImmersiveVerticesArr[i].v;
                }
            }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Both counts are written by the SDK through the pinned pointers in Get3DModelData.
        /// </summary>
        private int _nbVertexMesh;
        private int _nbIndexPointer;

        private IntPtr _immersiveVertices = IntPtr.Zero;
        private IntPtr _flatEllipseVertices = IntPtr.Zero;
        private IntPtr _indexPointer = IntPtr.Zero;
        // SDK Api object passed by the renderingPanel.
        private Camera3DAPIInterface _sdk;

        /// <summary>
        /// This mode takes no calibration step, and the image buffer is left as passed.
        /// </summary>
        public override void CalibrateImage(byte[] image, Size textureSize, int stride)
        {
        }

        #endregion
    }
}
