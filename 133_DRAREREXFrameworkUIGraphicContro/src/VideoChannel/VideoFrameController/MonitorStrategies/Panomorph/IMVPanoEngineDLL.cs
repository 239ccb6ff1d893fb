using System;
using System.Runtime.InteropServices;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.Panomorph
{
	#region buffer
	/// <summary>
	/// color format definition
	/// </summary>
	public enum eColorFormat : int
	{
		/// <summary>
		/// Pixel formats passed to the fisheye engine. The int values must match the native enum,
		/// since the numbers are exchanged directly.
		/// </summary>
		E_RGB_16 = 0,         // RGB(565) format
		E_RGB_24 = 1,         // RGB(888) format, 3channel
		E_RGB_32 = 2,         // ARGB(8888) format, 4channel

		E_RGB_16_STD = 3,     // standard RGB 565 format (Direct3D compatible)
		E_RGB_24_STD = 4,     // standard RGB 888 format (Direct3D compatible)(> 3840(width)x3(pixel size)+707(tail blank size)=12227)
		E_RGB_32_STD = 5,     // standard ARGB 32 format (Direct3D compatible)(> 3840(width)x4(pixel size)=15360 )

		E_YUV_YV12 = 6,       // 12-bits YV12 format
		E_YUV_IYUV = 7,       // 12-bits IYUV format
		E_YUV_I420 = 8,       // 12-bits I420 format

		E_YUV_YV12_STD = 9,   // standard 12-bits YV12 format
		E_YUV_IYUV_STD = 10,  // standard 12-bits IYUV/I420 format
		E_YUV_I420_STD = 11,  // standard 12-bits I420 format

		E_YUV_UYVY = 12,      // 16-bits UYVY format
		E_YUV_YUYV = 13,      // 16-bits YUYV format
		E_YUV_YVYU = 14,      // 16-bits YVYU format
		E_YUV_YUY2 = 15,      // 16-bits YUY2 format

		E_YUV_UYVY_STD = 16,  // standard 16-bits UYVY format
		E_YUV_YUYV_STD = 17,  // standard 16-bits YUYV format
		E_YUV_YVYU_STD = 18,  // standard 16-bits YVYU format
		E_YUV_YUY2_STD = 19,  // standard 16-bits YUY2 format (D3D9 not support)
		 
		E_ARGB_32 = 20,       // ARGB(8888) format(ofst: 0~'A' 8~'R' 16~'G' 24~'B')  -> same as 'RGB(888)' format
		E_ARGB_32_STD = 21,   // standard ARGB(8888) format (Direct3D compatible)(ofst:0~'B' 8~'G' 16~'R' 24~'A')  -> same as 'RGB(888)' format

		E_RGBA_32 = 22,       // RGBA(8888) format(ofst: 0~'R' 8~'G' 16~'B' 24~'A') 
		E_RGBA_32_STD = 23,
	};

	/// <summary>
	/// IMV_Buffer definition
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
	public struct IMV_Buffer
	{
		public UInt32 width;          // the width of data buffer to be processed(CVBS/CIF:720, HALF(SQVGA):320, QUAD(QVGA):160)
		public UInt32 height;         // the height of data buffer to be processed(480(SQVGA/QVGA), 2160(CVBS/CIF/HALF)) -> for quad, 480 (pixel count per line)
		public UInt32 frameX;         // (NTSC)240, (PAL)288, (HALF)960, (QUAD)240
		public UInt32 frameY;         // (NTSC)480, (PAL)576, (HALF)2160, (QUAD)2160
		public UInt32 frameWidth;     // (NTSC)720, (PAL)720, (HALF)1920, (QUAD)720 (< width)
		public UInt32 frameHeight;    // (NTSC)480, (PAL)576, (HALF)2160, (QUAD)2160
		/// <summary>
		/// Points to unmanaged pixel memory. The caller must keep it valid for the whole native
		/// call.
		/// </summary>
		public unsafe void* data;
	}
	#endregion


	#region error_code
	/// <summary>
	/// Native result codes. E_ERR_OK is zero, and the implicit values run in sequence, so inserting
	/// a member would shift every later code.
	/// </summary>
	public enum eErrorCode : int
	{
		E_ERR_OK = 0,            // 00> no_error
		E_ERR_OUTOFMEMORY,       // 01> out of memory
		E_ERR_NOBUFFER,          // 02> no target buffer

		E_ERR_VTYPEINVALID,      // 03> view type is invalid(1234, R1x1, 2x2, D1_2, 1222)
		E_ERR_CPOSINVALID,       // 04> channel position is invalid(qaud 0,1,2,3, all_r 1,2,3,4, all_d 1,2,3,4)
		E_ERR_COLORINVALID,      // 05> output color format is invalid(check color format)
		E_ERR_IBUFINVALID,       // 06> input buffer is not valid
		E_ERR_OBUFINVALID,       // 07> output buffer is not valid
		E_ERR_INDEXINVALID,      // 08> preset index is not valid
		E_ERR_NOTINITALIZED,     // 09> not initialized(cannot correct image -> not engaged to video source)
		E_ERR_NOTPANOMORPH,      // 10> this camera is not panomorph camera(panomorph library will not change any buffer)

		E_ERR_PARAMINVALID       // 11> general param is not valid
	};
	#endregion
}
