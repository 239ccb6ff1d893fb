/*
 * Declares the cdecl P/Invoke entry points of the native client library used by the managed
 * monitor code. A root container is created for gRPC with a log path and level, gets connections
 * per domain, and is released. A monitor handle is created with Monitor_CreateMonitor. Its ports
 * get render, app-data, text, audio or empty parameters, and are then connected directly, through
 * a jitter group, or through an archive group that handles breakpoints, speed and seeking. Every
 * handle is a plain IntPtr with its own destroy or release call, so the caller manages each
 * lifetime.
 */
using System;
using System.Runtime.InteropServices;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    /// <summary>
    /// Represents the dll import binding to MFMonitor.
    /// </summary>
    internal static class MonitorClient
    {

        #region Monitor Render methods

        /// <summary>
        /// Allocator handed to Monitor_GetPortsMediaStatistics: the native side passes a length and
        /// gets back an IntPtr, so managed code supplies the statistics buffer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate IntPtr AllocatePortsMediaStatisticsArray(IntPtr length);

        /// <summary>
        /// Each count is passed by ref and each array is marshalled in and out, so native code can
        /// write results into the arrays and change the counts.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void
            Monitor_Render_QueryResults(
            IntPtr container,
            ref int countVideo,
            [In, Out] SVideoRenderingResults[] arrayVideoRenderingResults,
            ref int countAppData,
            [In, Out] SAppDataRenderingResults[] arrayAppDataRenderingResults,
            ref int countTextData,
            [In, Out] STextRenderingResults[] arrayTextRenderingResults
            );

        #endregion

        /// <summary>
        /// Takes no handle, unlike the other calls here.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void Monitor_Shutdown();

        #region constructor/destructor
        /// <summary>
        /// Returns the endpoint as a string, the form DestroyTimeCompressorEndpoint takes. Times
        /// cross as strings, and trackIdsCount gives how many TrackData entries to read.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern string CreateTimeCompressorEndpointByAccessPoints(IntPtr container, string vmdaStorageSource, string archiveStorageSource,
      float areaIntersect, string timeDiffBetweenTracks, uint maxObjOnFrame, string searchingTimeInterval, string timeStep, string startTime, string stopTime, TrackData[] trackIds, int trackIdsCount);
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void DestroyTimeCompressorEndpoint(IntPtr container, string tc);

        /// <summary>
        /// position is a plain int rather than an EStartPosition, and the result is a string.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern string CreatePullStylePlannedSequenceSourceFromAccessPoints(IntPtr container, string[] sources, int sourcesCount, string beginTime, int position, bool isReverse);

        /// <summary>
        /// The log path is marshalled as a UTF-16 wide string; the returned IntPtr is the root the
        /// other RootContainer_ calls take.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr RootContainer_CreateForGrpc([MarshalAs(UnmanagedType.LPWStr)] string logfilePathUtf16, int logLevel);
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void RootContainer_ChangeLogLevel(IntPtr root, int logLevel);
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void RootContainer_DropLogs(IntPtr root);
        /// <summary>
        /// tokenKeys and tokenValues marshal as native string arrays, and tokenslength gives their
        /// element count.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void RootContainer_AddGrpcConnection(IntPtr root, string domain, string grpcUrl, 
            [MarshalAs(UnmanagedType.LPArray)] string[] tokenKeys, 
            [MarshalAs(UnmanagedType.LPArray)] string[] tokenValues, 
            uint tokenslength, string authenticationRealm, string certificate, bool tunelledMMTransportOnly);
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void RootContainer_RemoveGrpcConnection(IntPtr root, string domain);
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void RootContainer_UpdateGrpcCredentials(IntPtr root, string domain, string tokenKey, string tokenValue);
        /// <summary>
        /// The counterpart of RootContainer_CreateForGrpc.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void RootContainer_Release(IntPtr list);

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr Monitor_CreateMonitor(IntPtr handle);

        #endregion

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void Monitor_DestroyContainer(IntPtr handle);

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void Monitor_SetVideoRenderToTextureParams(IntPtr handle, int port, int width, int height, int texture, bool scaling, int streamType);
        /// <summary>
        /// The same as Monitor_SetVideoRenderToTextureParams, plus the screen size and green-stream
        /// ratio that ILiveConnection.Connect takes.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void Monitor_SetVideoRenderToTextureParamsEx(IntPtr handle, int port, int width, int height, int texture, bool scaling, int streamType, int screenWidth, int screenHeight, float greenStreamRatio);

        /// <summary>
        /// Like Monitor_SetVideoRenderToTextureParams, but it also takes a storage source access
        /// point string.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void Monitor_SetCompositeVideoRenderToTextureParams(IntPtr handle, int port, string storageSourceAP, int width, int height, int texture, bool scaling, int streamType);

        /// <summary>
        /// magic is an int here, while the TypeMagic field of SAppDataRenderingResults is a uint.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void Monitor_SetAppDataParams(IntPtr handle, int port, int magic, int appDataPort);

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void Monitor_SetTextDataParams(IntPtr handle, int port, int textLength);

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void Monitor_SetAudioParams(IntPtr handle, int port, int volume, int balance);

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void Monitor_SetEmptyParams(IntPtr handle, int port);

        /// <summary>
        /// Returns volume and balance through ref shorts, while Monitor_SetAudioParams takes them
        /// as ints.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void Monitor_GetAudioParams(IntPtr handle, int port, ref short volume, ref short balance);

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void Monitor_ConnectLive(IntPtr handle, int port, string instanceId, bool preroll);

        /// <summary>
        /// length must equal the number of ports, since native code receives only a pointer to the
        /// array.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void Monitor_Disconnect(IntPtr handle, int[] ports, int length);

        /// <summary>
        /// The delegate must stay referenced until the call returns, or the garbage collector may
        /// free it while native code still holds the pointer.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void Monitor_GetPortsMediaStatistics(IntPtr handle, AllocatePortsMediaStatisticsArray allocator);

        /// <summary>
        /// Returns a jitter group handle that stays valid until JitterGroup_Destroy; its bounds are
        /// in milliseconds.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr Monitor_CreateJitterGroup(IntPtr handle, int msLowerBounf, int msUpperBound);

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void JitterGroup_Connect(IntPtr handle, int port, string instanceId, bool preroll);

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void JitterGroup_Destroy(IntPtr handle);

        /// <summary>
        /// multithreaded is set only when the group is created; every ArchiveGroup_ call then takes
        /// the returned handle until ArchiveGroup_Destroy.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr Monitor_CreateArchiveGroup(IntPtr handle, bool multithreaded);

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ArchiveGroup_Destroy(IntPtr handle);

        /// <summary>
        /// Connects several ports to one instance at once; length is the port count, and cookie is
        /// an int tag.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ArchiveGroup_Connect(IntPtr handle, int[] ports, int length, string instanceId, int cookie);

        /// <summary>
        /// A bool return, here and below, marshals by default as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool ArchiveGroup_IsReverse(IntPtr handle);

        /// <summary>
        /// Takes no direction argument, unlike IArchiveConnection.AdvanceFrame.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ArchiveGroup_Advance(IntPtr handle);

        /// <summary>
        /// Returns the int id that ArchiveGroup_RemoveBreakpoint takes. The callback must stay
        /// referenced for as long as the breakpoint exists, because native code holds only a
        /// function pointer.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int ArchiveGroup_AddBreakpoint(IntPtr handle, string timestamp, CallbackDelegate callback);

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ArchiveGroup_RemoveBreakpoint(IntPtr handle, int id);
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ArchiveGroup_RemovePort(IntPtr intPtr, int port);

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool ArchiveGroup_SetPlaybackSpeed(IntPtr handle, short speedMul, short speedDiv);

        /// <summary>
        /// settings is marshalled in and out, and length must match its element count.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool ArchiveGroup_ResetPlayback(IntPtr handle, int mode, [In, Out] PortEndpointSetting[] settings, int length);
    }
}
