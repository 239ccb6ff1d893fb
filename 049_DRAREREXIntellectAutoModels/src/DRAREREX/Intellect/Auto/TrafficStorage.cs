using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using DRAREREX.Intellect.Auto.Models;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin.Code;
using Newtonsoft.Json;

namespace DRAREREX.Intellect.Auto
{
    /// <summary>
    /// Every method opens and disposes its own context, so no connection outlives a call.
    /// </summary>
    public class TrafficStorage
    {
        private TrafficStorage() 
        {
        }

        private static TrafficStorage _instance;

        /// <summary>
        /// Creates the instance on the first call and returns that same one afterwards. The private
        /// constructor keeps other code from creating more.
        /// </summary>
        public static TrafficStorage GetInstance()
        {
            if (_instance == null)
                _instance = new TrafficStorage();

            return _instance;
        }

        /// <summary>
        /// True only when the OBJ_AUTO_WEB_REPORT table exists in the Intellect database. Any
        /// exception, including a connection failure, gives false instead of throwing.
        /// </summary>
        public bool checkAvailableAUTO()
        {
            try
            {
                using (var context = new DRAREREX_DBContext(DBSettings.IntellectDB))
                {
                    var sql = @"If EXISTS (SELECT * FROM sys.tables WHERE object_id = OBJECT_ID(N'[dbo].[OBJ_AUTO_WEB_REPORT]'))
	                                    SELECT 1
                                    ELSE
	                                    SELECT 0
                                    GO";

                    // FirstOrDefault turns an empty result into 0, which also counts as
                    // unavailable.
                    return context.Database.SqlQuery<int>(sql).FirstOrDefault() == 1;
                }
            }
            catch (Exception e)
            {
                Log.Error("{0}", "There isn't access to AUTO reports. Function checkAvailableAUTO() returned false");
                return false;
            }
        }

        /// <summary>
        /// True only when dbo.Detectors has a cam_geo_position column. A failed query is logged and
        /// gives false.
        /// </summary>
        public bool AvialableReportLaws()
        {
            using (var context = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                try
                {
                    var sql = @"SELECT 1 FROM sys.columns 
                                   WHERE Name = N'cam_geo_position'
                                   AND Object_ID = Object_ID(N'dbo.Detectors')";

                    int numer_sql = context.Database.SqlQuery<int>(sql).FirstOrDefault();
                    return numer_sql == 1;
                }
                catch (Exception e)
                {
                    Log.Error(e, "Cannot set report rights to user in traffic!");
                }
                return false;
            }
        }

        public List<TrafficData> GetTrafficRoadData(DateTime start, DateTime end, string roadZoneId)
        {
            using (var context = new DRAREREX_DBContext(DBSettings.TrafficDB))
            {
                var sql = @"SELECT [TrafficDataID]
                              ,[DataTime]
                              ,tr.[DeviceID]
                              ,[LaneID]
                              ,[DataPeriod]
                              ,[AvSpeed]
                              ,[VehicleQty]
                              ,[Dencity]
                              ,[Occupancy]
                              ,[VehicleTypesData]
                          FROM [dbo].[TrafficData] tr
                          inner join Device dev on dev.DeviceID = tr.DeviceID
                          where dev.IntellectDeviceID = @roadZoneId and [DataTime] between '{0}' and '{1}'";

                // Both bounds are converted to UTC and written in the sortable "s" form, e.g.
                // 2015-03-01T10:00:00. They are compared with BETWEEN, which includes both ends.
                sql = string.Format(sql, start.ToUniversalTime().ToString("s"), end.ToUniversalTime().ToString("s"));

                // A null zone id is sent as an empty string, so the parameter is never NULL.
                var roadZoneParam = new SqlParameter { Value = roadZoneId ?? "", DbType = DbType.String, ParameterName = "roadZoneId" };
                var result = context.Database.SqlQuery<TrafficData>(sql, roadZoneParam).ToList();
                foreach (var item in result)
                {
                    // Only rows with vehicle type XML are shifted to local time and get a
                    // VehicleTypesList. Other rows keep the database time and a null list.
                    if (!string.IsNullOrEmpty(item.VehicleTypesData))
                    {
                        // ToLocalTime treats a database value of unspecified kind as UTC. Each
                        // per-type entry below copies this local time.
                        item.DataTime = item.DataTime.ToLocalTime();
                        item.VehicleTypesList = new List<TrafficDataByVehicleType>();

                        // The XML must have the shape root > VehicleTypes > VehicleTypeData. If
                        // XDocument.Parse throws on a row, the whole call fails.
                        var types = XDocument.Parse(item.VehicleTypesData).Root.Elements("VehicleTypes").Elements("VehicleTypeData").ToList();
                        foreach (var vehic in types)
                        {
                            var type = new TrafficDataByVehicleType(vehic);
                            type.DateTime = item.DataTime;
                            item.VehicleTypesList.Add(type);
                        }
                    }
                }
                return result;
            }
        }

