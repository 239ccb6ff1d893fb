/*
 * Holds the on-plan positions and visibility flags of relays, sensors and links. An instance is
 * built empty, from a Norvivio.Bl.Layout.EquipmentInfo, or by binary deserialization.
 * Serialization writes a version number beside the values, and the deserialization constructor
 * reads whichever visibility entries that version used. OnDeserialization then upgrades link and
 * sensor data stored under versions below 2 and 3. Clone and Equals treat the three position lists
 * and the three flags together.
 */
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    /// <summary>
    /// Инфо ИО на плане
    /// </summary>
    [Serializable]
    public class EquipmentInfo : ISerializable, IDeserializationCallback
    {
        private const string VERSION_PROPERTY_NAME = "version";
        /// <summary>
        /// GetObjectData writes this number, and OnDeserialization compares the stored number
        /// against 2 and 3 to decide which upgrades to apply.
        /// </summary>
        public const int SERIALIZATION_VERSION = 3;

        public List<Pair<string, PointF>> RelaysPositions { get; set; }
        public List<Pair<string, LinkInfo>> SensorsPositions { get; set; }
        public List<Pair<string, LinkInfo>> LinksPositions { get; set; }
        public bool IsSensorsVisible { get; set; }
        public bool IsRelaysVisible { get; set; }
        public bool IsLinksVisible { get; set; }

        /// <summary>
        /// Holds the stored version read by the deserialization constructor; it is 0 on instances
        /// built by the other constructors.
        /// </summary>
        [NonSerialized]
        public int _version;

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // The current version is always written, so data read from an older version and
            // upgraded in OnDeserialization is saved back in the current format.
            info.AddValue(VERSION_PROPERTY_NAME, SERIALIZATION_VERSION);
            info.AddValue("RelaysPositions", RelaysPositions);
            info.AddValue("SensorsPositions", SensorsPositions);

            info.AddValue("IsSensorsVisible", IsSensorsVisible);
            info.AddValue("IsRelaysVisible", IsRelaysVisible);
            info.AddValue("IsLinksVisible", IsLinksVisible);

            info.AddValue("LinksPositions", LinksPositions);
        }


        /// <summary>
        /// Starts with empty lists and all three kinds of equipment visible; Empty and Clone build
        /// on this constructor.
        /// </summary>
        public EquipmentInfo()
        {
            RelaysPositions = new List<Pair<string, PointF>>();
            SensorsPositions = new List<Pair<string, LinkInfo>>();
            LinksPositions = new List<Pair<string, LinkInfo>>();

            IsRelaysVisible = true;
            IsSensorsVisible = true;
            IsLinksVisible = true;
        }


        public EquipmentInfo(Norvivio.Bl.Layout.EquipmentInfo info)
        {
            var relaysPositions = info?.RelaysPosition;

            if (relaysPositions != null)
            {
                // Coordinates are cast to float for PointF, so any precision beyond float is lost.
                RelaysPositions = relaysPositions.Positions.Select(p => new Pair<string, PointF>(p.ComponentAp, new PointF((float)p.Position.X, (float)p.Position.Y))).ToList();
                IsRelaysVisible = relaysPositions.Visible;
            }

            var sensorsPositions = info?.SensorsPosition;

            if (sensorsPositions != null)
            {
                SensorsPositions = sensorsPositions.Positions.Select(p => new Pair<string, LinkInfo>(p.ComponentAp, new LinkInfo(p, true))).ToList();
                IsSensorsVisible = sensorsPositions.Visible;
            }

            var linksPositions = info?.LinksPositions;

            if (linksPositions != null)
            {
                LinksPositions =
                    linksPositions
                        .Positions
                        .Select(p =>
                        {
                            // Labelled links are built from the whole position record; unlabelled
                            // links are built from their point alone.
                            var link = p.Label != null ? new LinkInfo(p, false) : new LinkInfo(new PointF((float)p.Position.X, (float)p.Position.Y), false);
                            return new Pair<string, LinkInfo>(p.ComponentAp, link);
                        }).ToList();
                IsLinksVisible = linksPositions.Visible;
            }
            else
            {
                // When the source has no link block, links get an empty list and are hidden.
                LinksPositions = new List<Pair<string, LinkInfo>>();
                IsLinksVisible = false;
            }
        }


        protected EquipmentInfo(SerializationInfo info, StreamingContext context)
        {
            // 0 is the fallback passed for a missing version entry, and the code below treats 0 as
            // the format with a combined visibility pair.
            _version = info.TryGetValue(VERSION_PROPERTY_NAME, 0);

            if (_version == 0)
            {
                // Version 0 stored sensor and relay visibility as one pair, First for sensors and
                // Second for relays; IsLinksVisible is not set on this path and keeps the default
                // false.
                var visibility = info.TryGetValue("EquipmentVisibility", new Pair<bool, bool>(true, true));
                IsSensorsVisible = visibility.First;
                IsRelaysVisible = visibility.Second;
            }
            else
            {
                IsSensorsVisible = info.TryGetValue("IsSensorsVisible", true);
                IsRelaysVisible = info.TryGetValue("IsRelaysVisible", true);
                IsLinksVisible = info.TryGetValue("IsLinksVisible", true);
            }

            RelaysPositions = info.TryGetValue("RelaysPositions", new List<Pair<string, PointF>>());
            SensorsPositions = info.TryGetValue("SensorsPositions", new List<Pair<string, LinkInfo>>());
            LinksPositions = info.TryGetValue("LinksPositions", new List<Pair<string, LinkInfo>>());
        }


        /// <summary>
        /// Returns a new instance on every call, so callers may change it freely.
        /// </summary>
        public static EquipmentInfo Empty
        {
            get
            {
                return new EquipmentInfo();
            }
        }

        public bool Equals(EquipmentInfo other)
        {
            // The three lists are compared through CollectionEquals before the flags are checked.
            if (!RelaysPositions.CollectionEquals(other.RelaysPositions) || !SensorsPositions.CollectionEquals(other.SensorsPositions) ||
                !LinksPositions.CollectionEquals(other.LinksPositions))
            {
                return false;
            }
            return
                (IsSensorsVisible == other.IsSensorsVisible) &&
                (IsRelaysVisible == other.IsRelaysVisible) &&
                (IsLinksVisible == other.IsLinksVisible);
        }

        public EquipmentInfo Clone()
        {
            // The clone gets new list instances, so adding or removing entries on either side does
            // not affect the other.
            return new EquipmentInfo
            {
                RelaysPositions = new List<Pair<string, PointF>>(RelaysPositions.ToArray()),
                SensorsPositions = new List<Pair<string, LinkInfo>>(SensorsPositions.ToArray()),
                LinksPositions = new List<Pair<string, LinkInfo>>(LinksPositions.ToArray()),
                IsSensorsVisible = IsSensorsVisible,
                IsRelaysVisible = IsRelaysVisible,
                IsLinksVisible = IsLinksVisible
            };
        }


        /// <summary>
        /// Runs once the whole object graph has been deserialized and applies each upgrade whose
        /// version threshold the stored data falls below.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            if (_version < 2)
            {
                LinksPositions.ForEach(
                    p => {
                                if (p.Second != null)
                                {  
                                    // Before version 2, only positive directions are doubled:
                                    // Direction 3 becomes 6, while 0 or -1 stay unchanged.
                                    p.Second.Direction *= (p.Second.Direction > 0) ? 2 : 1;
                                }
                         }); 
            }

            if (_version < 3)
            {
                // Before version 3, link entries are marked as non-sensors and sensor entries as
                // sensors.
                updateIsSensor(LinksPositions, false);
                updateIsSensor(SensorsPositions, true);
            }
        }

        /// <summary>
        /// Sets IsSensor on each LinkInfo in the list and skips null entries.
        /// </summary>
        void updateIsSensor(List<Pair<string, LinkInfo>> positions, bool isSensor)
        {
            positions.ForEach( p => { if (p.Second != null) p.Second.IsSensor = isSensor; });
        }

    }
}
