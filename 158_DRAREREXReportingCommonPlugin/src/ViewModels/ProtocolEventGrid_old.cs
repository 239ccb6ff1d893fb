/*
 * Turns a report data set into the three JSON strings a client-side grid needs: translated column
 * names, a column model and the row data. The constructor reads the "Data" table by column
 * position and builds one anonymous row object per data row, with camera links fetched from
 * storage. It takes the column list from the first row's properties. Captions come from resources,
 * falling back to the raw name, and per-column options depend on a few fixed names.
 */
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using System.Web.Script.Serialization;

namespace DRAREREX.Reporting.CommonPlugin.ViewModels
{
    public class ProtocolEventGrid_Old
    {
        private const string STATUS_COLUMN_NAME = "StatusID";
        private const string STATUS_OLD_COLUMN_NAME = "StatusIDOld";
        private const string GRID_COLUMN_PREFIX = "GridColumn";

        /// <summary>
        /// Looks up "GridColumn" plus the name, for example "GridColumnEvent" for Event; a missing
        /// or empty resource gives back the name itself.
        /// </summary>
        private static string translateColName(string s)
        {
            string retVal = Resources.Resources.ResourceManager.GetString(GRID_COLUMN_PREFIX + s);
            if (!string.IsNullOrEmpty(retVal))
                return retVal;
            else
                return s;
        }

        /// <summary>
        /// Columns listed here stay in the model but are sent with hidden set to true.
        /// </summary>
        private static readonly HashSet<string> _hideColumnsList = new HashSet<string>()
        {
            "PhotoId"
        };

        private static bool isHiddenColumn(string s)
        {
            return _hideColumnsList.Contains(s);
        }

        public ProtocolEventGrid_Old(DataSet dataToGrid, IStorage _storage)
        {
            // Fields are read by position, so the table must keep this order: items 0 to 6 are the
            // displayed values, item 5 is the event time, and items 7 and 8 go to GetLinkedCams to
            // find linked cameras.
            DataTable table = dataToGrid.Tables["Data"];

            var eventList = table.AsEnumerable().Select(data => new
            {
                Event = data.ItemArray[0].ToString(),
                Priority = data.ItemArray[1].ToString(),
                ObjectType = data.ItemArray[2].ToString(),
                Objects = data.ItemArray[3].ToString(),
                Details = data.ItemArray[4].ToString(),
                DT = data.ItemArray[5],
                Description = data.ItemArray[6].ToString(),
                CamLink = convertCamIdToLink(
                    _storage.GetLinkedCams(data.ItemArray[7].ToString(), data.ItemArray[8].ToString()),
                    data.ItemArray[5])
            }).ToList();

            var firstEvent = eventList.FirstOrDefault();

            // Columns are the row object's property names whose value on the first row is not
            // null; captions and model use this same order, so they line up.
            var col = TypeDescriptor.GetProperties(firstEvent).Cast<PropertyDescriptor>().Where(pd => pd.GetValue(firstEvent) != null).Select(pd => pd.Name).ToList();

            JavaScriptSerializer ser = new JavaScriptSerializer();
            this.ColumnNames = ser.Serialize(col.Select(c => translateColName(c)));
            // Only StatusID is sortable and edited as a select. StatusID and StatusIDOld use the
            // select formatter, and Date gets a JavaScript function string that formats with
            // moment and the helper's short date-time pattern. All other columns use textarea.
            this.ColumnModel = ser.Serialize(col.Select(c => new
            {
                name = c,
                index = c,
                search = true,
                hidden = isHiddenColumn(c),
                sortable = (c == STATUS_COLUMN_NAME),
                edittype = (c == STATUS_COLUMN_NAME) ? "select" : "textarea",
                formatter = ((c == STATUS_COLUMN_NAME) || (c == STATUS_OLD_COLUMN_NAME)) ? "select" :
                    ((c == "Date") ? String.Format (@"function (cellvalue, options, rowObject) {{
                                    if (cellvalue) {{
                                        return moment(cellvalue).format('{0}');
                                    }} else {{
                                        return cellvalue;
                                    }}
                                }}", DateFormatHelper.ReplaceDateFormat(DateTimeFormat.DateShortAndTimeShort)) : "textarea" ),
                width = 120
            }).ToArray());
            // Rows are serialized with the same property names that the column model's name and
            // index refer to.
            this.Data = ser.Serialize(eventList.ToArray());
        }

        /// <summary>
        /// Builds one anchor per camera that calls showVideo with the event time text and the
        /// camera id, joined by ";&lt;br/&gt;"; an empty list gives an empty string.
        /// </summary>
        private string convertCamIdToLink(IEnumerable<IIntellectObject> camList, object date)
        {
            // The time text is the value's own ToString, so for a date its format follows the
            // current culture.
            string formattedTime = date.ToString();

            var retVal = new StringBuilder();
            foreach (var cam in camList)
            {
                var alink = new TagBuilder("a");
                alink.MergeAttribute("href", string.Format(@"javascript:showVideo('{0}',{1})", formattedTime, cam.Id));
                // SetInnerText HTML-encodes the camera name before it is placed inside the anchor.
                alink.SetInnerText(cam.Name);
                if (retVal.Length > 0)
                    retVal.Append(";<br/>");
                retVal.Append(alink.ToString());
            }

            return retVal.ToString();
        }

        public string ColumnNames { get; set; }
        public string ColumnModel { get; set; }
        public string Data { get; set; }
    }
}