        public List<InternalStatistic> GetDetectorStaticticDT(DateTime start, DateTime end, string detectorId, int[] lanes)
        {
            using (var context = new DRAREREX_DBContext(DBSettings.DtDB))
            {
                // The class filter lists every VehicleClass value, so rows with other class codes
                // are left out.
                var vehicleClass = (from VehicleClass s in Enum.GetValues(typeof (VehicleClass)) select (int) s);
                var joinedValues = string.Join(",", vehicleClass);

                // EVENT codes 6 to 11 are counted as vehicles. Codes 2, 0, 3 and 1 feed the
                // opposite-traffic, overspeed, stop and jam counts. VELOCITY is cast to bigint so
                // that AVG sums in 64 bits. The TIME bounds exclude both ends, and these dates are
                // not converted to UTC.
                var sql = @"select p.CLASS as Class, p.LANE_ID as LaneId, AVG(p.OCCUPANCY) as AverageOccupancy,
                                          SUM(CASE WHEN e.EVENT in (6,7,8,9,10,11) THEN 1 ELSE 0 END) as 'Count',
                                          AVG(cast(p.VELOCITY as bigint)) as AverageSpeed,
                                          SUM(CASE WHEN e.EVENT=2 THEN 1 ELSE 0 END) as OppositeTrafficCount,
                                          SUM(CASE WHEN e.EVENT=0 THEN 1 ELSE 0 END) as OverspeedCount,
                                          SUM(CASE WHEN e.EVENT=3 THEN 1 ELSE 0 END) as StopsCount,
                                          SUM(CASE WHEN e.EVENT=1 THEN 1 ELSE 0 END) as JamCount
                                          from DT_PROTOCOL p
                                          inner join DT_EVENTS e on e.PROTOCOL_GUID = p.GUID
                                          where p.TIME > '{0}' and p.TIME < '{1}' and p.DT_ID = @detectorId and p.LANE_ID in ({2})
                                          and p.CLASS in ({3})
                                          group by p.LANE_ID,p.CLASS
                                          order by p.LANE_ID";

                // The lane numbers and class values are written into the IN lists. An empty lanes
                // array produces "in ()", which SQL Server rejects.
                string sqlFormatted = string.Format(sql, start.ToString("s"), end.ToString("s"),
                    string.Join(",", lanes),
                    joinedValues);
                // A null detector id is sent as NULL. "= NULL" matches no row, so the result is
                // empty.
                var detectorParam = new SqlParameter { Value = (object)detectorId ?? DBNull.Value, DbType = DbType.String, ParameterName = "detectorId" };
                var result = context.Database.SqlQuery<InternalStatistic>(sqlFormatted, detectorParam).ToList();
                // SmallTruck maps to Mid, lower enum values to Small, and higher ones to Large.
                // The split therefore follows the numeric order of VehicleClass.
                result.ForEach(s =>
                               s.GroupType =
                                   s.Class == VehicleClass.SmallTruck
                                       ? VehicleSize.Mid
                                       : (s.Class < VehicleClass.SmallTruck ? VehicleSize.Small : VehicleSize.Large));

                lanes = (result.Count == 0) ? lanes : result.Select(s => s.LaneId).Distinct().ToArray();
                result = result.OrderBy(s => s.LaneId).ToList();

                return result;
            }
        }

