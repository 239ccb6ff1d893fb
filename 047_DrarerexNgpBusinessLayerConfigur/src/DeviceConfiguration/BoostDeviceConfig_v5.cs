/*
 * Older device configuration format whose text event sources use TextEventSourceConfig_v5.
 * ToLatest converts it to BoostDeviceConfigLatest.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    public class BoostDeviceConfig_v5 : BoostDeviceConfig_base
    {
        [XmlElement("textEventSources")]
        public garvito.ngp.Common.Config.BoostVector<TextEventSourceConfig_v5> textEventSources = new garvito.ngp.Common.Config.BoostVector<TextEventSourceConfig_v5>();

        /// <summary>
        /// Builds the newest format from this object. Scalar settings are copied through their
        /// properties, and collection fields are assigned directly. The result's metaParams and
        /// deviceNodes keep the values the BoostDeviceConfigLatest constructor gave them. Its
        /// version field stays at BoostDeviceConfigLatest.VERSION, because only Version, which is
        /// backed by ver, is copied.
        /// </summary>
        public BoostDeviceConfigLatest ToLatest()
        {
            BoostDeviceConfigLatest newLatest = new BoostDeviceConfigLatest();
            newLatest.BlockingConfiguration = this.BlockingConfiguration;
            newLatest.displayId = this.displayId;
            newLatest.DriverName = this.DriverName;
            newLatest.EventChannel = this.EventChannel;
            newLatest.deviceParams = this.deviceParams;
            newLatest.DriverName = this.DriverName;
            newLatest.embeddedStorages = this.embeddedStorages;
            newLatest.Firmware = this.Firmware;
            newLatest.ioDevices = this.ioDevices;
            newLatest.IPAddress = this.IPAddress;
            newLatest.IPPort = this.IPPort;
            newLatest.Login = this.Login;
            newLatest.MACAddress = this.MACAddress;
            newLatest.microphones = this.microphones;
            newLatest.Model = this.Model;
            newLatest.Password = this.Password;
            newLatest.signature = this.signature;
            newLatest.speakers = this.speakers;
            newLatest.telemetries = this.telemetries;
            newLatest.UseDefaultAuthentication = this.UseDefaultAuthentication;
            newLatest.Vendor = this.Vendor;
            newLatest.Version = this.Version;
            newLatest.videoChannels = this.videoChannels;
            // Each v5 text event source is converted by its own ToLatest, keeping the original
            // order. The results are then packed into a new vector built from an array.
            newLatest.textEventSources = new garvito.ngp.Common.Config.BoostVector<TextEventSourceConfigLatest>(this.textEventSources.Data.Select(tes_v5 => tes_v5.ToLatest()).ToArray());
            return newLatest;
        }
    }
}
