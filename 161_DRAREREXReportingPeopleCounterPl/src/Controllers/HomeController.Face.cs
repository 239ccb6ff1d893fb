/*
 * Adds three POST actions for the face-recognized report: a paged JSON feed of rows, a check that
 * loads the next page into a cache, and a file export. Each action builds a FaceRecognizedReport
 * over the shared PeopleCounterStorage instance from the same comma-separated filter strings, then
 * makes one call on it. The filter block is repeated in all three actions. A filter added or
 * changed in one must be changed in the others too, or the grid, the cache check and the export
 * will select different records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using DRAREREX.Intellect.PeopleCounter.classes;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.PeopleCounterPlugin.Classes;
using DRAREREX.Reporting.PeopleCounterPlugin.Reports;
using DRAREREX.Reporting.PeopleCounterPlugin.ViewModels;
using DRAREREX.Reporting.Utility;
using DRAREREX.Intellect.PeopleCounter;
// ReSharper disable InconsistentNaming

namespace DRAREREX.Reporting.PeopleCounterPlugin.Controllers
{
    public partial class HomeController : BaseController
    {
        /// <summary>
        /// Returns one batch of recognized-face rows together with the paging fields total, records
        /// and page. The report keeps its place between batches through firPage, lastFirServer,
        /// rowIdString and button, so the client must send back the values that go with the batch
        /// it last received.
        /// </summary>
        [HttpPost]
        public JsonResult GetFaceRecognizedReportList(
            string sidx,
            string sord,
            int page,
            int rows,
            DateTime periodFrom,
            DateTime periodTo,
            string emotionType = "",
            string evasionType = "",
            string facialHairType = "",
            string firservers = "",
            string genderType = "",
            string glassesType = "",
            string hairColorType = "",
            string hairType = "",
            string headwearType = "",
            string livenessType = "",
            int simType = -1,
            double temperature = 0,
            string personsOrDepartments = "",
            string columns = "",
            string button = "",
            string lastFirServer = "",
            string rowIdString = "",
            int   firPage = 1)
        {
            // Each enum filter becomes null when its string is empty. Otherwise it is split on
            // commas and each name is parsed case-insensitively, so "Male,FEMALE" parses both
            // names if they are Gender members. Any name that is not a member makes Enum.Parse
            // throw ArgumentException. Firservers and Columns are split with no empty check, while
            // a blank PersonsOrDepartments becomes an empty list rather than null.
            var report = new FaceRecognizedReport(PeopleCounterStorage.GetInstance()) {
                EmotionType = (!string.IsNullOrEmpty(emotionType)) ? emotionType.Split(',').Select(e => (Emotion) Enum.Parse(typeof (Emotion), e, true)).ToList() : null,
                EvasionType = (!string.IsNullOrEmpty(evasionType)) ? evasionType.Split(',').Select(e => (Evasion) Enum.Parse(typeof (Evasion), e, true)).ToList() : null,
                FacialHairType = (!string.IsNullOrEmpty(facialHairType)) ? facialHairType.Split(',').Select(e => (FacialHair) Enum.Parse(typeof (FacialHair), e, true)).ToList() : null,
                Firservers = firservers.Split(',').ToList(),
                GenderType = (!string.IsNullOrEmpty(genderType)) ? genderType.Split(',').Select(e => (Classes.Gender) Enum.Parse(typeof (Classes.Gender), e, true)).ToList() : null,
                GlassesType = (!string.IsNullOrEmpty(glassesType)) ? glassesType.Split(',').Select(e => (Glasses) Enum.Parse(typeof (Glasses), e, true)).ToList() : null,
                HairColorType = (!string.IsNullOrEmpty(hairColorType)) ? hairColorType.Split(',').Select(e => (HairColor) Enum.Parse(typeof (HairColor), e, true)).ToList() : null,
                HairType = (!string.IsNullOrEmpty(hairType)) ? hairType.Split(',').Select(e => (HairType) Enum.Parse(typeof (HairType), e, true)).ToList() : null,
                HeadwearType = (!string.IsNullOrEmpty(headwearType)) ? headwearType.Split(',').Select(e => (Headwear) Enum.Parse(typeof (Headwear), e, true)).ToList() : null,
                LivenessType = (!string.IsNullOrEmpty(livenessType)) ? livenessType.Split(',').Select(e => (Liveness) Enum.Parse(typeof (Liveness), e, true)).ToList() : null,
                SimType = simType,
                Temperature = temperature,
                PersonsOrDepartments = string.IsNullOrEmpty(personsOrDepartments) ? new List<string>() : personsOrDepartments.Split(',').ToList(),
                Columns = columns.Split(',').ToList()
            };

            string errorMessage;

            Guid rowId = Guid.Empty;
            // The TryParse result is ignored, so a missing or malformed rowIdString leaves rowId
            // as Guid.Empty instead of failing the request.
            Guid.TryParse(rowIdString, out rowId);

            bool isLastBatch;
            // Passes the period, the batch cursor values and the row count to the report. The
            // report returns the rows and sets isLastBatch, which drives the page total below.
            var queryResult = report.GetReportData(periodFrom, periodTo, out errorMessage, firPage, lastFirServer, 
                rowId, out isLastBatch, rows, button);
            // Total is not a real page count; it only tells the client whether to offer a next
            // page. For page 3, a batch that is not last gives total 4; the last batch gives total
            // 3, so paging stops.
            var pageResult = isLastBatch ? page : page + 1;
            var result =
                new {
                    total        = pageResult,
                    records      = 100,
                    page         = page,
                    rows         = queryResult
                };
            var json = Json(result, JsonRequestBehavior.AllowGet);
            // Lifts the serializer's default length limit so large batches serialize instead of
            // throwing during JSON output.
            json.MaxJsonLength = int.MaxValue;
            return json;
        }

        /// <summary>
        /// Builds the same filtered report and asks it to load the given page into its cache. The
        /// response { hasNewPage } is whatever LoadNewPageInCache returns for that page. The
        /// defaults page 0 and pageSize 1000 match Export's, so both address pages the same way.
        /// </summary>
        [HttpPost]
        public JsonResult IsDataAvailable(
            DateTime periodFrom,
            DateTime periodTo,
            string emotionType = "",
            string evasionType = "",
            string facialHairType = "",
            string firservers = "",
            string genderType = "",
            string glassesType = "",
            string hairColorType = "",
            string hairType = "",
            string headwearType = "",
            string livenessType = "",
            int simType = -1,
            double temperature = 0,
            string personsOrDepartments = "",
            string columns = "",
            int pageSize = 1000,
            int page = 0)
        {
            var report = new FaceRecognizedReport(PeopleCounterStorage.GetInstance()) {
                EmotionType = (!string.IsNullOrEmpty(emotionType)) ? emotionType.Split(',').Select(e => (Emotion) Enum.Parse(typeof (Emotion), e, true)).ToList() : null,
                EvasionType = (!string.IsNullOrEmpty(evasionType)) ? evasionType.Split(',').Select(e => (Evasion) Enum.Parse(typeof (Evasion), e, true)).ToList() : null,
                FacialHairType = (!string.IsNullOrEmpty(facialHairType)) ? facialHairType.Split(',').Select(e => (FacialHair) Enum.Parse(typeof (FacialHair), e, true)).ToList() : null,
                Firservers = firservers.Split(',').ToList(),
                GenderType = (!string.IsNullOrEmpty(genderType)) ? genderType.Split(',').Select(e => (Classes.Gender) Enum.Parse(typeof (Classes.Gender), e, true)).ToList() : null,
                GlassesType = (!string.IsNullOrEmpty(glassesType)) ? glassesType.Split(',').Select(e => (Glasses) Enum.Parse(typeof (Glasses), e, true)).ToList() : null,
                HairColorType = (!string.IsNullOrEmpty(hairColorType)) ? hairColorType.Split(',').Select(e => (HairColor) Enum.Parse(typeof (HairColor), e, true)).ToList() : null,
                HairType = (!string.IsNullOrEmpty(hairType)) ? hairType.Split(',').Select(e => (HairType) Enum.Parse(typeof (HairType), e, true)).ToList() : null,
                HeadwearType = (!string.IsNullOrEmpty(headwearType)) ? headwearType.Split(',').Select(e => (Headwear) Enum.Parse(typeof (Headwear), e, true)).ToList() : null,
                LivenessType = (!string.IsNullOrEmpty(livenessType)) ? livenessType.Split(',').Select(e => (Liveness) Enum.Parse(typeof (Liveness), e, true)).ToList() : null,
                SimType = simType,
                Temperature = temperature,
                PersonsOrDepartments = string.IsNullOrEmpty(personsOrDepartments) ? new List<string>() : personsOrDepartments.Split(',').ToList(),
                Columns = columns.Split(',').ToList()
            };

            return Json(new {
                hasNewPage = report.LoadNewPageInCache(page, pageSize, periodFrom, periodTo)
            });
        }

        /// <summary>
        /// Writes the exported file for one page of the filtered report straight into the HTTP
        /// response, in the requested format.
        /// </summary>
        [HttpPost]
        public ActionResult Export(
            DateTime periodFrom,
            DateTime periodTo,
            string format,
            string emotionType = "",
            string evasionType = "",
            string facialHairType = "",
            string firservers = "",
            string genderType = "",
            string glassesType = "",
            string hairColorType = "",
            string hairType = "",
            string headwearType = "",
            string livenessType = "",
            int simType = -1,
            double temperature = 0,
            string personsOrDepartments = "",
            string columns = "",
            int pageSize = 1000,
            int page = 0)
        {
            var report = new FaceRecognizedReport(PeopleCounterStorage.GetInstance()) {
                EmotionType = (!string.IsNullOrEmpty(emotionType)) ? emotionType.Split(',').Select(e => (Emotion) Enum.Parse(typeof (Emotion), e, true)).ToList() : null,
                EvasionType = (!string.IsNullOrEmpty(evasionType)) ? evasionType.Split(',').Select(e => (Evasion) Enum.Parse(typeof (Evasion), e, true)).ToList() : null,
                FacialHairType = (!string.IsNullOrEmpty(facialHairType)) ? facialHairType.Split(',').Select(e => (FacialHair) Enum.Parse(typeof (FacialHair), e, true)).ToList() : null,
                Firservers = firservers.Split(',').ToList(),
                GenderType = (!string.IsNullOrEmpty(genderType)) ? genderType.Split(',').Select(e => (Classes.Gender) Enum.Parse(typeof (Classes.Gender), e, true)).ToList() : null,
                GlassesType = (!string.IsNullOrEmpty(glassesType)) ? glassesType.Split(',').Select(e => (Glasses) Enum.Parse(typeof (Glasses), e, true)).ToList() : null,
                HairColorType = (!string.IsNullOrEmpty(hairColorType)) ? hairColorType.Split(',').Select(e => (HairColor) Enum.Parse(typeof (HairColor), e, true)).ToList() : null,
                HairType = (!string.IsNullOrEmpty(hairType)) ? hairType.Split(',').Select(e => (HairType) Enum.Parse(typeof (HairType), e, true)).ToList() : null,
                HeadwearType = (!string.IsNullOrEmpty(headwearType)) ? headwearType.Split(',').Select(e => (Headwear) Enum.Parse(typeof (Headwear), e, true)).ToList() : null,
                LivenessType = (!string.IsNullOrEmpty(livenessType)) ? livenessType.Split(',').Select(e => (Liveness) Enum.Parse(typeof (Liveness), e, true)).ToList() : null,
                SimType = simType,
                Temperature = temperature,
                PersonsOrDepartments = string.IsNullOrEmpty(personsOrDepartments) ? new List<string>() : personsOrDepartments.Split(',').ToList(),
                Columns = columns.Split(',').ToList()
            };

            // Exports only rows page*pageSize onward, pageSize at most, not the whole period.
            var stream = report.Export(periodFrom, periodTo, format, page, pageSize);
            // The file name gives the 1-based row range of the page. For page 0 and pageSize 1000
            // it is "Name_1-1000"; for page 2 it is "Name_2001-3000". The upper bound is nominal
            // even when fewer rows exist.
            var docInfo = string.Format("{0}_{1}-{2}", report.DisplayName, page * pageSize + 1, (page + 1) * pageSize);

            // The browser name is passed so the export helper can adapt the response for the
            // requesting browser.
            _functionality.Export(Response, format, docInfo, stream, Request.Browser.Browser);

            // The body has already been written by the export helper, so an empty result keeps MVC
            // from adding anything after it.
            return new EmptyResult();
        }
    }
}