        public IEnumerable<string> GetVehicleTypes()
        {
            using (var context = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                // A NULL vehicle_type comes back as "_", so the list holds no null entries.
                var sql = @"SELECT distinct isNull(vehicle_type, '_') FROM [dbo].Plate_Numbers";
                var result = context.Database.SqlQuery<string>(sql).ToList();
                return result;
            }
        }

        /// <summary>
        /// Detector ids and classes are each sent as one comma-joined string, e.g. ["3","7"]
        /// becomes "3,7". A null list throws from string.Join before any query runs.
        /// </summary>
        public IEnumerable<RecognizedGrid> GetNumbers(List<string> detectorsId, string findNumber, List<string> classesAuto, DateTime dateFrom, DateTime dateTo)
        {
            using (var context = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                var sql = "exec GetRecognizedNumbers @Recognizers, @ClassesAuto, @FindNumber, @DateFrom, @DateTo";
                var @params = new[] 
                    {
                        new SqlParameter { Value = string.Join(",", detectorsId), DbType = DbType.String, ParameterName = "Recognizers" },
                        new SqlParameter { Value = string.Join(",", classesAuto), DbType = DbType.String, ParameterName = "ClassesAuto" },
                        new SqlParameter { Value = findNumber ?? "", DbType = DbType.String, ParameterName = "FindNumber" },
                        new SqlParameter { Value = dateFrom, DbType = DbType.DateTime, ParameterName = "DateFrom" },
                        new SqlParameter { Value = dateTo, DbType = DbType.DateTime, ParameterName = "DateTo" }
                    };

                var result = context.Database.SqlQuery<RecognizedGrid>(sql, @params).ToList();
                return result;
            }
        }

        public IEnumerable<RecognizedGrid> GetNumbersWithControlSumm(List<string> detectorsId, string findNumber, DateTime dateFrom, DateTime dateTo)
        {
            using (var context = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                var sql = "exec GetRecognizedNumbersWithControlSumm @Recognizers, @FindNumber, @DateFrom, @DateTo";
                var @params = new[] 
                    {
                        new SqlParameter { Value = string.Join(",", detectorsId), DbType = DbType.String, ParameterName = "Recognizers" },
                        new SqlParameter { Value = findNumber ?? "", DbType = DbType.String, ParameterName = "FindNumber" },
                        new SqlParameter { Value = dateFrom, DbType = DbType.DateTime, ParameterName = "DateFrom" },
                        new SqlParameter { Value = dateTo, DbType = DbType.DateTime, ParameterName = "DateTo" }
                    };

                var result = context.Database.SqlQuery<RecognizedGrid>(sql, @params).ToList();
                return result;
            }
        }

        /// <summary>
        /// Returns null when no frame matches. If several rows match, only the first is returned.
        /// </summary>
        public byte[] GetRecognizeNumberFrame(string guid)
        {
            using (var context = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                var sql = "select frame as data from Frames where frame_id=@guid";
                var guidParam = new SqlParameter { Value = guid ?? "", DbType = DbType.String, ParameterName = "guid" };
                var result = context.Database.SqlQuery<ByteArray>(sql, guidParam).FirstOrDefault();
                if (result != null)
                    return result.data;
                else
                    return null;
            }
        }

        /// <summary>
        /// Returns null when no plate row matches. If several rows match, only the first is
        /// returned.
        /// </summary>
        public byte[] GetImageRecognizeNumber(string guid)
        {
            using (var context = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                var sql = "select plate_image as data from Plate_Numbers where frame_id=@guid";
                var guidParam = new SqlParameter { Value = guid ?? "", DbType = DbType.String, ParameterName = "guid" };
                var result = context.Database.SqlQuery<ByteArray>(sql, guidParam).FirstOrDefault();
                if (result != null)
                    return result.data;
                else
                    return null;
            }
        }

