using System;
using System.Runtime.InteropServices;
using garvito.ngp.Common;

namespace garvito.ngp.mmss.Monitor
{
    /// <summary>
    /// The media engine's monitor over a window: a number of views (ports) drawn into the window, each showing the live
    /// stream of one source. The engine (MMClient.dll) finds the sources through the naming service of this machine.
    /// </summary>
    public class MonitorContainer : IDisposable
    {
        private IntPtr _container = IntPtr.Zero;

        /// <summary>Opens the engine's container for viewsCount views drawn into the window hwnd.</summary>
        public MonitorContainer(IntPtr hwnd, int viewsCount)
        {
            string error = Monitor_CreateContainer(Environment.MachineName, Utils.TaoMainPort, viewsCount, IntPtr.Zero, hwnd, ref _container);
            if (error != null)
                throw new InvalidOperationException(error);
        }

        /// <summary>Shows the live stream of the source in the view.</summary>
        public void ConnectLive(int view, string sourceId)
        {
            Monitor_ConnectLive(_container, view, sourceId, false);
        }

        /// <summary>Stops what the views show.</summary>
        public void Disconnect(int[] views)
        {
            Monitor_Disconnect(_container, views, views.Length);
        }

        public void Dispose()
        {
            if (_container != IntPtr.Zero)
            {
                Monitor_DestroyContainer(_container);
                _container = IntPtr.Zero;
            }
        }

        private const string MMClient_dll = "MMClient.dll";
        [DllImport(MMClient_dll)]
        private static extern string Monitor_CreateContainer(string sponsorHost, int port, int viewsCount, IntPtr display, IntPtr hwnd, ref IntPtr container);

        [DllImport(MMClient_dll)]
        private static extern void Monitor_ConnectLive(IntPtr container, int port, string instanceId, bool preroll);

        [DllImport(MMClient_dll)]
        private static extern void Monitor_Disconnect(IntPtr container, int[] ports, int length);

        [DllImport(MMClient_dll)]
        private static extern void Monitor_DestroyContainer(IntPtr container);
    }
}
