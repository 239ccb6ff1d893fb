/*
 * Holds attribute-name strings as compile-time constants so code can share one spelling for each;
 * some constants share the same text.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.Terms
{
    public static class PropertyAttributes
    {
        public const string name = "name";
        public const string id = "id";
        /// <summary>
        /// Defined as name, so it is also "name" and follows any change to name.
        /// </summary>
        public const string driverName = name;
        public const string version = "version";

        /// <summary>
        /// Differs from xmlType only by the "xsi:" prefix.
        /// </summary>
        public const string type = "xsi:type";
        public const string xmlType = "type";

        public const string defaultFlag = "default";
        /// <summary>
        /// Same text as defaultFlag, so either constant matches the same "default" attribute.
        /// </summary>
        public const string defaultValue = "default";
        public const string value = "value";

        public const string requiresReboot = "requiresReboot";
        public const string embedded = "embedded";

        public const string width = "width";
        public const string height = "height";

        public const string language = "lang";
        public const string source = "source";
        public const string translation = "translation";

        public const string minCount = "minCount";
        public const string defCount = "defCount";
        public const string maxCount = "maxCount";
        public const string required = "required";

        public const string extension = "extension";

        /// <summary>
        /// The member is eventId but its text is "event".
        /// </summary>
        public const string eventId = "event";
        public const string processingType = "processingType";

        public const string image = "image";
        public const string color = "color";
        public const string style = "style";
        public const string obsolete = "obsolete";
    }
}