        public List<Source> GetLanes()
        {
            using (var context = new DRAREREX_DBContext(DBSettings.DtDB))
            {
                // Both branches run through sp_executesql, so each query is compiled only when its
                // branch is taken. This lets the text mention DT_LINES.is_deleted on schemas that
                // lack that column without failing. Lane ids are cast to nvarchar to fill the
                // string Id.
                var result = context.Database.SqlQuery<Source>(@"IF EXISTS(SELECT 1 FROM sys.columns 
                                                                  WHERE Name = N'is_deleted'
                                                                  AND Object_ID = Object_ID(N'dbo.DT_LINES'))
                                                        EXEC sp_executesql N'select distinct cast(dl.line_id as nvarchar) as Id, ds.id as DetectorId from DT_LINES dl
                                                                             inner join dt_servers ds on ds.GUID = dt_id where dl.is_deleted=0'
                                                        ELSE
                                                        EXEC sp_executesql N'select distinct cast(dl.line_id as nvarchar) as Id, ds.id as DetectorId from DT_LINES dl
                                                                             inner join dt_servers ds on ds.GUID = dt_id'").ToList();
                return result;
            }
        }

        public List<Detector> GetTrafficDetectors()
        {
            List<Detector> result;
            using (var context = new DRAREREX_DBContext(DBSettings.DtDB))
            {
                // Detectors flagged is_deleted are excluded. to_name and from_name map to the
                // backward and forward lane directions.
                result = context.Database.SqlQuery<Detector>(@"select id, name, to_name as BackwardLaneDirection, from_name as ForwardLaneDirection from DT_SERVERS where is_deleted = 0").ToList();
            }
            return result;
        }

        public List<RoadZone> GetRoadZones()
        {
            using (var context = new DRAREREX_DBContext(DBSettings.TrafficDB))
            {
                // The three-part names read both traffic_db and intellect, so both databases must
                // be reachable from the TrafficDB connection.
                var sql = @"select d.IntellectDeviceID, p.name
                                          from traffic_db.dbo.Device d
                                          inner join intellect.dbo.OBJ_TRAFFIC_PROCESSOR p ON d.IntellectDeviceID = p.id";
                var result = context.Database.SqlQuery<RoadZone>(sql).ToList();
                return result;
            }
        }

        public IEnumerable<Detector> GetRecognizers()
        {
            using (var context = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                // Lists only detectors with state=1. detector_id is cast to nvarchar(100) to fill
                // the string Id.
                var result = context.Database.SqlQuery<Detector>(@"select name as Name,  cast(detector_id as nvarchar(100)) as Id from Detectors where state=1").ToList();
                return result;
            }
        }

        /// <summary>
        /// The stream is always created, so a null map sends an empty byte array rather than NULL.
        /// A present map is stored as JPEG.
        /// </summary>
        public void SaveCameraInfo(Guid cameraId, Image map, string address)
        {
            var stream = new MemoryStream();
            if (map != null)
                map.Save(stream, ImageFormat.Jpeg);

            using (var context = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                const string sql = "exec spSetCameraInfo @camera_id, @image, @address";
                var @params = new[]
                              {
                                   new SqlParameter { Value = cameraId, DbType = DbType.Guid, ParameterName = "camera_id" },
                                   new SqlParameter { Value = stream != null ? stream.ToArray() : null, DbType = DbType.Binary, ParameterName = "image" },
                                   new SqlParameter { Value = address, DbType = DbType.String, ParameterName = "address" }
                              };
                context.Database.ExecuteSqlCommand(sql, @params);
            }
        }

        /// <summary>
        /// Classes and violation types are each sent as one comma-joined string. A null array
        /// throws from string.Join before the query runs.
        /// </summary>
        public List<TrafficViolations> GetTrafficViolations(DateTime start, DateTime end, string[] classesAuto, string[] violationTypes, string detector)
        {
            using (var context = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                var sql = "exec GetTrafficViolations @detector, @ClassesAuto, @ViolationTypes, @DateFrom, @DateTo";

                var @params = new[]
                    {
                        new SqlParameter { Value = detector, DbType = DbType.String, ParameterName = "detector" },
                        new SqlParameter { Value = string.Join(",", classesAuto), DbType = DbType.String, ParameterName = "ClassesAuto" },
                        new SqlParameter { Value = string.Join(",", violationTypes), DbType = DbType.String, ParameterName = "ViolationTypes" },
                        new SqlParameter { Value = start, DbType = DbType.DateTime, ParameterName = "DateFrom" },
                        new SqlParameter { Value = end, DbType = DbType.DateTime, ParameterName = "DateTo" }
                    };

                var result = context.Database.SqlQuery<TrafficViolations>(sql, @params).ToList();
                return result;
            }
        }

