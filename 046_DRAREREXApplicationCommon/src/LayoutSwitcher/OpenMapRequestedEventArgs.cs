/*
 * Carries an open-map request: a monitor number, a map id or name and a position tuple, stored
 * exactly as the constructor receives them.
 */
using System;
using System.Drawing;

namespace DRAREREX.Application.Common.LayoutSwitcher
{
    public class OpenMapRequestedEventArgs : EventArgs
    {
        public int MonitorNumber { get; }
        public string MapIdOrName { get; }
        public Tuple<PointF, uint> MapGeoPosition { get; }

        public OpenMapRequestedEventArgs(int monitorNumber, string mapIdOrName, Tuple<PointF, uint> mapGeoPosition)
        {
            MonitorNumber = monitorNumber;
            MapIdOrName = mapIdOrName;
            MapGeoPosition = mapGeoPosition;
        }
    }
}
