/*
 * Turns the "Data" table of a DataSet into three JSON strings for a client-side grid: translated
 * column captions, a per-column model and the row data. The constructor maps each row by column
 * position into an anonymous object and asks the storage for the cameras linked to that row. It
 * renders those cameras as links that call showVideo with the event's date and milliseconds.
 * Columns are taken from the first row's properties, so all three strings share one column set.
 */
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web.Mvc;
using System.Web.Script.Serialization;

namespace DRAREREX.Reporting.CommonPlugin.ViewModels
{
    public class ProtocolEventGrid
    {
        private const string STATUS_COLUMN_NAME = "StatusID";
        private const string STATUS_OLD_COLUMN_NAME = "StatusIDOld";
        private const string GRID_COLUMN_PREFIX = "GridColumn";

        /// <summary>
        /// Columns listed here stay in the model but are marked hidden.
        /// </summary>
        private static readonly HashSet<string> _hideColumnsList = new HashSet<string> { "PhotoId", "Fraction" };

        /// <summary>
        /// Looks up a resource keyed by the prefix plus the column name, so "Cam" is looked up as
        /// "GridColumnCam"; an empty or missing entry falls back to the raw name.
        /// </summary>
        private static string translateColName(string s)
        {
            var value = Resources.Resources.ResourceManager.GetString(GRID_COLUMN_PREFIX + s);
            if (!String.IsNullOrEmpty(value))
                return value;
            return s;
        }

        private static bool isHiddenColumn(string s)
        {
            return _hideColumnsList.Contains(s);
        }

        public ProtocolEventGrid(DataSet dataToGrid, IStorage _storage)
        {
            var res = dataToGrid.Tables["Data"];

            // Columns are read by position: item 5 must hold a DateTime or the casts throw, and
            // items 7 and 8 are the keys passed to GetLinkedCams.
            var lstGridRows = res.AsEnumerable()
                .Select(data => new
                {
                    Name = data.ItemArray[0].ToString(),
                    EventType = data.ItemArray[1].ToString(),
                    ComplexName = data.ItemArray[2].ToString(),
                    Frame = data.ItemArray[3].ToString(),
                    Cam = data.ItemArray[4].ToString(),
                    DateTime = data.ItemArray[5].ToString(),
                    DateTimeFraction = ((DateTime)data.ItemArray[5]).Millisecond.ToString(),
                    PhotoId = data.ItemArray[6].ToString(),
                    LinkedCams = convertCamIdToLink(_storage.GetLinkedCams(data.ItemArray[7].ToString(), data.ItemArray[8].ToString()), data.ItemArray[5])
                }).ToList();

            var firstEvent = lstGridRows.FirstOrDefault();
            // Every row has the same anonymous type, so the first row's properties define the
            // columns for the whole grid.
            var colList = TypeDescriptor.GetProperties(firstEvent).Cast<PropertyDescriptor>()
                .Where(pd => pd.GetValue(firstEvent) != null) // ignore nulls columns
                .Select(pd => pd.Name).ToList();

            var serializer = new JavaScriptSerializer();
            // Captions are serialized from the same list as the model, so caption n belongs to
            // model entry n.
            ColumnNames = serializer.Serialize(colList.Select(c => translateColName(c)));
            ColumnModel = serializer.Serialize(
                colList.Select(c => new
                {
                    name = c,
                    index = c,
                    sortable = true,
                    hidden = isHiddenColumn(c),
                    editable = c == STATUS_COLUMN_NAME,
                    edittype = (c == STATUS_COLUMN_NAME) ? "select" : "textarea",
                    formoptions = (c == STATUS_COLUMN_NAME || c == STATUS_OLD_COLUMN_NAME) ? "select" : "textarea",
                    width = 120
                }).ToArray());
            // Serializes the mapped rows, so LinkedCams goes into the JSON as an HTML string.
            Data = serializer.Serialize(lstGridRows.ToArray());
        }

        /// <summary>
        /// Builds one anchor per camera, separated by "; ", for example "&lt;a …&gt;A&lt;/a&gt;;
        /// &lt;a …&gt;B&lt;/a&gt;"; no cameras gives an empty string.
        /// </summary>
        private string convertCamIdToLink(IEnumerable<IIntellectObject> camList, object date)
        {
            var formatDate = DRAREREX.Reporting.WebUI.ReportViewerResources.Resources.JsonDateTimeFormat;
            var strDate = date.ToString();
            var strMillisec = ((DateTime)date).Millisecond.ToString();

            var links = new System.Text.StringBuilder();

            foreach (var obj in camList)
            {
                var cam = new TagBuilder("a");
                // The date is inserted quoted, while the milliseconds and the camera id are
                // inserted unquoted, as numbers.
                cam.MergeAttribute("href", string.Format("javascript:showVideo('{0}',{1},{2})", strDate, strMillisec, obj.Id));
                // SetInnerText HTML-encodes the camera name.
                cam.SetInnerText(obj.Name);

                if (links.Length > 0)
                    links.Append("; ");
                links.Append(cam);
            }
            return links.ToString();
        }
        public string ColumnNames { get; set; }
        public string ColumnModel { get; set; }
        public string Data { get; set; }
    }
}
