/*
 * Wraps one native 3D camera object that is held through a raw pointer. The constructor allocates
 * an 8-byte block and passes it to a native routine, and the result is kept in _cameraInterface.
 * Almost every method hands that pointer and its own arguments to one native routine and returns
 * the uint status unchanged. The pointer is the only shared state, so those calls belong between
 * construction and Dispose. After Dispose the field is null, and any later call passes null to the
 * native side.
 */
using System;
using System.Runtime.InteropServices;

namespace MelteTro
{
	public class Camera3DAPIInterface : IDisposable
	{
		/// <summary>
		/// This pointer is null after ReleaseInterface or when allocation returned null. Otherwise
		/// it owns the block that ReleaseInterface frees.
		/// </summary>
		protected unsafe IMV_Camera3DAPIInterface* _cameraInterface;

		public unsafe Camera3DAPIInterface()
		{
			// The 8-byte block is owned here until it is stored in _cameraInterface. If the call
			// on it throws, constructed stays false and the finally block frees it, so a failed
			// construction leaks nothing.
			IMV_Camera3DAPIInterface* ptr = (IMV_Camera3DAPIInterface*)Module1.@new(8ul);
			bool constructed = false;
			IMV_Camera3DAPIInterface* @out;
			try
			{
				if (ptr != null)
				{
					@out = Module1.he(ptr);
					constructed = true;
				}
				else
				{
					// When allocation returns null, the field stays null and every forwarding
					// method passes a null pointer through.
					@out = null;
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					Module1.delete((void*)ptr);
				}
			}
			// The field is assigned only after the try completes, so it never holds a block that
			// the finally freed.
			_cameraInterface = @out;
		}

		/// <summary>
		/// hd runs on the object while its memory is still allocated, and only then is the block
		/// freed. Nulling the field afterwards makes a second call, such as a repeated Dispose, do
		/// nothing.
		/// </summary>
		private unsafe void ReleaseInterface()
		{
			IMV_Camera3DAPIInterface* ptr = _cameraInterface;
			if (ptr != null)
			{
				Module1.hd((IMV_CameraInterface*)ptr);
				Module1.delete((void*)ptr);
				_cameraInterface = null;
			}
		}

		/// <summary>
		/// This method and StaticGetLensDescriptionCount never read _cameraInterface, so they
		/// behave the same before and after Dispose.
		/// </summary>
		public unsafe void* StaticGetLensDescription()
		{
			return (void*)Module1.hc();
		}

		public int StaticGetLensDescriptionCount()
		{
			return Module1.hb();
		}

		/// <summary>
		/// The untyped pointers are cast to the native buffer type without any check. They must
		/// therefore point at valid buffers of that type.
		/// </summary>
		public unsafe uint CheckCameraType(void* buffer, uint rgbFormat)
		{
			return Module1.ha((IMV_CameraInterface*)_cameraInterface, (IMV_Buffer*)buffer, rgbFormat);
		}

		public unsafe uint SetVideoParams(void* inputBuffer, void* outputBuffer, uint colorFormat, uint viewType, uint cameraPosition)
		{
			return Module1.gz((IMV_CameraInterface*)_cameraInterface, (IMV_Buffer*)inputBuffer, (IMV_Buffer*)outputBuffer, colorFormat, viewType, cameraPosition);
		}

		public unsafe uint SetInputVideoParams(void* inputBuffer)
		{
			return Module1.gy((IMV_CameraInterface*)_cameraInterface, (IMV_Buffer*)inputBuffer);
		}

		public unsafe uint SetOutputVideoParams(void* outputBuffer)
		{
			return Module1.gx((IMV_CameraInterface*)_cameraInterface, (IMV_Buffer*)outputBuffer);
		}

		public unsafe uint SetViewType(uint viewType)
		{
			return Module1.gw((IMV_CameraInterface*)_cameraInterface, viewType);
		}

		/// <summary>
		/// The pan, tilt and zoom pointers are passed as given. Nothing here checks them for null.
		/// </summary>
		public unsafe uint SetPosition(float* pan, float* tilt, float* zoom, uint coordinates, uint viewIndex)
		{
			return Module1.gv((IMV_CameraInterface*)_cameraInterface, pan, tilt, zoom, coordinates, viewIndex);
		}

		public unsafe uint SetCameraPosition(uint cameraPosition)
		{
			return Module1.gu((IMV_CameraInterface*)_cameraInterface, cameraPosition);
		}

		public unsafe uint SetZoomLimits(float zoomMin, float zoomMax)
		{
			return Module1.gt((IMV_CameraInterface*)_cameraInterface, zoomMin, zoomMax);
		}

		public unsafe uint Update()
		{
			return Module1.gs((IMV_CameraInterface*)_cameraInterface);
		}

		public unsafe uint GetPosition(float* pan, float* tilt, float* zoom, uint viewIndex)
		{
			return Module1.gr((IMV_CameraInterface*)_cameraInterface, pan, tilt, zoom, viewIndex);
		}

		public unsafe uint GetViewType(uint* viewType)
		{
			return Module1.gq((IMV_CameraInterface*)_cameraInterface, viewType);
		}

