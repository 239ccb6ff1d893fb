/*
 * Runs raw SQL for traffic, plate-recognition and report-access data against several databases
 * chosen through DBSettings, and hands the rows back as model objects. Every query method opens
 * its own DRAREREX_DBContext in a using block and reads its results with ToList or FirstOrDefault
 * before the context is disposed, so no deferred query outlives its connection. Some methods catch
 * exceptions, log them and return a fallback such as false or an empty list, while others let
 * exceptions reach the caller. Time bounds are treated differently per query: some are turned to
 * UTC strings or Unix milliseconds, and others are passed as given. GetOperatorLogData relies on
 * AddInParameters to build its IN lists, then rewrites each row's JSON parameters into display
 * text.
 */
using DRAREREX.Localization;
using System;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using DRAREREX.Intellect.Auto.Models;
using DRAREREX.Intellect.DataTypes;
using System.Collections.Generic;
using DRAREREX.Reporting.Plugin.Code;
using System.Xml.Linq;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using Newtonsoft.Json;
using DRAREREX.Logging;
using System.Text.RegularExpressions;

namespace DRAREREX.Intellect.Auto
{
    public partial class TrafficStorage
    {
        /// <summary>
        /// Shared instance, created on the first GetInstance call; with the constructor private,
        /// GetInstance is the only way to obtain one.
        /// </summary>
        private static TrafficStorage _instance;

        private TrafficStorage() { }

        /// <summary>
        /// The first call creates the instance, and every later call returns that same object.
        /// </summary>
        public static TrafficStorage GetInstance()
        {
            if (_instance == null)
            {
                _instance = new TrafficStorage();
            }
            return _instance;
        }

        /// <summary>
        /// Asks the Intellect database whether the OBJ_AUTO_WEB_REPORT table exists; the batch
        /// selects 1 or 0, and only 1 gives true. Any exception, whether from connecting or from
        /// the SQL itself, is logged and gives false, so callers see an unreachable database and a
        /// missing table the same way.
        /// </summary>
        public bool checkAvailableAUTO()
        {
            try
            {
                using (var storage = new DRAREREX_DBContext(DBSettings.IntellectDB))
                {
                    string query = @"If EXISTS (SELECT * FROM sys.tables WHERE object_id = OBJECT_ID(N'[dbo].[OBJ_AUTO_WEB_REPORT]'))
	                                    SELECT 1
                                    ELSE
	                                    SELECT 0
                                    GO";

                    // FirstOrDefault yields 0 when no row comes back, which also maps to false.
                    var result = storage.Database.SqlQuery<int>(query).FirstOrDefault();
                    return result == 1;
                }
            }
            catch (Exception)
            {
                Log.Error("{0}", "There isn't access to AUTO reports. Function checkAvailableAUTO() returned false");
                return false;
            }
        }

