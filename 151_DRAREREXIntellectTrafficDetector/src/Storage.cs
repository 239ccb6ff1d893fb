/*
 * Serves traffic statistics and detector lists by reading several SQL Server databases through
 * Entity Framework contexts, with one connection string per database. Detectors merges two
 * sources: servers with their lanes from the traffic-detector database, and devices from the
 * time-series database, whose names come from the Intellect database and whose ids gain a "DTS:"
 * prefix. MakeRequest routes on that prefix, so the ids handed out by Detectors decide which
 * statistics path runs. The DTS path parses XML category data from each record and can map class
 * names to size buckets through the Intellect detector's Base64 classification. Recognizers and
 * their frame images come from the Lprex database.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Xml.Linq;
using DRAREREX.Intellect.TrafficDetectorDataSource.Contract;
using DRAREREX.Intellect.TrafficDetectorDataSource.Data;
using DRAREREX.Intellect.TrafficDetectorDataSource.Data.Intellect;
using DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex;
using DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using DRAREREX.Logging;
using Detectors = DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex.Detectors;

namespace DRAREREX.Intellect.TrafficDetectorDataSource
{
    public partial class Storage : IStorage
    {
        private const string SQL_MILLISECOND = "millisecond";
        /// <summary>
        /// Each connection string passes through Guard.ArgumentNotNull and is stored already
        /// converted from OLE DB form to a SQL client form; none is reassigned after construction.
        /// </summary>
        private readonly string _trafficDetectorConnectionString;
        private readonly string _detectorTSConnectionString;
        private readonly string _intellectDBConnectionString;
        private readonly string _LprexDBConnectionString;
        private readonly int _commandTimeout;

        public Storage(string dtConnectionString, int commandTimeout, string detectorTSConnectionString,
            string intellectDBConnectionString, string LprexDBConnectionString)
        {
            _commandTimeout = commandTimeout;
            _trafficDetectorConnectionString =
                ConnectionStringHelper.OleDBToSQLConnectionString(Guard.ArgumentNotNull(dtConnectionString,
                    "dtConnectionString"));
            _detectorTSConnectionString =
                ConnectionStringHelper.OleDBToSQLConnectionString(Guard.ArgumentNotNull(detectorTSConnectionString,
                    "detectorTSConnectionString"));
            _intellectDBConnectionString =
                ConnectionStringHelper.OleDBToSQLConnectionString(Guard.ArgumentNotNull(intellectDBConnectionString,
                    "intellectDBConnectionString"));
            _LprexDBConnectionString =
                ConnectionStringHelper.OleDBToSQLConnectionString(Guard.ArgumentNotNull(LprexDBConnectionString,
                    "LprexDBConnectionString"));
        }

        /// <summary>
        /// Routes on a substring test: a DetectorId containing "DTS" anywhere, such as the "DTS:"
        /// ids built by getTraficDetectors, is answered from the time-series database, and every
        /// other id goes to getDetectorStatisticDT. The initial empty DetectorStatistic is always
        /// replaced by one of the two branches.
        /// </summary>
        public DetectorStatistic MakeRequest(Request request)
        {
            var statistic = new DetectorStatistic();

            if (request.DetectorId.Contains("DTS"))
            {
                statistic = getDetectorStatisticDTS(request);
            }
            else
            {
                statistic = getDetectorStatisticDT(request);
            }

            return statistic;
        }

        /// <summary>
        /// выборка из datadb  необходимой статистики
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        private DetectorStatistic getDetectorStatisticDTS(Request request)
        {
            DetectorStatistic statistic;
            // When the time-series database does not exist, Exists returns false and an empty
            // DetectorStatistic is returned in place of any query.
            using (var dtsContext = new TrafficDBContext(_detectorTSConnectionString))
            {
                if (dtsContext.Database.Exists())
                {
                    //Определяем guid по интрлекту
                    String devId = request.DetectorId.Replace("DTS:", "");
                    // Replace removes every "DTS:" occurrence to recover the raw Intellect device
                    // id. The device query runs twice, once to test for a match and once to read
                    // DeviceID. An unknown device falls back to Guid.Empty as the DeviceID filter
                    // for TrafficData, whose DataTime range includes both From and To.
                    Guid devasGUID = (from d in dtsContext.Device
                                      where (d.IntellectDeviceID == devId)
                                      select d).FirstOrDefault() != null
                                         ? (from d in dtsContext.Device
                                            where (d.IntellectDeviceID == devId)
                                            select d).FirstOrDefault().DeviceID
                                         : Guid.Empty;

                    //Получаем информацию о категоризации по выбранному периоду                   
                    var categoriesEl = (from td in dtsContext.TrafficData
                                        where td.DataTime >= request.From && td.DataTime <= request.To && td.DeviceID == devasGUID
                                        select td.VehicleTypesData).ToList()
                                                                   .Select(d =>
                                                                    {
                                                                        //обработка необработанного формата
                                                                        return XElement.Parse(d);
                                                                    }).ToList();

                    // В таблице категоризированных ТС находь записи категорий 
                    // Объединяем одинаковые категории по грфиику
                    var deviceCategoryStat = categoriesEl.Nodes().SelectMany(n =>
                                                { 
                                                    // Nodes() on the parsed roots yields their child
                                                    // nodes, and this lambda expands each of those into
                                                    // its own children. The entries read below are
                                                    // therefore grandchildren of each VehicleTypesData
                                                    // root, read as elements carrying Name, Count and
                                                    // AverageSpeed attributes.
                                                    var nodes = ((XElement)n).Nodes();
                                                    return nodes; },
                                             (nodes, node) =>
                                             { 
                                                 // Under ByVehicleClass each entry is keyed by its
                                                 // Name; otherwise it is keyed by its integer
                                                 // VehicleSize as text, and only sizes listed in
                                                 // request.Categories survive. Entries are ordered by
                                                 // size and grouped by key. In each group Count is
                                                 // summed and AverageSpeed is averaged by count: Car
                                                 // entries of 10 at 50 and 30 at 70 give Count 40 and
                                                 // speed (500 + 2100) / 40 = 65. Category comes from
                                                 // the group's first entry, and the other counters
                                                 // start at 0. Each getDTSVehicleSize call reopens
                                                 // the Intellect database and reparses the
                                                 // classification.
                                                 return new { nodes, node }; }).
                        Select(c => new
                        {
                            c.node,
                            // вычисление группирующего значения категории в зависимости от выбранного системой распознавания классификатора
                            category = (request.CategorizationCriterion ==
                                                        CategorizationCriterion.ByVehicleClass)
                                                           ? ((XElement)c.node).Attribute("Name").Value
                                                           : ((int)getDTSVehicleSize(((XElement)c.node).Attribute("Name").Value, devId)).ToString()
                        }).
                        // фильтрация категорий элементов ТС
                        Where(c => (request.CategorizationCriterion ==
                                    CategorizationCriterion.ByVehicleClass) ||
                                        ((request.Categories.Contains((int)getDTSVehicleSize(((XElement)c.node).Attribute("Name").Value, devId))))).
                        OrderBy(c => (int)getDTSVehicleSize(((XElement)c.node).Attribute("Name").Value, devId)).
                       // группирование и объединение совпадающих категорий в результате преобразуем в необходимый формат
                       GroupBy(c => c.category, c => new CategoryStatistic
                        {
                            Category = (int)getDTSVehicleSize(((XElement)c.node).Attribute("Name").Value, devId),
                            CategoryName = c.category,
                            Count = int.Parse(((XElement)c.node).Attribute("Count").Value),
                            AverageSpeed = stringToDouble(((XElement)c.node).Attribute("AverageSpeed").Value),
                            OppositeTrafficCount = 0,
                            OverspeedCount = 0,
                            StopsCount = 0,
                            AverageOccupancy = 0,
                            JamCount = 0
                        }).ToList().Select(groupStats => // создаем новые результирующие записи группирования
                            new
                            {
                                groupStats,
                                categoryCount = groupStats.Sum(c => c.Count)
                            }).ToList().Select(c => new CategoryStatistic
                            {
                                Category = c.groupStats.First().Category,
                                CategoryName = c.groupStats.Key,
                                Count = c.categoryCount,
                                AverageSpeed = c.categoryCount == 0
                                                   ? 0
                                                   : c.groupStats.Sum(s => (s.AverageSpeed * s.Count)) /
                                                     c.categoryCount,
                                OppositeTrafficCount = c.groupStats.Sum(s => s.OppositeTrafficCount),
                                OverspeedCount = c.groupStats.Sum(s => s.OverspeedCount),
                                StopsCount = c.groupStats.Sum(s => s.StopsCount),
                                AverageOccupancy = c.categoryCount == 0
                                                       ? 0
                                                       : c.groupStats.Sum(s => (s.AverageOccupancy * s.Count)) /
                                                         c.categoryCount,
                                JamCount = c.groupStats.Sum(s => s.JamCount)
                            }).ToList();

                    // Расчет общих параметров 
                    var laneCount = deviceCategoryStat.Sum(c => c.Count);

                    // All categories fold into one lane with LaneId 0, using the same
                    // count-weighted averages. A period with no records gives Count 0 and averages
                    // of 0 rather than a division by zero.
                    var stats = new LaneStatistic
                    {
                        LaneId = 0,
                        Count = laneCount,
                        AverageSpeed = laneCount == 0 ? 0 : deviceCategoryStat.Sum(c => (c.AverageSpeed * c.Count)) / laneCount,
                        OppositeTrafficCount = deviceCategoryStat.Sum(c => c.OppositeTrafficCount),
                        OverspeedCount = deviceCategoryStat.Sum(c => c.OverspeedCount),
                        StopsCount = deviceCategoryStat.Sum(c => c.StopsCount),
                        AverageOccupancy = laneCount == 0 ? 0 : deviceCategoryStat.Sum(c => (c.AverageOccupancy * c.Count)) / laneCount,
                        JamCount = deviceCategoryStat.Sum(c => c.JamCount),
                        Categories = deviceCategoryStat,
                    };
                    // The detector totals are copied from that single lane, so on this path the
                    // detector figures always equal the lane figures.
                    statistic = new DetectorStatistic
                    {
                        Count = stats.Count,
                        AverageSpeed = stats.AverageSpeed,
                        OppositeTrafficCount = stats.OppositeTrafficCount,
                        OverspeedCount = stats.OverspeedCount,
                        StopsCount = stats.StopsCount,
                        AverageOccupancy = stats.AverageOccupancy,
                        JamCount = stats.JamCount,
                        Lanes = new List<LaneStatistic> { stats },
                    };
                }
                else
                {
                    statistic = new DetectorStatistic();
                }
            }

            return statistic;
        }

        /// <summary>
        /// The "en" culture with NumberStyles.Any is tried first, so a dot decimal such as "4.5"
        /// gives 4.5 whatever the thread culture is. The current culture is tried only when that
        /// fails, and if both fail TryParse leaves 0, so bad text never throws.
        /// </summary>
        private double stringToDouble(string s)
        {
            double d = 0;
            if (!double.TryParse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.GetCultureInfo("en"), out d))
            {
                double.TryParse(s, out d);
            }
            return d;
        }


        /// <summary>
        /// Each read queries the traffic-detector and time-series databases afresh and combines
        /// them with Union, which drops items that Detector's equality treats as equal. A source
        /// whose database does not exist contributes nothing.
        /// </summary>
        public IEnumerable<Detector> Detectors
        {
            get { return (getTransportDetectors().Union(getTraficDetectors())); }
        }

        /// <summary>
        /// Общий список детектров во взе базі
        /// Визначає та надає детектори трансп.засобів
        /// </summary>
        /// <returns></returns>
        private IEnumerable<Detector> getTransportDetectors()
        {
            // Stays empty when the traffic-detector database does not exist.
            var Dts = new List<Detector>();
            using (var dtContext = new DTContext(_trafficDetectorConnectionString))
            {
                if (dtContext.Database.Exists())
                {
                    // Servers with is_deleted 0 are listed by name. DT_LINES can hold several rows
                    // per line_id, and only the row with the latest update_time is kept for each
                    // line. A line updated at two times therefore reports the direction from the
                    // later row. Lanes are ordered by line_id.
                    Dts =
                        (from s in (dtContext.DT_SERVERS.Where(s => s.is_deleted == 0)).OrderBy(s => s.name)
                         select new Detector
                         {
                             Name = s.name,
                             ForwardLaneDirection = s.from_name,
                             BackwardLaneDirection = s.to_name,
                             Id = s.id,
                             Lanes = from l in s.DT_LINES
                                     group l by l.line_id
                                     into groupedLines
                                     let newestLine = groupedLines.OrderByDescending(_ => _.update_time).FirstOrDefault()
                                     orderby newestLine.line_id
                                     select new Lane
                                     {
                                         Id = newestLine.line_id,
                                         TrafficDirectionValue = newestLine.direction
                                     },

                         }).ToList();
                }
            }
            return Dts;
        }

        /// <summary>
        /// Визначає та надає детектори трафіку
        /// </summary>
        /// <returns></returns>
        private IEnumerable<Detector> getTraficDetectors()
        {
            // Every device becomes a detector keyed by its IntellectDeviceID, with blank
            // directions and one lane 0 facing FromCamera, which matches the single lane the DTS
            // statistics path returns.
            var detectors = new List<Detector>();
            using (var trafDbContext = new TrafficDBContext(_detectorTSConnectionString))
            {
                if (trafDbContext.Database.Exists())
                {
                    detectors = (from t in trafDbContext.Device
                                 select new Detector
                                        {
                                            Id = t.IntellectDeviceID,
                                            BackwardLaneDirection = "",
                                            ForwardLaneDirection = "",
                                            Lanes = new List<Lane> {
                                                    new Lane { Id = 0, TrafficDirection = TrafficDirection.FromCamera }
                                                }
                                        }).ToList();
                }
            }


            // Names are looked up in the Intellect database with one query per detector, using the
            // raw device id. That is why the "DTS:" prefix is added only after the lookup. A
            // missing processor gets a placeholder name that includes the id.
            if (detectors.Any())
            {
                using (var db = new IntellectContext(_intellectDBConnectionString))
                {
                    foreach (var d in detectors)
                    {
                        var processor = (from p in db.Detectors
                                         where p.id == d.Id
                                         select p).FirstOrDefault();
                        d.Name = processor != null
                                     ? processor.name
                                     : string.Format("unknown traffic detector. id {0}", d.Id);

                        d.Id = string.Format("DTS:{0}", d.Id);
                    }
                }
            }

            return detectors;
        }


        /// <summary>
        /// The argument is Base64 of UTF-16 little-endian text holding XML. Under the root's
        /// Categories elements, each child's own children are read by position: the first is the
        /// class name, the second SizeFrom and the third SizeTo, with the sizes parsed by
        /// stringToDouble. Decoding sits outside the try, so invalid Base64 throws to the caller,
        /// while errors in parsing or reading the XML are logged and yield an empty list.
        /// </summary>
        public List<DTSVehicleClass> TransportClasses(string classification)
        {
            var decoded = System.Text.Encoding.Unicode.GetString(Convert.FromBase64String(classification));
            try
            {
                return (from c in XElement.Parse(decoded).Elements("Categories").Nodes()
                            .Select(c => ((XElement)c).Nodes().ToList())
                              .ToList()                        
                        select new DTSVehicleClass
                        {
                            Name = ((XElement)c[0]).Value,
                            SizeFrom = stringToDouble(((XElement)c[1]).Value),
                            SizeTo = stringToDouble(((XElement)c[2]).Value)
                        }).ToList();
            }
            catch (Exception e)
            {
                Log.Error(e, "Error in property TransportClasses.");
            }
            return new List<DTSVehicleClass>();
        }

        /// <summary>
        /// Looks up the Intellect detector by the raw id without the "DTS:" prefix and matches the
        /// vehicle name exactly against its classification. A detector that is not found gives
        /// Small. A classification that TransportClasses could not read also gives Small, because
        /// its empty list leads to the SizeTo 0 fallback.
        /// </summary>
        private VehicleSize getDTSVehicleSize(string vehicle, string detectorId)
        {
            using (var db = new IntellectContext(_intellectDBConnectionString))
            {
                var d = (from p in db.Detectors
                         where p.id == detectorId
                         select p).FirstOrDefault();

                if (d != null)
                {
                    var classes = TransportClasses(d.classification);
                    var vehClass = classes.FirstOrDefault(c => c.Name == vehicle) ?? new DTSVehicleClass { SizeTo = 0 };
                    // Thresholds on SizeTo: below 6 is Small, below 12 is Middle, otherwise Large.
                    // For example, SizeTo 5.9 gives Small, 6 gives Middle and 12 gives Large. A
                    // class name not found in the classification falls back to SizeTo 0 and so to
                    // Small.
                    return vehClass.SizeTo < 6 ? VehicleSize.Small : vehClass.SizeTo < 12 ? VehicleSize.Middle : VehicleSize.Large;
                }
            }
            return VehicleSize.Small;
        }


        /// <summary>
        /// Loads the whole Lprex Detectors table before projecting it. Each recognizer gets its
        /// detector_id as text and its name, while lanes and directions stay unset.
        /// </summary>
        public IEnumerable<Detector> GetRecognizers()
        {
            using (var db = new LprexContext(_LprexDBConnectionString))
            {
                return ((from detector in db.Detectors.ToList()
                         select new Detector
                         {
                             Id = detector.detector_id.ToString(),
                             Name = detector.name
                         }).ToList());
            }
        }

        /// <summary>
        /// The whole Frames table is loaded into memory before filtering. The match is an exact
        /// string comparison against the ToString text of frame_id, so the argument must use that
        /// exact format and case. The frame bytes of the first match are returned, or null when
        /// nothing matches.
        /// </summary>
        public byte[] GetRecognizeNumberFrame(string guid)
        {
            using (var db = new LprexContext(_LprexDBConnectionString))
            {
                return ((from f in db.Frames.ToList()
                         where f.frame_id.ToString() == guid
                         select f.frame).FirstOrDefault());
            }
        }
    }
}
