/*
 * Exposes two authorized GET actions that return attendance and movement reports as JSON.
 * GetReportByInAndOut reads presence rows from the injected storage and turns each row into
 * separate "in" and "out" scan entries. GetEmployeeWalkwayData hands its filters to getData, which
 * reads walkway records from the WorkTimeStorageNew singleton and attaches device names. Both
 * actions add TimeNow, a count of whole seconds, and return a ResultCode of "success" or "error"
 * instead of letting exceptions escape.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Mvc;
using DRAREREX.Intellect.CommonPluginDataSource.Common;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using DRAREREX.Logging;
using DRAREREX.Reporting.Utility;

namespace DRAREREX.Reporting.AccessManager.Controllers
{
    public class ReportApiController : Controller
    {
        /// <summary>
        /// Injected storage, used only by GetReportByInAndOut.
        /// </summary>
        private IWorkTimeStorage _storage;

        public ReportApiController(IWorkTimeStorage storage)
        {
            _storage = storage;
        }

        /// <summary>
        /// One scan event; its public fields become the JSON keys of each item in Data.
        /// </summary>
        struct ReportByInAndOut
        {
            public string regionName;
            public string region_id;
            public string timeclockID;
            public string clockInOut;
            public string scantime;
        }

        /// <summary>
        /// JsonRequestBehavior.AllowGet on both responses is needed because MVC refuses JSON
        /// results for GET requests by default.
        /// </summary>
        [AjaxAuthorizeAttribute]
        [HttpGet]
        public JsonResult GetReportByInAndOut(string personId, string region_id,
            DateTime from, DateTime to)
        {
            var list = new List<ReportByInAndOut>();
            var nowTick = new DateTime(0x07b2, 1, 1).Ticks;
            // Ticks are 100-nanosecond units, so dividing by 10,000,000 gives whole seconds since
            // the date built above.
            var currentTime = (DateTime.UtcNow.Ticks - nowTick) / 10000000L;
            try
            {
                // A null personId makes Split throw; the catch then reports "personId must be int
                // number".
                DataSet dataSet = _storage.GetPresenceReportData(personId.Split(','), region_id, false, from, to);             
                // Column layout used below: 2 is the in-time, 3 the out-time, 4 the region name, 5
                // the in-clock and 6 the out-clock.
                foreach (DataRow row in dataSet.Tables["data"].Rows)
                {
                    var tmpDate = (DateTime.Parse(row.ItemArray[2].ToString()));
                    // An in-time earlier than from is dropped, but the same row can still yield an
                    // "out" entry.
                    if (tmpDate >= from)
                    {
                        var tmpReportItem = new ReportByInAndOut();
                        tmpReportItem.timeclockID = row.ItemArray[5].ToString();
                        var inTime = (DateTime.Parse(row.ItemArray[2].ToString()));
                        tmpReportItem.scantime = inTime.ToString("s");
                        tmpReportItem.clockInOut = "in";
                        tmpReportItem.region_id = region_id;
                        tmpReportItem.regionName = row.ItemArray[4].ToString();
                        list.Add(tmpReportItem);
                    }

                    // A database null becomes an empty string through ToString, so it is treated
                    // as no out-time.
                    DateTime? dateTime = row.ItemArray[3] != null && !string.IsNullOrEmpty(row.ItemArray[3].ToString())
                        ? (DateTime?) (DateTime.Parse(row.ItemArray[3].ToString()))
                        : null;

                    // && binds tighter than ||, so an "out" entry is added when the out-time is
                    // missing or is no later than to. A missing out-time gives a null scantime.
                    if (dateTime != null && dateTime <= to || dateTime == null)
                    {
                        var tmpReportItem = new ReportByInAndOut();
                        tmpReportItem.timeclockID = row.ItemArray[6].ToString();
                        tmpReportItem.scantime = dateTime != null
                            ? (DateTime.Parse(row.ItemArray[3].ToString())).ToString("s")
                            : null;
                        tmpReportItem.clockInOut = "out";
                        tmpReportItem.region_id = region_id;
                        tmpReportItem.regionName = row.ItemArray[4].ToString();
                        list.Add(tmpReportItem);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("ReportApiController/GetReportByInAndOut", new object[] {ex});
                // The error response still carries the entries already added to list before the
                // exception.
                return Json(new
                {
                    PersonId = personId,
                    Data = list,
                    ResultCode = "error",
                    TimeNow = currentTime,
                    errorMessage = string.IsNullOrEmpty(personId) ? "personId must be int number" : ex.Message
                }, JsonRequestBehavior.AllowGet);
            }

            return Json(new {PersonId = personId, Data = list, ResultCode = "success", TimeNow = currentTime},
                JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Page and limit are passed through to the storage query; withTemperature chooses how
        /// Action and Temperature are filled.
        /// </summary>
        private List<object> getData(string personIds, DateTime from, DateTime to, string objid, string objtype, string eventAction = null, string areaId = null, bool withTemperature = false, int page = 0, int limit = -1)
        {
            var data = WorkTimeStorageNew.GetInstance().GetEmployeeWalkwayData(personIds, from, to, objid, objtype, eventAction, areaId, page, limit).ToList();
            var objectsNames = WorkTimeStorageNew.GetInstance().Get_objnames2(data.Select(s => s.Objtype).Distinct().ToArray());
            var objIds = objectsNames.Select(s => s.objid).ToArray();
            // Adds a "-" name for every record whose (objid, objtype) pair has no loaded name.
            // This lets the FirstOrDefault(...).name lookups below always find a match.
            objectsNames.AddRange(data.Where(q => !objIds.Contains(q.ObjId) || !objectsNames.Any(o => o.objid == q.ObjId && o.objtype == q.Objtype)).Select(s => new ObjectInfo { objid = s.ObjId, name = "-", objtype = s.Objtype }).ToList());

            if (withTemperature)
                return data.Select(s =>
                {
                    var emp = s.PersonId;
                    var object_name = objectsNames.FirstOrDefault(q => q.objid == s.ObjId && q.objtype == s.Objtype).name;
                    // DateTime.Value throws for a record without a time, which the calling action
                    // returns as an error response.
                    var dt = s.DateTime.Value;
                    // Takes the text after the first comma, or from the start if there is none.
                    // For "T,36.6°C" the comma is at 1, so start is 2, and Min(7, 8-2) keeps
                    // "36.6°C".
                    var start = Math.Abs(s.Temperature.IndexOf(',') + 1);

                    return (object)new
                    {
                        PersonId = emp,
                        DeviceName = object_name,
                        Time = (s.DateTime.Value).ToString("s"),
                        Action = s.Direction == "0" ? "in" : "out",
                        Temperature = s.Temperature.IndexOf('°') > 0
                            ? s.Temperature.Substring(start, Math.Min(7, s.Temperature.Length - start))
                            : "-"
                    };
                }).ToList();
            // Without temperature the stored Action is passed through as is, and Temperature is
            // always "-".
            return data.Select(s =>
            {
                var emp = s.PersonId;
                var object_name = objectsNames.FirstOrDefault(q => q.objid == s.ObjId && q.objtype == s.Objtype).name;
                var dt = s.DateTime.Value;

                return (object)new
                {
                    PersonId = emp, 
                    DeviceName = object_name, 
                    Time = (s.DateTime.Value).ToString("s"), 
                    Action = s.Action,
                    Temperature = "-"
                }; 
            }).ToList(); 
        }
            

        [HttpGet]
        [AjaxAuthorizeAttribute]
        public JsonResult GetEmployeeWalkwayData(DateTime from, DateTime to, string personId = null, string objid = null, string objtype = null, string eventAction = null, string areaId = null, bool withTempr = false, int page = 0, int limit = -1)
        {
            var nowTick = new DateTime(0x07b2, 1, 1).Ticks;
            var currentTime = (DateTime.UtcNow.Ticks - nowTick) / 10000000L;
            try
            {
                // Exceptions from storage or from building records are all caught below.
                var data = getData(personId, from, to, objid, objtype, eventAction, areaId, withTempr, page, limit);
                
                return Json(new
                {
                    PersonId = personId,
                    Data = data,
                    ResultCode = "success",
                    TimeNow = currentTime
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                Log.Error("ReportApiController/GetEmployeeWalkwayData", new object[] { ex });
                // Unlike the other action, the error response has no Data and names its message
                // ErrorMessage.
                return Json(new
                {
                    PersonId = personId,
                    ResultCode = "error",
                    TimeNow = currentTime,
                    ErrorMessage = ex.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }
    }
}
