/*
 * Holds one detector's names, identifiers and snapshot, and turns its Polygon string into a flat
 * sequence of points on demand. PolygonPoints first reads the cache without a lock, then takes
 * _locker and checks again, so only one thread parses at a time and later reads skip the lock.
 * DeserializeXMLFileToObject does the parsing: it decodes Base64 into UTF-16 XML and returns the
 * default value on empty or unreadable input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using DRAREREX.Logging;

namespace DRAREREX.Intellect.CustomerBehavior.Models
{
    /// <summary>
    /// Хранит информацию про определенные детектор.
    /// </summary>
    public class DetectorHeatMap
    {
        private byte[] _polygon;
        private IEnumerable<Point> _polygonPoints;

        public string DetectorName { get; set; }

        public string ZoneName { get; set; }

        public string Polygon { get; set; }

        public byte[] Snapshot { get; set; }

        /// <summary>
        /// Guards the first parse of Polygon in PolygonPoints.
        /// </summary>
        private object _locker = new object();
        public string Camera { get; set; }
        public int DetectorId { get; set; }
        public string ZoneId { get; set; }
        public string RegionId { get; set; }
        public Guid DetectorGuid { get; set; }
        /// <summary>
        /// The cached value is a deferred SelectMany over the figures, so each enumeration walks
        /// the figure lists again. Once it is cached, later changes to Polygon do not affect it.
        /// </summary>
        public IEnumerable<Point> PolygonPoints
        {
            get
            {
                var points = _polygonPoints;
                if (points == null)
                {
                    lock (_locker)
                    {
                        if (_polygonPoints == null)
                        {
                            var figuresData = DeserializeXMLFileToObject<FiguresData>(Polygon);
                            // When Polygon is empty or fails to parse, figuresData is null and
                            // nothing is cached; with zero figures the cache stays null too, so every later
                            // read parses again.
                            if (figuresData != null && figuresData.Figures.Count > 0)
                                _polygonPoints = figuresData.Figures.SelectMany(s => s.Points);
                        }
                        points = _polygonPoints;
                    }
                }
                return points;
            }

        }

        

        /// <summary>
        /// The argument is Base64 text, not a file name. It is decoded into bytes, read as UTF-16
        /// little-endian, stripped of Environment.NewLine sequences and passed to XmlSerializer. An
        /// empty argument or any failure gives default(T), which is null for classes, and failures
        /// are logged.
        /// </summary>
        public static T DeserializeXMLFileToObject<T>(string XmlFilename)
        {
            T returnObject = default(T);
            if (string.IsNullOrEmpty(XmlFilename)) return default(T);

            try
            {
                byte[] xmlstr = Convert.FromBase64String(XmlFilename);
                string xmlString = Encoding.Unicode.GetString(xmlstr);

                xmlString = xmlString.Replace(Environment.NewLine, "");

               XmlSerializer xs = new XmlSerializer(typeof(T));
                StringReader xmlReader = new StringReader(xmlString);
                returnObject = (T)xs.Deserialize(xmlReader);
            }
            catch (Exception ex)
            {
                Log.Error("DeserializeXMLFileToObject error: {0}", ex.Message);
            }
            return returnObject;
        }
    }
}
