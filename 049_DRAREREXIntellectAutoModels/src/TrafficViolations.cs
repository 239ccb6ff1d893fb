/*
 * Models one traffic violation: camera, vehicle, photos, map, location, violation type and time.
 * MapImage decodes the Map bytes on each read and otherwise returns an image assigned through its
 * setter. DateTime stores the local equivalent of a UTC input. ExternalComment keeps raw XML and,
 * on each read, deserializes it into a DataSet with a single static XmlSerializer, then returns
 * the first row's "comment" value. Any parse failure surfaces as ExternalCommentException.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Data;
using System.Xml;
using System.Xml.Serialization;
using DRAREREX.Localization;

namespace DRAREREX.Intellect.Auto.Models
{
    /// <summary>
    /// The exception has no message and no inner exception, so the details of the underlying parse
    /// error are not passed on.
    /// </summary>
    public class ExternalCommentException : Exception
    {
        public ExternalCommentException()
        {
        }
    }

    public class TrafficViolations
    {   
        #region Private Fields

        private Image _imageMap;
        private static XmlSerializer _serializer;
        private String externalDBXml;
        #endregion

        #region Public Properties
        public String Camera { get; set; }
        public Guid CameraId { get; set; }
        public String BrandAndModel { get; set; }
        public VehicleClass TypeAuto { get; set; }
        public String TypeAutoText { get; set; }
        public Guid PlateNumberId { get; set; }
        public Guid FrameId { get; set; }
        public Byte[] PlateNumberByte { get; set; }
        public Byte[] FrameByte { get; set; }
        public Image FramePhoto { get; set; }
        public Image PlateNumberPhoto { get; set; }
        public Byte[] Map { get; set; }
        
        /// <summary>
        /// Non-empty Map bytes take precedence: the setter only affects reads while Map is null or
        /// empty. Each read builds a new Image from a new MemoryStream. The stream is not disposed
        /// here, because an Image created by Image.FromStream needs its stream to stay open for as
        /// long as the image is used.
        /// </summary>
        public Image MapImage
        {
            get
            {
                if (Map!= null && Map.Length > 0)
                {
                    MemoryStream ms = new MemoryStream(Map);
                    return Image.FromStream(ms);
                }
                else
                {
                    return _imageMap;
                }
            }
            set
            {
                _imageMap = value;
            }
        }

        public String Address { get; set; }
        public String GeoCoordinates { get; set; }
        public EventType Violation { get; set; }
        /// <summary>
        /// The lookup key is the enum member name inside the "Auto" resource section.
        /// </summary>
        public String ViolationName
        {
            get {

                return SharpShooterMultiLanguage.GetInstance().GetString("Auto",Violation.ToString()); }
        }
        DateTime _localDateTime;

        /// <summary>
        /// Behaves like RecognizedGrid.Date: input is treated as UTC and stored as local time, and
        /// an input of Kind Local throws.
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                return _localDateTime;
            }
            set
            {
                _localDateTime = TimeZoneInfo.ConvertTimeFromUtc(value, TimeZoneInfo.Local);
            }
        }
        /// <summary>
        /// The serializer is built on first use and kept in a static field, so all instances share
        /// one serializer.
        /// </summary>
        private XmlSerializer serializer
        {
            get
            {
                return _serializer ?? (_serializer = new XmlSerializer(typeof(DataSet)));
            }
        }
        /// <summary>
        /// Any failure while reading the XML becomes ExternalCommentException. If the result is not
        /// a DataSet, the as cast yields null rather than throwing.
        /// </summary>
        private DataSet deserialize(TextReader r)
        {
            try
            {
                using (XmlReader reader = XmlReader.Create(r))
                {
                    return (serializer.Deserialize(reader) as DataSet);
                }
            }
            catch (Exception)
            {
                throw new ExternalCommentException();
            }
        }
        /// <summary>
        /// A null or empty XML string yields null. So does a DataSet with no tables, no rows, or a
        /// DBNull comment. For example, XML whose first table's first row has comment "late"
        /// returns "late". Every exception inside the try is rethrown as a new
        /// ExternalCommentException, including the one that deserialize already raised.
        /// </summary>
        public string ExternalComment
        {
            get
            {
                if (!string.IsNullOrEmpty(externalDBXml))
                {
                    try
                    {
                        DataSet ds = null;

                        using (StringReader reader = new StringReader(externalDBXml))
                        {
                            ds = deserialize(reader);
                        }

                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && !ds.Tables[0].Rows[0].IsNull("comment"))
                        {
                            return ds.Tables[0].Rows[0]["comment"].ToString();
                        }
                    }
                    catch (Exception)
                    {
                        throw new ExternalCommentException();
                    }
                }
                return null;
            }
            set
            {
                 // Only the raw XML is stored; parsing happens again on every get.
                 externalDBXml = value;
            }
        }
        #endregion
    }
}