		public unsafe uint GetCameraPosition(uint* cameraPosition)
		{
			return Module1.gp((IMV_CameraInterface*)_cameraInterface, cameraPosition);
		}

		public unsafe uint SetLens(sbyte* RPL)
		{
			return Module1.go((IMV_CameraInterface*)_cameraInterface, RPL);
		}

		public unsafe uint GetPositionFromInputVideoPoint(int xInputVideo, int yInputVideo, float* pan, float* tilt)
		{
			return Module1.gn((IMV_CameraInterface*)_cameraInterface, xInputVideo, yInputVideo, pan, tilt);
		}

		public unsafe uint GetPositionFromOutputVideoPoint(int xOutputVideo, int yOutputVideo, float* pan, float* tilt)
		{
			return Module1.gm((IMV_CameraInterface*)_cameraInterface, xOutputVideo, yOutputVideo, pan, tilt);
		}

		public unsafe uint GetInputVideoPointFromPosition(float pan, float tilt, int* xInputVideo, int* yInputVideo)
		{
			return Module1.gl((IMV_CameraInterface*)_cameraInterface, pan, tilt, xInputVideo, yInputVideo);
		}

		public unsafe uint GetOutputVideoPointFromPosition(float pan, float tilt, int* xOutputVideo, int* yOutputVideo)
		{
			// This overload passes 1 as the view index, so it matches calling the overload below
			// with viewIndex 1.
			return Module1.gk((IMV_CameraInterface*)_cameraInterface, pan, tilt, xOutputVideo, yOutputVideo, 1u);
		}

		public unsafe uint GetOutputVideoPointFromPosition(float pan, float tilt, int* xOutputVideo, int* yOutputVideo, uint viewIndex)
		{
			return Module1.gk((IMV_CameraInterface*)_cameraInterface, pan, tilt, xOutputVideo, yOutputVideo, viewIndex);
		}

		/// <summary>
		/// pointsCount and the coordinate arrays go to the native side unchanged, with no length
		/// check here.
		/// </summary>
		public unsafe uint GetPositionFromInputVideoPolygon(int pointsCount, int* xInputVideo, int* yInputVideo, float* pan, float* tilt, float* zoom)
		{
			return Module1.gj((IMV_CameraInterface*)_cameraInterface, pointsCount, xInputVideo, yInputVideo, pan, tilt, zoom);
		}

		public unsafe uint GetPositionFromOutputVideoPolygon(int pointsCount, int* xOutputVideo, int* yOutputVideo, float* pan, float* tilt, float* zoom)
		{
			return Module1.gi((IMV_CameraInterface*)_cameraInterface, pointsCount, xOutputVideo, yOutputVideo, pan, tilt, zoom);
		}

		/// <summary>
		/// This method and the three after it pass _cameraInterface without the cast. Each IntPtr
		/// is reinterpreted through ToPointer as a Vertex3D** or int**, so it must hold the address
		/// of a pointer of that type.
		/// </summary>
		public unsafe uint GetPTZ3DModel(IntPtr immersiveVertices, IntPtr flatEllipseVertices, int* nbVertex3D, IntPtr vertex3DIndices, int* nbVertex3DIndices, int e3DModelQuality, int e3DModelFormat)
		{
			return Module1.gh(_cameraInterface, (Vertex3D**)immersiveVertices.ToPointer(), (Vertex3D**)flatEllipseVertices.ToPointer(), nbVertex3D, (int**)vertex3DIndices.ToPointer(), nbVertex3DIndices, e3DModelQuality, e3DModelFormat);
		}

		public unsafe uint GetPerimetric3DModel(IntPtr immersiveVertices, int* nbVertex3D, IntPtr vertex3DIndicesPart1, IntPtr vertex3DIndicesPart2, int* nbVertex3DIndices, int e3DModelQuality, int e3DModelFormat)
		{
			return Module1.gg(_cameraInterface, (Vertex3D**)immersiveVertices.ToPointer(), nbVertex3D, (int**)vertex3DIndicesPart1.ToPointer(), (int**)vertex3DIndicesPart2.ToPointer(), nbVertex3DIndices, e3DModelQuality, e3DModelFormat);
		}

		/// <summary>
		/// This method and GetRealPositionFrom3DAPI take input angles by value and write results
		/// through panOut and tiltOut.
		/// </summary>
		public unsafe uint Get3DAPIPositionFromReal(float panIn, float tiltIn, float* panOut, float* tiltOut)
		{
			return Module1.gf(_cameraInterface, panIn, tiltIn, panOut, tiltOut);
		}

		public unsafe uint GetRealPositionFrom3DAPI(float panIn, float tiltIn, float* panOut, float* tiltOut)
		{
			return Module1.ge(_cameraInterface, panIn, tiltIn, panOut, tiltOut);
		}

		/// <summary>
		/// Only disposing == true releases the native object; with false nothing is freed.
		/// MarshalAs U1 marshals the flag as a single byte.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				ReleaseInterface();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// Finalization is suppressed only after the native object has been released by
			// Dispose(true).
			GC.SuppressFinalize(this);
		}
	}
}
