/*
 * Wraps one native audio-grabber tunnel connection from MMClient.dll. The constructor gets a
 * connection handle from the native create call and throws if it gets none, and Dispose passes
 * that same handle to the native destroy call. The handle is fixed at construction, so each
 * instance owns the one connection it created.
 */
using System;
using System.Runtime.InteropServices;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;

namespace DRAREREX.BusinessLayer.NblServices.Equipment
{
    internal class LiveAudioGrabConnection : IDisposable
    {
        private readonly IntPtr _connectionHandle;

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SinkEndpoint_CreateAudioGrabberTunnelConnection(IntPtr root, string sinkEndpointName, int deviceIndex, int volume);

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SinkEndpoint_DestroyAudioGrabberTunnelConnection(IntPtr connectionHandle);

        public LiveAudioGrabConnection(ICorbaRoot corbaRoot, string sinkEndpointName, int deviceIndex, int volume)
        {
            _connectionHandle = SinkEndpoint_CreateAudioGrabberTunnelConnection(
                corbaRoot.Handle, 
                sinkEndpointName,
                deviceIndex, 
                volume);

            // A zero handle means the native create call failed. Throwing here means no instance
            // exists without a connection, so Dispose is never reached for a failed create.
            if (_connectionHandle == IntPtr.Zero)
            {
                throw new InvalidOperationException("Can't initiate a connection");
            }
        }

        #region IDisposable implementation
        public void Dispose()
        {
            // Any exception from the native destroy call is swallowed, so Dispose does not throw.
            try
            {
                SinkEndpoint_DestroyAudioGrabberTunnelConnection(_connectionHandle);
            }
            catch { }
        }
        #endregion
    }
}
