/*
 * Builds one display row of the event protocol from a data record and derives two presentation
 * values from the raw parameters. Info decodes param0 when param3 holds the utf8 marker. Camera
 * takes the camera name from param3, or, when param3 is empty, from the text after cameraName in
 * param1. The record constructor does not set RowNumber, Source, ObjTypeName or LinkedCam; callers
 * set them.
 */
using System;
using System.Data;
using System.Text;

namespace DRAREREX.Intellect.CommonPluginDataSource.Contracts
{
    public class ProtocolEventGrid
    {
        #region Константы

        /// <summary>
        /// Ключ для перекодирования в utf8
        /// </summary>
        private const string UTF8_KEY = "utf8";

        #endregion


        public ProtocolEventGrid()
        {

        }
        /// <summary>
        /// A DBNull text column becomes an empty string through ToString. pk and Date are unboxed,
        /// though, so those columns must hold a Guid and a DateTime or the cast throws.
        /// </summary>
        public ProtocolEventGrid(IDataRecord dataRecord)
        {
            ObjType = dataRecord["ObjType"].ToString();
            ObjId = dataRecord["ObjId"].ToString();
            param3 = dataRecord["param3"].ToString();
            param0 = dataRecord["param0"].ToString();
            param1 = dataRecord["param1"].ToString();
            pk = (Guid)dataRecord["pk"];
            Event = dataRecord["Event"].ToString();
            Date = (DateTime)dataRecord["Date"];
            Computer = dataRecord["Computer"].ToString();
            LinkedCameras = dataRecord["LinkedCameras"].ToString();
        }

        public int RowNumber { get; set; }

        public string Source { get; set; }

        public string ObjType { get; set; }

        public string ObjTypeName { get; set; }

        public string ObjId { get; set; }

        public string Event { get; set; }

        public string param0 { get; set; }

        public string param1 { get; set; }

        public string Info
        {
            get
            {
                if (param3 == UTF8_KEY)
                {
                    try
                    {
                        // Turns param0 back into bytes with the system default code page and reads
                        // those bytes as UTF-8. If this throws, the empty catch falls through and
                        // param0 is returned unchanged.
                        var bytes = Encoding.Default.GetBytes(param0);
                        return Encoding.UTF8.GetString(bytes);
                    }
                    catch
                    {
                    }
                }
                return param0;
            }
        }

        public string PhotoId { get { return param1; } }               

        public DateTime Date { get; set; }

        public string Computer { get; set; }

        public string LinkedCam { get; set; }

        public string LinkedCameras { get; set; }

        /// <summary>
        /// Первичный ключ.
        /// </summary>
        public Guid pk { get; set; }

        public string param3 { get; set; }

        public string Camera
        {
            get
            {
                if (string.IsNullOrEmpty(param3) && !string.IsNullOrEmpty(PhotoId))
                {
                    var pos = PhotoId.IndexOf("cameraName");
                    if (pos > 0)
                    {
                        // Skips 12 characters from the match: the 10 of cameraName plus two more.
                        // Example: for PhotoId x;cameraName: Cam1, pos is 2, so the text from
                        // index 14, Cam1, is returned. A match at index 0 fails the pos > 0 test
                        // and yields an empty string.
                        return PhotoId.Substring(pos + 12, PhotoId.Length - (pos + 12));
                    }

                    return string.Empty;
                }
                // When param3 is set, it is the camera name itself, unless it is the utf8 marker,
                // which gives an empty string.
                return param3 == UTF8_KEY ? "" : param3;
            }
        }
    }

}
