/*
 * Heat-map zone that belongs to one detector. Its outline is stored as a JSON string in the
 * polygon column and exposed as parsed points. Polygon and PolygonPoints share one lock and keep
 * each other in step. Setting the string clears the cached points, reading the points parses the
 * string lazily, and setting the points serializes them back into the string.
 */
using Drarerex.Analytics.DataContract;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Drarerex.Analytics.DataAccess.Model.HeatMap
{
    public class Zone : Source
    {
        [Column("hm_detector_id")]
        public virtual int HeatMapDetector_Id { get; set; }

        [ForeignKey("HeatMapDetector_Id")]
        public virtual Detector HeatMapDetector { get; set; }

        public virtual ICollection<ZoneSample> Samples { get; set; }

        /// <summary>
        /// Guards both _polygon and _polygonPoints, so the text and its parsed form never get out
        /// of step between threads.
        /// </summary>
        private object _locker = new object();
        private string _polygon;

        [Column("polygon")]
        public string Polygon 
        {
            get
            {
                lock (_locker)
                {
                    return _polygon;
                }
            }
            set
            {
                lock (_locker)
                {
                    // Only a changed string clears the cache, so assigning the same text keeps the
                    // parsed points.
                    if (_polygon != value)
                    {
                        _polygon = value;
                        _polygonPoints = null;
                    }
                }
            }
        }

        private IEnumerable<Point> _polygonPoints;

        [NotMapped]
        public IEnumerable<Point> PolygonPoints 
        {
            get
            {
                // A cached non-null value is returned without taking the lock. The check is
                // repeated inside the lock in case another thread has already parsed the string.
                IEnumerable<Point> v = _polygonPoints;
                if (null == v)
                {
                    lock (_locker)
                    {
                        if (null == _polygonPoints)
                        {
                            // A null polygon leaves the cache null, so every later read checks
                            // again.
                            _polygonPoints = null == _polygon ? null : JsonConvert.DeserializeObject<IEnumerable<Point>>(_polygon);
                        }
                        v = _polygonPoints;
                    }
                }
                return v;
            }
            set
            {
                lock (_locker)
                {
                    _polygonPoints = value;
                    // Assigning null stores the JSON text "null" rather than a null string.
                    // Reading it back parses to null.
                    _polygon = JsonConvert.SerializeObject(_polygonPoints);
                }
            }
        }
    }
}