        /// <summary>
        /// A failure is logged and gives an empty list, so callers cannot tell an error from having
        /// no types.
        /// </summary>
        public List<int> GetViolationTypes()
        {
            using (var context = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                try
                {
                    var sql = @"SELECT [event_type_id] FROM [dbo].[Event_Types]";

                    return context.Database.SqlQuery<int>(sql).ToList();
                }
                catch (Exception e)
                {
                    Log.Error(e, "Cannot get types of all violations!");
                }
            }
            return new List<int>();
        }
    
        //Reports ids
        public IEnumerable<string> GetUserReports(string username)
        {
            using (var context = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                try
                {
                    var sql = "SELECT reports FROM OBJ_AUTO_ACCESS_TO_REPORTS WHERE user_login=@username";
                    var userParam = new SqlParameter { Value = username ?? "", DbType = DbType.String, ParameterName = "username" };
                    var result = context.Database.SqlQuery<string>(sql, userParam).FirstOrDefault();
                    if (!string.IsNullOrEmpty(result))
                    {
                        return result.Split(',');
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "Cannot set report rights to user in traffic!");
                }
                return new List<string>();
            }
        }

        /// <summary>
        /// Updates the user's row if it exists, otherwise inserts one. Ids are joined with commas,
        /// so an id containing a comma reads back as two ids. Returns false only when the command
        /// or the join throws; a null reports array is one such case.
        /// </summary>
        public bool SaveReportsForUser(string username, string[] reports)
        {
            using (var context = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                try
                {
                    var sql = @"IF EXISTS (SELECT * FROM [dbo].[OBJ_AUTO_ACCESS_TO_REPORTS] WHERE user_login=@username)
                                        UPDATE [dbo].[OBJ_AUTO_ACCESS_TO_REPORTS] SET reports = @reports WHERE user_login=@username
                                   ELSE
                                        INSERT INTO [dbo].[OBJ_AUTO_ACCESS_TO_REPORTS] (user_login, reports) VALUES(@username,@reports)";

                    var @params = new[]
                        {
                            new SqlParameter { Value = username ?? "", DbType = DbType.String, ParameterName = "username" },
                            new SqlParameter { Value = string.Join(",", reports), DbType = DbType.String, ParameterName = "reports" }
                        };
                    context.Database.ExecuteSqlCommand(sql, @params);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Exception in method TrafficStorage.GetUserReports");
                    return false;
                }
                return true;
            }
        }

        //OperatorLogs
        public List<ActionOperatorLogs> GetActionOperator()
        {
            using (var context = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                // Starts empty so that a failed query returns an empty list rather than null.
                var result = new List<ActionOperatorLogs>();
                try
                {
                    var sql = @"SELECT distinct action FROM LogOperators";
                    result = context.Database.SqlQuery<ActionOperatorLogs>(sql).ToList();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Exception in method TrafficStorage.GetActionOperator");
                }
                return result;
            }
        }
        
