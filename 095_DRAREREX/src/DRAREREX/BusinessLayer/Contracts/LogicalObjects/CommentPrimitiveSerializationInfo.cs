/*
 * Represents one comment shape (nothing, a single point, or timed rectangles or ellipses) together
 * with a Guid and an alpha byte, and converts it to and from a semicolon-separated string.
 * Instances come either from a Geometry message or from such a string. GetSerializationString
 * writes the same layout back: guid;type;alpha, then x;y for a point, or repeated five-field
 * groups of a timestamp and four numbers for rectangles and ellipses. Shapes that turn out empty
 * or unreadable demote Type to None instead of failing, and the string constructor resets to
 * defaults on any exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using Norvivio.Bl.Primitive;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;
using EPrimitiveType = Norvivio.Bl.Primitive.Geometry.Types.EPrimitiveType;
using Rectangle = Norvivio.Bl.Primitive.Geometry.Types.Rectangle;
using Ellipse = Norvivio.Bl.Primitive.Geometry.Types.Ellipse;
using Log = DRAREREX.Framework.BaseUtils.Logging.Log;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    [Serializable]
    public class CommentPrimitiveSerializationInfo
    {
        /// <summary>
        /// Used by the parameterless constructor and as the fallback when the alpha field of a
        /// string does not parse as a byte.
        /// </summary>
        private const byte DEFAULT_ALPHA = 255;
        /// <summary>
        /// Minimum numbers of fields expected after the three header fields: two coordinates for a
        /// point, and one timestamp plus four numbers for each rectangle or ellipse group.
        /// </summary>
        private const int POINT_ARG_COUNT = 2;
        private const int RECTANGLEMASK_ARG_COUNT = 5;
        private const int ELLIPSEMASK_ARG_COUNT = 5;

        /// <summary>
        /// Guid.Empty marks an instance with no usable content; both the Geometry and string
        /// constructors stop filling in fields once the Guid comes out empty.
        /// </summary>
        public Guid Guid { get; set; }
        public CommentPrimitiveType Type { get; set; }
        public byte Alpha { get; set; }
        public PointF Point { get; set; }
        /// <summary>
        /// Keys are local times converted from the parsed timestamps; Dictionary.Add throws on a
        /// repeated key, so two shapes with the same timestamp cannot both be stored.
        /// </summary>
        public IDictionary<DateTime, EllipsF> Ellipses { get; set; }
        public IDictionary<DateTime, RectangleF> Rectangles { get; set; }

        public CommentPrimitiveSerializationInfo()
            : this(DEFAULT_ALPHA)
        { }

        public CommentPrimitiveSerializationInfo(byte alpha)
        {
            setDefaultValues(alpha);
        }

        /// <summary>
        /// Maps a Geometry message field by field; a null message or an empty Guid leaves the
        /// defaults from the parameterless constructor, Type None and alpha 255. Unlike the string
        /// constructor, no exception here is caught.
        /// </summary>
        public CommentPrimitiveSerializationInfo(Norvivio.Bl.Primitive.Geometry geometry)
            : this()
        {
            if (geometry == null)
                return;

            Guid = geometry.Guid.ToGuid();
            if (Guid == Guid.Empty)
                return;

            Alpha = (byte)geometry.Alpha;
            switch (geometry.Type)
            {
                case EPrimitiveType.PtNone:
                    Type = CommentPrimitiveType.None;
                    return;
                case EPrimitiveType.PtPoint:
                    Type = CommentPrimitiveType.Point;
                    // PointF.IsEmpty is true only when both X and Y are 0, so a point exactly at
                    // the origin is treated as no point.
                    Point = (PointF)geometry.Point;
                    if (Point.IsEmpty)
                    {
                        Type = CommentPrimitiveType.None;
                        return;
                    }
                    break;
                case EPrimitiveType.PtRectangle:
                    Type = CommentPrimitiveType.Rectangle;
                    Rectangles = new Dictionary<DateTime, RectangleF>();
                    // When Rectangles is null the dictionary stays empty and the check below
                    // demotes Type to None.
                    geometry.Rectangles?.Rectangles_.ForEach(addRectangle);
                    if (!Rectangles.Any())
                    {
                        Type = CommentPrimitiveType.None;
                        return;
                    }
                    break;
                case EPrimitiveType.PtRectangleMask:
                    Type = CommentPrimitiveType.RectangleMask;
                    Rectangles = new Dictionary<DateTime, RectangleF>();
                    geometry.RectangleMask.Rectangles_.ForEach(addRectangle);
                    if (!Rectangles.Any())
                    {
                        Type = CommentPrimitiveType.None;
                        return;
                    }
                    break;
                case EPrimitiveType.PtEllipse:
                    Type = CommentPrimitiveType.Ellipse;
                    Ellipses = new Dictionary<DateTime, EllipsF>();
                    geometry.Ellipses?.Ellipses_.ForEach(addEllips);
                    if (!Ellipses.Any())
                    {
                        Type = CommentPrimitiveType.None;
                        return;
                    }
                    break;
                case EPrimitiveType.PtEllipseMask:
                    Type = CommentPrimitiveType.EllipseMask;
                    Ellipses = new Dictionary<DateTime, EllipsF>();
                    geometry.EllipseMask.Ellipses_.ForEach(addEllips);
                    if (!Ellipses.Any())
                        Type = CommentPrimitiveType.None;
                    break;
            }
        }
        /// <summary>
        /// Timestamps are converted to local time only when they parse; otherwise whatever
        /// TryParseTimestamp left in time becomes the key as is. Rectangles with zero or negative
        /// width or height are skipped.
        /// </summary>
        private void addRectangle(Rectangle rectangle)
        {
            DateTime time;
            if (DateTimeExtensions.TryParseTimestamp(rectangle.Timestamp, out time))
                time = time.ToLocalTime();

            var rect = (RectangleF)rectangle.Rectangle_;
            if (!rect.IsEmpty)
                Rectangles.Add(time, rect);
        }
        /// <summary>
        /// Same rule as addRectangle, for ellipses; emptiness is decided by EllipsF.IsEmpty.
        /// </summary>
        private void addEllips(Ellipse ellipse)
        {
            DateTime time;
            if (DateTimeExtensions.TryParseTimestamp(ellipse.Timestamp, out time))
                time = time.ToLocalTime();

            var ellips = (EllipsF)ellipse.Ellipse_;
            if (!ellips.IsEmpty)
                Ellipses.Add(time, ellips);
        }

        /// <summary>
        /// Parses the layout written by GetSerializationString. For example
        /// "&lt;guid&gt;;Point;128;0.50;0.25" gives Alpha 128 and Point (0.5, 0.25). A string with
        /// fewer than three fields keeps the parsed Guid but leaves Type None, and an unknown type
        /// name also yields None.
        /// </summary>
        public CommentPrimitiveSerializationInfo(string serializationString)
            : this()
        {
            if (serializationString.IsNullOrEmpty())
                return;
            try
            {
                var splits = serializationString.Split(';');
                Guid = getGuidByString(splits[0]);
                if (Guid == Guid.Empty)
                    return;
                if (splits.Length < 3)
                {
                    Log.Debug("[CommentPrimitiveSerializationInfo]: Insufficient parameters for type in string \"{0}\".", serializationString);
                    return;
                }
                Type = getTypeByString(splits[1]);

                // A value outside 0–255 or non-numeric text, such as "300", falls back to 255.
                Alpha = getShortByString(splits[2], DEFAULT_ALPHA);

                // Type None needs no payload, so any further fields are ignored.
                if (Type == CommentPrimitiveType.None)
                    return;
                // Number of header fields (guid, type, alpha); the parsers use it as the index
                // offset where the shape groups begin.
                var countOfRequireArgs = 3;
                switch (Type)
                {
                    case CommentPrimitiveType.Point:
                        tryParsePoint(splits, serializationString);
                        break;
                    case CommentPrimitiveType.Rectangle:
                    case CommentPrimitiveType.RectangleMask:
                        tryParseRectangles(splits, serializationString, countOfRequireArgs);
                        break;
                    case CommentPrimitiveType.Ellipse:
                    case CommentPrimitiveType.EllipseMask:
                        tryParseEllipses(splits, serializationString, countOfRequireArgs);
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception, for example a repeated timestamp key or indexing past the end of
                // splits, resets Type, Alpha and Guid. Point and the dictionaries keep whatever
                // was assigned before the failure.
                Guard.RegisterException(e, "[CommentPrimitiveSerializationInfo]: Exception in constructor by serialization string " + serializationString);
                setDefaultValues(DEFAULT_ALPHA);
            }
        }

        /// <summary>
        /// Reads groups of five fields starting at index offset. Trace with offset 3 and eight
        /// fields: index starts at 2, reads splits[3] as the timestamp and splits[4..7] as x, y,
        /// width and height, then becomes 7 and the loop ends. A trailing group with fewer than
        /// five fields makes the indexing run past the array, and the string constructor catches
        /// the resulting exception.
        /// </summary>
        private void tryParseRectangles(string[] splits, string serializationString, int offset)
        {
            if (splits.Length - offset < RECTANGLEMASK_ARG_COUNT)
            {
                Log.Debug("[CommentPrimitiveSerializationInfo]: Insufficient parameters for rectangle primitive {0} in string \"{1}\".", Type, serializationString);
                Type = CommentPrimitiveType.None;
                return;
            }

            Rectangles = new Dictionary<DateTime, RectangleF>();
            for (var index = offset - 1; index < splits.Length - 1; index += 5)
            {
                var time = splits[index + 1].ParseTimestamp().ToLocalTime();
                var rect = new RectangleF(
                    getFloatByString(splits[index + 2]),
                    getFloatByString(splits[index + 3]),
                    getFloatByString(splits[index + 4]),
                    getFloatByString(splits[index + 5]));
                // An unparsable number turns into 0 via getFloatByString, so a bad width or height
                // gives an empty rectangle that is silently dropped.
                if (!rect.IsEmpty)
                    Rectangles.Add(time, rect);
            }
            // If every group was empty, the primitive counts as None.
            if (!Rectangles.Any())
                Type = CommentPrimitiveType.None;
        }

        /// <summary>
        /// Same group layout as tryParseRectangles, with the four numbers read as centre x, centre
        /// y, x radius and y radius.
        /// </summary>
        private void tryParseEllipses(string[] splits, string serializationString, int offset)
        {
            if (splits.Length - offset < ELLIPSEMASK_ARG_COUNT)
            {
                Log.Debug("[CommentPrimitiveSerializationInfo]: Insufficient parameters for ellipse mask primitive {0} in string \"{1}\".", Type, serializationString);
                Type = CommentPrimitiveType.None;
                return;
            }

            Ellipses = new Dictionary<DateTime, EllipsF>();
            for (var index = offset - 1; index < splits.Length - 1; index += 5)
            {
                var time = splits[index + 1].ParseTimestamp().ToLocalTime();
                var ellips = new EllipsF(new PointF(
                    getFloatByString(splits[index + 2]),
                    getFloatByString(splits[index + 3])),
                    getFloatByString(splits[index + 4]),
                    getFloatByString(splits[index + 5]));
                if (!ellips.IsEmpty)
                    Ellipses.Add(time, ellips);
            }
            if (!Ellipses.Any())
                Type = CommentPrimitiveType.None;
        }

        /// <summary>
        /// Only splits[3] and splits[4] are read; fields beyond the two coordinates are ignored.
        /// </summary>
        private void tryParsePoint(string[] splits, string serializationString)
        {
            if (splits.Length - 3 < POINT_ARG_COUNT)
            {
                Log.Debug("[CommentPrimitiveSerializationInfo]: Insufficient parameters for point primitive {0} in string \"{1}\".", Type, serializationString);
                Type = CommentPrimitiveType.None;
                return;
            }
            getPoint(splits[3], splits[4]);
        }

        /// <summary>
        /// Writes guid;type;alpha and then the payload. The Guid uses its default hyphenated form
        /// and Type its enum name, and the string constructor can read both back. Example: a Point
        /// at (0.5, 0.25) with alpha 128 gives "&lt;guid&gt;;Point;128;0.50;0.25". Point
        /// coordinates get two decimals and rectangle and ellipse numbers get three, so a round
        /// trip loses precision beyond that. Type None writes only the header.
        /// </summary>
        public string GetSerializationString()
        {
            var serialization = new StringBuilder();
            serialization.Append($"{Guid}");
            serialization.Append($";{Type}");
            serialization.Append($";{Alpha}");
            switch (Type)
            {
                case CommentPrimitiveType.Point:
                    addPoint(serialization, Point, 2);
                    break;
                case CommentPrimitiveType.Rectangle:
                case CommentPrimitiveType.RectangleMask:
                    addRects(serialization, Rectangles);
                    break;
                case CommentPrimitiveType.Ellipse:
                case CommentPrimitiveType.EllipseMask:
                    addEllipses(serialization, Ellipses);
                    break;
            }
            return serialization.ToString();
        }

        /// <summary>
        /// Each non-empty rectangle becomes one five-field group: timestamp, then x, y, width and
        /// height. A null or empty dictionary adds nothing, so the output has only the header.
        /// </summary>
        private void addRects(StringBuilder serialization, IDictionary<DateTime, RectangleF> rects)
        {
            if (rects == null || !rects.Any())
                return;
            rects.Where(rect => !rect.Value.IsEmpty)
                .ForEach(rect =>
                    {
                        addTime(serialization, rect.Key);
                        addRect(serialization, rect.Value);
                    }
                );
        }

        private void addEllipses(StringBuilder serialization, IDictionary<DateTime, EllipsF> ellipses)
        {
            if (ellipses == null || !ellipses.Any())
                return;
            ellipses.Where(ellips => !ellips.Value.IsEmpty)
                .ForEach(ellips =>
                    {
                        addTime(serialization, ellips.Key);
                        addEllips(serialization, ellips.Value);
                    }
                );
        }

        private void addRect(StringBuilder serialization, RectangleF rect)
        {
            if (rect.IsEmpty)
                return;
            addPoint(serialization, rect.Location, 3);
            addFloatValue(serialization, rect.Width, 3);
            addFloatValue(serialization, rect.Height, 3);
        }
        private void addEllips(StringBuilder serialization, EllipsF ellips)
        {
            if (ellips.IsEmpty)
                return;
            addPoint(serialization, ellips.Center, 3);
            addFloatValue(serialization, ellips.XRadius, 3);
            addFloatValue(serialization, ellips.YRadius, 3);
        }

        /// <summary>
        /// Keys are written through ToUtcTimestampMilliseconds; the string constructor reads them
        /// back with ParseTimestamp and converts them to local time.
        /// </summary>
        private void addTime(StringBuilder serialization, DateTime timeValue)
        {
            serialization.Append(";" + timeValue.ToUtcTimestampMilliseconds());
        }

        /// <summary>
        /// The default precision is 3, but GetSerializationString passes 2 for a standalone point.
        /// </summary>
        private void addPoint(StringBuilder serialization, PointF point, int precision = 3)
        {
            addFloatValue(serialization, point.X, precision);
            addFloatValue(serialization, point.Y, precision);
        }

        private void addFloatValue(StringBuilder serialization, float value, int precision = 3)
        {
            serialization.Append(";" + getStringByFloat(value, precision));
        }

        /// <summary>
        /// Resets only Type, Alpha and Guid. Point, Rectangles and Ellipses keep their values, so
        /// Type is the field that tells whether any of them is meaningful.
        /// </summary>
        private void setDefaultValues(byte alpha)
        {
            Type = CommentPrimitiveType.None;
            Alpha = alpha;
            Guid = Guid.Empty;
        }

        /// <summary>
        /// A parsed point at (0, 0) is treated as no point. This includes a point whose coordinates
        /// failed to parse and became 0.
        /// </summary>
        private void getPoint(string strX, string strY)
        {
            Point = new PointF(getFloatByString(strX), getFloatByString(strY));
            if (Point.IsEmpty)
                Type = CommentPrimitiveType.None;
        }

        /// <summary>
        /// Any failure returns Guid.Empty, which makes the string constructor stop early with Type
        /// None.
        /// </summary>
        private Guid getGuidByString(string str)
        {
            try
            {
                return new Guid(str);
            }
            catch (FormatException)
            {
                Log.Error("[CommentPrimitiveSerializationInfo]: Invalid guid format of string: " + str);
                return Guid.Empty;
            }
            catch (StackOverflowException)
            {
                Log.Error("[CommentPrimitiveSerializationInfo]: Invalid guid format(stackoverflow) of string: " + str);
                return Guid.Empty;
            }
            catch (Exception e)
            {
                Guard.RegisterException(e, "[CommentPrimitiveSerializationInfo]: Exception while parse string to guid " + str);
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Enum.Parse is case-sensitive here and also accepts numeric text; a name that matches no
        /// member throws and maps to None.
        /// </summary>
        private CommentPrimitiveType getTypeByString(string str)
        {
            try
            {
                return (CommentPrimitiveType)Enum.Parse(typeof(CommentPrimitiveType), str);
            }
            catch (Exception e)
            {
                Guard.RegisterException(e, "[CommentPrimitiveSerializationInfo]: Exception while parse string to primitive type " + str);
                return CommentPrimitiveType.None;
            }
        }

        /// <summary>
        /// Uses fixed-point formatting with the invariant culture. For example, 0.5f at precision 3
        /// becomes "0.500" with a period separator whatever the current locale, matching the
        /// invariant parse in getFloatByString.
        /// </summary>
        private string getStringByFloat(float value, int precision = 2)
        {
            return value.ToString("F" + precision, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns 0 for text that does not parse, so a bad coordinate becomes zero instead of
        /// failing the whole string.
        /// </summary>
        private float getFloatByString(string str)
        {
            float value;
            try
            {
                if (!float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    Log.Error("[CommentPrimitiveSerializationInfo]: Can't parse string \"{0}\" to float.", str);
                    return 0f;
                }
            }
            catch (Exception e)
            {
                Guard.RegisterException(e, "[CommentPrimitiveSerializationInfo]: Exception while parse string to float " + str);
                return 0f;
            }
            return value;
        }

        /// <summary>
        /// Parses an unsigned byte from 0 to 255; out-of-range, negative or non-numeric text
        /// returns defaultValue.
        /// </summary>
        private byte getShortByString(string str, byte defaultValue)
        {
            byte value;
            try
            {
                if (!byte.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    Log.Error("[CommentPrimitiveSerializationInfo]: Can't parse string \"{0}\" to short.", str);
                    return defaultValue;
                }
            }
            catch (Exception e)
            {
                Guard.RegisterException(e, "[CommentPrimitiveSerializationInfo]: Exception while parse string to short " + str);
                return defaultValue;
            }
            return value;
        }
    }
}
