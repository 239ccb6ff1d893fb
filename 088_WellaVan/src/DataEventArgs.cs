/*
 * Carries one report's bytes to event handlers, with a report ID (0 when none is given) and the
 * local time the args were built. The list overloads copy the list into a new array, while the
 * array overloads keep a reference to the caller's array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WellaVan
{
    public class DataEventArgs : EventArgs
    {
        public readonly byte ReportID;
        public readonly byte[] Data;

        public readonly DateTime Timestamp;

        public DataEventArgs(byte[] Data)
        {
            ReportID = 0;
            this.Data = Data;
            Timestamp = DateTime.Now;
        }
        public DataEventArgs(byte ReportID, byte[] Data)
        {
            this.ReportID = ReportID;
            this.Data = Data;
            Timestamp = DateTime.Now;
        }
        public DataEventArgs(List<byte> Data)
        {
            ReportID = 0;
            this.Data = Data.ToArray();
            Timestamp = DateTime.Now;
        }
        public DataEventArgs(byte ReportID, List<byte> Data)
        {
            this.ReportID = ReportID;
            this.Data = Data.ToArray();
            Timestamp = DateTime.Now;
        }
    }

}
