/*
 * Contract for a disposable writer that accepts configuration, detector and zone messages, with
 * one Write overload for each message type.
 */
using Drarerex.Analytics.DataContract;
using Drarerex.Analytics.DataContract.HeatMap;
using Drarerex.Analytics.DataContract.Messaging;
using System;

namespace Drarerex.Analytics.DataAccess.BL
{
    public interface IHeatMapDataWriterService : IDisposable
    {
        void Write(ConfigurationMessage conf);

        void Write(DetectorMessage s);

        void Write(ZoneMessage s);

    }
}