        public List<OperatorLogData> GetOperatorLogData(string[] operators, string[] actions, DateTime from, DateTime to)
        {
            using (var context = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                var sql = @"  SELECT [user_name] as UserName, [action], [time] as 'Date', 
		                                           server_name as ComputerName, [parameters]  
                                            FROM LogOperators
                                            WHERE [user_name] in ({0}) AND [action] in ({1}) AND ([time] between '{2}' and '{3}')";
                var @params = new List<SqlParameter>();
                // Operator names and actions go in as numbered parameters. Only the date bounds
                // are formatted into the text, in "s" form and without UTC conversion.
                sql = string.Format(sql, AddInParameters(@params, "op", operators), AddInParameters(@params, "act", actions), from.ToString("s"), to.ToString("s"));
                List<OperatorLogData> result = context.Database.SqlQuery<OperatorLogData>(sql, @params.ToArray()).ToList();

                sql = @"select [db_id] as Id, [db_name] as Name from Ext_DBs";
                // ToDictionary throws if Ext_DBs holds a duplicate db_id.
                Dictionary<Guid, string> db = context.Database.SqlQuery<Ext_DB>(sql).ToDictionary(x => x.Id, x => x.Name);

                // Takes the first quoted token from the plate filter. The quotes become spaces, so
                // 'AB12' yields " AB12 ".
                var expression = @"\'[Aa0-zZ9%]+\'";
                var rg = new Regex(expression, RegexOptions.IgnoreCase);
                foreach (OperatorLogData item in result)
                {
                    switch (item.Action)
                    {
                        case "SEARCH_PLATES":
                        case "EXPORT_IMAGES":
                        case "EXPORT_TO_CSV":
                        case "PRINT_PLATES":
                        case "REQUEST_DETAIL":
                            {
                                // Only parameter text containing "{" is parsed as JSON; other text
                                // is shown unchanged. A JSON error is not caught and aborts the
                                // whole call.
                                if (item.Parameters.Contains("{"))
                                {
                                    OperatorLogParamJson jsonParameters = JsonConvert.DeserializeObject<OperatorLogParamJson>(item.Parameters);
                                    if (jsonParameters.plate != null)
                                    {
                                        MatchCollection matches = rg.Matches(jsonParameters.plate);
                                        if (matches.Count > 0)
                                        {
                                            item.PlateNumber = matches[0].Value.Replace('\'', ' ');
                                        }
                                    }
                                    // A missing bound prints as an empty string in the localized
                                    // period text. Present bounds are read as UTC and shown in
                                    // local time.
                                    var timeFrom = jsonParameters.timeFrom.HasValue ? TimeZoneInfo.ConvertTimeFromUtc(jsonParameters.timeFrom.Value, TimeZoneInfo.Local).ToString(DateTimeFormat.DateAndTime) : "";
                                    var timeTo = jsonParameters.timeTo.HasValue ? TimeZoneInfo.ConvertTimeFromUtc(jsonParameters.timeTo.Value, TimeZoneInfo.Local).ToString(DateTimeFormat.DateAndTime) : "";
                                    item.Parameters = string.Format(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Period2"), timeFrom, timeTo);
                                }
                                break;
                            }
                        case "ADD_RECORD":
                        case "UPDATE_RECORD":
                            {
                                if (item.Parameters.Contains("{"))
                                {
                                    OperatorLogParamJson jsonParameters = JsonConvert.DeserializeObject<OperatorLogParamJson>(item.Parameters);
                                    // Each revision source is mapped to its database name, with
                                    // unknown ids mapped to "". Distinct runs after the mapping,
                                    // so all unknown sources collapse into one empty entry.
                                    item.Parameters = string.Join(", ", jsonParameters.revisions.Select(s => db.ContainsKey(s.source) ? db[s.source] : "").Distinct());
                                    item.PlateNumber = jsonParameters.plate;
                                }
                                break;
                            }
                        case "DELETE_RECORD":
                            {
                                if (item.Parameters.Contains("{"))
                                {
                                    OperatorLogParamJson_Delete jsonParameters = JsonConvert.DeserializeObject<OperatorLogParamJson_Delete>(item.Parameters);
                                    item.Parameters = db.ContainsKey(jsonParameters.id) ? db[jsonParameters.id] : "";
                                    // Pipe-separated plates are shown with " , " between them,
                                    // e.g. "A1|B2" becomes "A1 , B2".
                                    item.PlateNumber = string.Join(" , ", jsonParameters.plates.Split('|'));
                                }
                                break;
                            }
                    }
                }
                return result;
            }
        }

        private static string AddInParameters(List<SqlParameter> parameters, string prefix, string[] values)
        {
            var items = (values == null || values.Length == 0) ? new[] { "" } : values;
            var names = new List<string>();
            for (int i = 0; i < items.Length; i++)
            {
                var name = prefix + i;
                parameters.Add(new SqlParameter { Value = items[i] ?? "", DbType = DbType.String, ParameterName = name });
                names.Add("@" + name);
            }
            return string.Join(",", names);
        }
    }
}