        /// <summary>
        /// Tells whether the Detectors table in the Iprex database has a cam_geo_position column.
        /// The query returns a row holding 1 only when the column exists. When it is absent there
        /// is no row, FirstOrDefault gives 0 and the result is false. Exceptions are logged and
        /// also give false.
        /// </summary>
        public bool AvialableReportLaws()
        {
            using (var storage = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                try
                {
                    string query = @"SELECT 1 FROM sys.columns 
                                   WHERE Name = N'cam_geo_position'
                                   AND Object_ID = Object_ID(N'dbo.Detectors')";

                    var result = storage.Database.SqlQuery<int>(query).FirstOrDefault();
                    return result == 1;
                }
                catch (System.Exception exception)
                {
                    Log.Error(exception, "Cannot set report rights to user in traffic!");
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the traffic rows of every device whose IntellectDeviceID equals roadZoneId, with
        /// DataTime inside the range; BETWEEN includes both ends. The bounds are turned to UTC and
        /// written in the sortable "s" form, so a local 12:00 in a UTC+3 zone is sent as 09:00. A
        /// null roadZoneId is sent as an empty string.
        /// </summary>
        public List<TrafficData> GetTrafficRoadData(DateTime start, DateTime end, string roadZoneId)
        {
            using (var storage = new DRAREREX_DBContext(DBSettings.TrafficDB))
            {
                string query = @"SELECT [TrafficDataID]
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
                          where dev.IntellectDeviceID = @roadZoneId and [DataTime] between @start and @end";

                List<TrafficData> trafficList = storage.Database.SqlQuery<TrafficData>(query,
                                                   new SqlParameter("roadZoneId", roadZoneId ?? ""),
                                                   new SqlParameter("start", start.ToUniversalTime().ToString("s")),
                                                   new SqlParameter("end", end.ToUniversalTime().ToString("s"))).ToList();

                // Every row has DataTime turned to local time. Only rows that carry vehicle type
                // XML have VehicleTypesList filled; rows without it get an empty list.
                foreach (var traffic in trafficList)
                {
                    // SQL date values come back with Kind Unspecified, which ToLocalTime treats as
                    // UTC; this matches the UTC bounds used in the filter.
                    traffic.DataTime = traffic.DataTime.ToLocalTime();

                    // Every row gets a fresh list, so callers never see a null VehicleTypesList.
                    traffic.VehicleTypesList = new List<TrafficDataByVehicleType>();

                    if (!string.IsNullOrEmpty(traffic.VehicleTypesData))
                    {
                        // Only VehicleTypeData elements under a VehicleTypes child of the root are
                        // read, and elements anywhere else are ignored. Text that is not
                        // well-formed XML makes Parse throw, and the exception leaves the method.
                        var data = XDocument.Parse(traffic.VehicleTypesData).Root.Elements("VehicleTypes").Elements("VehicleTypeData").ToList();
                        foreach (var item in data)
                        {
                            var dataByVehicleType = new TrafficDataByVehicleType(item);
                            // Copies the already converted local time, so this step depends on the
                            // conversion above having run first.
                            dataByVehicleType.DateTime = traffic.DataTime;

                            traffic.VehicleTypesList.Add(dataByVehicleType);
                        }
                    }
                }

                return trafficList;
            }
        }

        /// <summary>
        /// Counts TSDB events for one detector and the given lanes inside the time range. The first
        /// SELECT groups VehicleTransitAnalytic protocol rows by type, subtype and lane. The second
        /// counts every other event type per lane and leaves Type and SubType empty. UNION ALL
        /// joins both sets before they are ordered by detector, event and lane.
        /// </summary>
        public List<InternalStatistic> GetDetectorStatictics(DateTime start, DateTime end, string detectorId, int[] lanes)
        {
            // Unix epoch, used to turn the range bounds into whole seconds.
            var _start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc); 
            using (var storage = new DRAREREX_DBContext(DBSettings.TSDB))
            {
                string query = @"select p.ts_id as DetectorId,
		                                        type as [Type],
		                                        subtype as [SubType], 
		                                        p.lane as [Lane], 
		                                        e.event_type as [Event],
		                                        count(*) as [Count]
                                          FROM [ts].[dbo].[TS_PROTOCOL] p 
                                          inner join [ts].[dbo].[TS_EVENTS] e on p.event_id = e.event_id
                                          where event_type = 'VehicleTransitAnalytic' 
                                                and p.ts_id = @detectorId
                                                and p.lane in ({2})
                                          and cast(p.timestamp as bigint) between cast('{0}000' as bigint) and cast('{1}000' as bigint)
                                          group by p.ts_id, type, subtype, p.lane, e.event_type 
                                          UNION ALL
                                          select ts_id as DetectorId,
		                                        '' as [Type],
		                                        '' as [SubType], 
		                                        lane as [Lane], 
		                                        event_type as [Event],
		                                        count(*) as [Count] 
                                          FROM [ts].[dbo].[TS_EVENTS] 
                                          where event_type != 'VehicleTransitAnalytic' and ts_id = @detectorId 
                                                and ts_id = @detectorId
                                                and lane in ({2})
                                          and cast(timestamp as bigint) between cast('{0}000' as bigint) and cast('{1}000' as bigint)
                                          group by ts_id, event_type, lane, event_type 
                                          order by DetectorId, event_type, lane";

                // The SQL parts are put in by string.Format, and only detectorId is sent as a
                // parameter. For {0} and {1}, the (long) cast drops fractional seconds, and the
                // query appends "000" to get milliseconds, so a start 90.7 s after the epoch
                // becomes 90 and then 90000. For {2}, each lane is quoted and joined, so lanes {1,
                // 2} give '1','2'; an empty array gives ''.
                string selectQuery = string.Format(query,
                                                   /*0*/(long)(start.ToUniversalTime() - _start).TotalSeconds,
                                                   /*1*/(long)(end.ToUniversalTime() - _start).TotalSeconds,
                                                   /*2*/"'" + string.Join("','", lanes) + "'");

                List<InternalStatistic> trafficList = storage.Database.SqlQuery<InternalStatistic>(selectQuery,
                                                   new SqlParameter("detectorId", detectorId ?? "")).ToList();
                return trafficList;
            }
        }

        /// <summary>
        /// Lists the distinct vehicle types among recognized plates; every row without a type is
        /// folded into the single entry "_".
        /// </summary>
        public IEnumerable<string> GetVehicleTypes()
        {
            using (var storage = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                string query = "SELECT distinct isNull(vehicle_type, '_') FROM [dbo].Plate_Numbers";

                return storage.Database.SqlQuery<string>(query).ToList();
            }
        }

        /// <summary>
        /// Runs the GetRecognizedNumbers procedure. The exec string passes its arguments by
        /// position, so their order there must match the procedure's parameter list, whatever the
        /// order of the SqlParameter objects. Each list is sent as one comma-joined string, so
        /// ["a","b"] becomes "a,b" and an empty list becomes "". A null list makes string.Join
        /// throw ArgumentNullException. The dates are passed unchanged, with no UTC conversion.
        /// </summary>
        public IEnumerable<RecognizedGrid> GetNumbers(List<string> detectorsId, string findNumber,
                                                      List<string> classesAuto, DateTime dateFrom, 
                                                      DateTime dateTo)
        {
            using (var storage = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                string query = @"exec GetRecognizedNumbers @Recognizers, @ClassesAuto, @FindNumber, @DateFrom, @DateTo";

                var sqlParamRecognizers = new SqlParameter
                {
                    Value = string.Join(",", detectorsId),
                    DbType = System.Data.DbType.String,
                    ParameterName = "Recognizers"
                };

                var sqlParamClassesAuto = new SqlParameter
                {
                    Value = string.Join(",", classesAuto),
                    DbType = System.Data.DbType.String,
                    ParameterName = "ClassesAuto"
                };

                var sqlParamFindNumber = new SqlParameter
                {
                    Value = findNumber ?? "",
                    DbType = System.Data.DbType.String,
                    ParameterName = "FindNumber"
                };

                var sqlParamDateFrom = new SqlParameter
                {
                    Value = dateFrom, 
                    DbType = System.Data.DbType.DateTime,
                    ParameterName = "DateFrom"
                };

                var sqlParamDateTo = new SqlParameter
                {
                    Value = dateTo,
                    DbType = System.Data.DbType.DateTime,
                    ParameterName = "DateTo"
                };

                return storage.Database.SqlQuery<RecognizedGrid>(query, sqlParamRecognizers,
                                                                                       sqlParamClassesAuto,
                                                                                       sqlParamFindNumber,
                                                                                       sqlParamDateFrom,
                                                                                       sqlParamDateTo).ToList();
            }
        }

        /// <summary>
        /// Same pattern as GetNumbers, but it calls GetRecognizedNumbersWithControlSumm and sends
        /// no vehicle class filter.
        /// </summary>
        public IEnumerable<RecognizedGrid> GetNumbersWithControlSumm(List<string> detectorsId, string findNumber,
                                                                     DateTime dateFrom, DateTime dateTo)
        {
            using (var storage = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                string query = @"exec GetRecognizedNumbersWithControlSumm @Recognizers, @FindNumber, @DateFrom, @DateTo";

                var sqlParamRecognizers = new SqlParameter
                {
                    Value = string.Join(",", detectorsId),
                    DbType = System.Data.DbType.String,
                    ParameterName = "Recognizers"
                };

                var sqlParamFindNumber = new SqlParameter
                {
                    Value = findNumber ?? "",
                    DbType = System.Data.DbType.String,
                    ParameterName = "FindNumber"
                };

                var sqlParamDateFrom = new SqlParameter
                {
                    Value = dateFrom,
                    DbType = System.Data.DbType.DateTime,
                    ParameterName = "DateFrom"
                };

                var sqlParamDateTo = new SqlParameter
                {
                    Value = dateTo,
                    DbType = System.Data.DbType.DateTime,
                    ParameterName = "DateTo"
                };

                return storage.Database.SqlQuery<RecognizedGrid>(query, 
                                                                                       sqlParamRecognizers,
                                                                                       sqlParamFindNumber,
                                                                                       sqlParamDateFrom,
                                                                                       sqlParamDateTo).ToList();
            }
        }

        /// <summary>
        /// Reads the frame bytes stored for a frame_id and returns null when no row matches. The
        /// column is aliased to "data" so SqlQuery can fill the data member of ByteArray.
        /// </summary>
        public byte[] GetRecognizeNumberFrame(string guid)
        {
            using (var storage = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                // The id is compared as a string, and a null guid becomes an empty string.
                string query = "select frame as data from Frames where frame_id=@frame_id";
                var arrays = storage.Database.SqlQuery<ByteArray>(query, new SqlParameter("frame_id", guid ?? "")).FirstOrDefault();
                if (arrays != null)
                    return arrays.data;
                return null;
            }
        }

        /// <summary>
        /// Returns the plate image stored for a frame_id, or null if there is none. When several
        /// plate rows share a frame_id, FirstOrDefault without ORDER BY takes whichever row the
        /// server returns first.
        /// </summary>
        public byte[] GetImageRecognizeNumber(string guid)
        {
            using (var storage = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                string query = "select plate_image as data from Plate_Numbers where frame_id=@frame_id";
                var arrays = storage.Database.SqlQuery<ByteArray>(query, new SqlParameter("frame_id", guid ?? "")).FirstOrDefault();
                if (arrays != null)
                    return arrays.data;
                return null;
            }
        }

        public List<TsModule> GetTrafficDetectors()
        {
            using (var storage = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // The aliases map id and name onto Id and Name, while normalized_lanes keeps its
                // column name, so the TsModule member must carry that same name to be filled.
                return storage.Database.SqlQuery<TsModule>("select id as Id, name as Name, normalized_lanes from OBJ_TS_MODULE").ToList();
            }
        }

        /// <summary>
        /// Joins traffic_db devices with Intellect traffic processors by database-qualified names,
        /// so a device appears only when a processor with the same id exists. The connection uses
        /// TrafficDB, but the query names both databases explicitly.
        /// </summary>
        public List<RoadZone> GetRoadZones()
        {
            using (var storage = new DRAREREX_DBContext(DBSettings.TrafficDB))
            {
                string query = @"select d.IntellectDeviceID, p.name
                                          from traffic_db.dbo.Device d
                                          inner join intellect.dbo.OBJ_TRAFFIC_PROCESSOR p ON d.IntellectDeviceID = p.id";

                List<RoadZone> roadsZone = storage.Database.SqlQuery<RoadZone>(query).ToList();
                return roadsZone;
            }
        }

        /// <summary>
        /// Returns only detectors with state=1. The id is cast to nvarchar so it maps onto a string
        /// Id.
        /// </summary>
        public IEnumerable<Detector> GetRecognizers()
        {
            using (var storage = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                string query = "select name as Name,  cast(detector_id as nvarchar(100)) as Id from Detectors where state=1";

                return storage.Database.SqlQuery<Detector>(query).ToList();
            }
        }

        /// <summary>
        /// Encodes the map as JPEG into memory, then calls spSetCameraInfo with the camera id, the
        /// image bytes and the address. A null map leaves the stream empty, so the image parameter
        /// becomes a zero-length byte array.
        /// </summary>
        public void SaveCameraInfo(Guid cameraId, Image map, string address)
        {
            var stream = new MemoryStream();
            if (map != null)
                map.Save(stream, ImageFormat.Jpeg);

            using (var storage = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                string query = @"exec spSetCameraInfo @camera_id, @image, @address";

                var sqlParamCameraGuid = new SqlParameter
                {
                    Value = cameraId,
                    DbType = System.Data.DbType.Guid,
                    ParameterName = "camera_id"
                };

                var sqlParamImage = new SqlParameter
                {
                    Value = stream != null ? stream.ToArray() : null,
                    DbType = System.Data.DbType.Binary,
                    ParameterName = "image"
                };

                var sqlParamAddress = new SqlParameter
                {
                    Value = address,
                    DbType = System.Data.DbType.String,
                    ParameterName = "address"
                };

                storage.Database.ExecuteSqlCommand(query, sqlParamCameraGuid, sqlParamImage, sqlParamAddress);
            }
        }

        /// <summary>
        /// Runs the GetTrafficViolations procedure with arguments passed by position. Both arrays
        /// are sent as comma-joined strings, for example ["1","4"] as "1,4", and the dates are sent
        /// unchanged.
        /// </summary>
        public List<TrafficViolations> GetTrafficViolations(DateTime start, DateTime end, string[] classesAuto, string[] violationTypes, string detector)
        {
            using (var storage = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                string query = @"exec GetTrafficViolations @detector, @ClassesAuto, @ViolationTypes, @DateFrom, @DateTo";

                var sqlParamDetector = new SqlParameter
                {
                    Value = detector,
                    DbType = System.Data.DbType.String,
                    ParameterName = "detector"
                };

                var sqlParamClassesAuto = new SqlParameter
                {
                    Value = string.Join(",", classesAuto),
                    DbType = System.Data.DbType.String,
                    ParameterName = "ClassesAuto"
                };

                var sqlParamViolationTypes = new SqlParameter
                {
                    Value = string.Join(",", violationTypes),
                    DbType = System.Data.DbType.String,
                    ParameterName = "ViolationTypes"
                };

                var sqlParamDateFrom = new SqlParameter
                {
                    Value = start,
                    DbType = System.Data.DbType.DateTime,
                    ParameterName = "DateFrom"
                };

                var sqlParamDateTo = new SqlParameter
                {
                    Value = end,
                    DbType = System.Data.DbType.DateTime,
                    ParameterName = "DateTo"
                };

                List<TrafficViolations> violations = storage.Database.SqlQuery<TrafficViolations>(query,
                                                                                                  sqlParamDetector,
                                                                                                  sqlParamClassesAuto,
                                                                                                  sqlParamViolationTypes,
                                                                                                  sqlParamDateFrom,
                                                                                                  sqlParamDateTo).ToList();
                return violations;
            }
        }

        /// <summary>
        /// Returns every event_type_id. On any error it logs the error and returns an empty list
        /// instead of throwing.
        /// </summary>
        public List<int> GetViolationTypes()
        {
            using (var storage = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                try
                {
                    string query = @"SELECT [event_type_id] FROM [dbo].[Event_Types]";
                   return storage.Database.SqlQuery<int>(query).ToList();
                }
                catch (System.Exception exception)
                {
                    Log.Error(exception, "Cannot get types of all violations!");
                }
            }
            // Reached only after an exception, because the try block returns on success.
            return new List<int>();
        }

        /// <summary>
        /// Reads the comma-separated report list stored for a login and splits it, so "a,b" gives
        /// ["a","b"]. No row, a null value or an empty string gives an empty list, and so does a
        /// logged exception. The stored format is the one SaveReportsForUser writes.
        /// </summary>
        public IEnumerable<string> GetUserReports(string username)
        {
            using (var storage = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                try
                {
                    string query = @"SELECT reports FROM OBJ_AUTO_ACCESS_TO_REPORTS WHERE user_login=@user_login";

                    var res = storage.Database.SqlQuery<string>(query, new SqlParameter("user_login", username ?? "")).FirstOrDefault();
                    if (!string.IsNullOrEmpty(res))
                    {
                        return res.Split(',');
                    }
                }
                catch (System.Exception exception)
                {
                    Log.Error(exception, "Cannot set report rights to user in traffic!");
                }
                return new List<string>();
            }
        }

        /// <summary>
        /// Inserts or updates the report list for a login as one comma-joined string. Report names
        /// must not contain commas, or GetUserReports will split them apart when it reads them
        /// back. An empty array stores "", which reads back as an empty list. The method returns
        /// false after logging any exception and true otherwise.
        /// </summary>
        public bool SaveReportsForUser(string username, string[] reports)
        {
            using (var storage = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                try
                {
                    string query = @"IF EXISTS (SELECT * FROM [dbo].[OBJ_AUTO_ACCESS_TO_REPORTS] WHERE user_login=@user_login)
                                        UPDATE [dbo].[OBJ_AUTO_ACCESS_TO_REPORTS] SET reports = @reports WHERE user_login=@user_login
                                   ELSE
                                        INSERT INTO [dbo].[OBJ_AUTO_ACCESS_TO_REPORTS] (user_login, reports) VALUES(@user_login,@reports)";

                    storage.Database.ExecuteSqlCommand(query,
                                                       new SqlParameter("user_login", username ?? ""),
                                                       new SqlParameter("reports", string.Join(",", reports)));
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "Exception in method TrafficStorage.GetUserReports");
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Lists the distinct operator actions. The list starts empty, so any failure is logged and
        /// an empty list is returned.
        /// </summary>
        public List<ActionOperatorLogs> GetActionOperator()
        {
            using (var storage = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                var list = new List<ActionOperatorLogs>();
                try
                {
                    string query = "SELECT distinct action FROM LogOperators";
                    list = storage.Database.SqlQuery<ActionOperatorLogs>(query).ToList();
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "Exception in method TrafficStorage.GetActionOperator");
                }
                return list;
            }
        }

        /// <summary>
        /// Selects log rows whose user and action are in the given lists and whose time falls
        /// within the range; the bounds are sent in "s" form without UTC conversion. It then loads
        /// the external database names by id and rewrites Parameters and PlateNumber for the known
        /// actions. Only rows whose Parameters text contains "{" are parsed as JSON. Every other
        /// row is returned as read.
        /// </summary>
        public List<OperatorLogData> GetOperatorLogData(string[] operators, string[] actions, DateTime from, DateTime to)
        {
            using (var storage = new DRAREREX_DBContext(DBSettings.IprexDB))
            {
                string query = @"  SELECT [user_name] as UserName, [action], [time] as 'Date', 
		                                           server_name as ComputerName, [parameters]  
                                            FROM LogOperators
                                            WHERE [user_name] in ({0}) AND [action] in ({1}) AND ([time] between @from and @to)";

                var parameters = new List<SqlParameter>();
                // Both lists go into one parameter collection, and the distinct prefixes keep the
                // names unique, for example @operator0 and @action0.
                string operatorNames = AddInParameters(parameters, "operator", operators);
                string actionNames = AddInParameters(parameters, "action", actions);
                parameters.Add(new SqlParameter("from", from.ToString("s")));
                parameters.Add(new SqlParameter("to", to.ToString("s")));

                // Only placeholder names are put into the SQL text; the values travel as
                // parameters.
                query = string.Format(query, operatorNames, actionNames);

                List<OperatorLogData> data = storage.Database.SqlQuery<OperatorLogData>(query, parameters.ToArray()).ToList();

                query = "select [db_id] as Id, [db_name] as Name from Ext_DBs";

                // ToDictionary throws ArgumentException if two rows share a db_id.
                Dictionary<Guid, string> db = storage.Database.SqlQuery<Ext_DB>(query).ToDictionary(x => x.Id, x => x.Name);

                string pattern = @"\'[Aa0-zZ9%]+\'";
                Regex rx = new Regex(pattern, RegexOptions.IgnoreCase);

                foreach (OperatorLogData item in data)
                {
                    switch (item.Action)
                    {
                        case "SEARCH_PLATES":
                        case "EXPORT_IMAGES":
                        case "EXPORT_TO_CSV":
                        case "PRINT_PLATES":
                        case "REQUEST_DETAIL":
                            {
                                if (item.Parameters.Contains("{"))
                                {
                                    var paramJson = JsonConvert.DeserializeObject<OperatorLogParamJson>(item.Parameters);
                                    if (paramJson.plate != null)
                                    {
                                        MatchCollection mc = rx.Matches(paramJson.plate);
                                        if (mc.Count > 0)
                                        {
                                            // Only the first match is used, and its quotes become
                                            // spaces, so 'AB12' is stored as " AB12 " with the
                                            // spaces kept.
                                            item.PlateNumber = mc[0].Value.Replace('\'',' ');
                                        }
                                    }
                                    // Each time bound in the JSON is converted from UTC to local
                                    // time and formatted, and a missing bound becomes an empty
                                    // string. The two strings then fill the localized "Period2"
                                    // template, which replaces the raw JSON text.
                                    var timeFrom = paramJson.timeFrom.HasValue ? TimeZoneInfo.ConvertTimeFromUtc(paramJson.timeFrom.Value, TimeZoneInfo.Local).ToString(DateTimeFormat.DateAndTime) : "";
                                    var timeTo = paramJson.timeTo.HasValue ? TimeZoneInfo.ConvertTimeFromUtc(paramJson.timeTo.Value, TimeZoneInfo.Local).ToString(DateTimeFormat.DateAndTime) : "";
                                    item.Parameters = String.Format(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Period2"), 
                                        timeFrom,
                                        timeTo);
                                }
                                break;
                            }
                        case "ADD_RECORD":
                        case "UPDATE_RECORD":
                            {
                                if (item.Parameters.Contains("{"))
                                {
                                    var paramJson = JsonConvert.DeserializeObject<OperatorLogParamJson>(item.Parameters);
                                    // Each revision's source id is mapped to its database name, or
                                    // to "" if the id is unknown, and repeats are dropped. For
                                    // example, sources X, X and an unknown one, where X is named
                                    // "Main", give "Main, ".
                                    item.Parameters = string.Join(", ", paramJson.revisions.Select(s => db.ContainsKey(s.source) ? db[s.source] : "").Distinct());
                                    // Unlike the search actions, the plate is taken as stored,
                                    // without the quoted-text extraction.
                                    item.PlateNumber = paramJson.plate;
                                }
                                break;
                            }
                        case "DELETE_RECORD":
                            {
                                if (item.Parameters.Contains("{"))
                                {
                                    var paramJson = JsonConvert.DeserializeObject<OperatorLogParamJson_Delete>(item.Parameters);
                                    // A delete entry has one database id and plates separated by
                                    // '|', so "P1|P2" becomes "P1 , P2".
                                    item.Parameters = db.ContainsKey(paramJson.id) ? db[paramJson.id] : "";
                                    item.PlateNumber = string.Join(" , ", paramJson.plates.Split('|'));
                                }
                                break;
                            }
                    }
                }
                return data;
            }
        }

        private static string AddInParameters(List<SqlParameter> parameters, string prefix, string[] values)
        {
            var items = values.Length > 0 ? values : new[] { string.Empty };
            var names = new List<string>();
            for (int i = 0; i < items.Length; i++)
            {
                string name = prefix + i;
                names.Add("@" + name);
                parameters.Add(new SqlParameter(name, items[i] ?? string.Empty));
            }
            return string.Join(",", names);
        }
    }
}
