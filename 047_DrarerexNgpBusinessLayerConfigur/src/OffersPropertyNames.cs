namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    /// <summary>
    /// The names of the trading-offer properties the units read and write (the field names of the offers).
    /// </summary>
    public static class OffersPropertyNames
    {
        public static class PropertyName
        {
            public const string ACCESS_POINT = "access_point";
            public const string FRIENDLY_NAME = "friendly_name";
            public const string FRIENDLY_ID = "friendly_id";
            public const string COMMENT = "comment";
            public const string ORIGIN = "origin";
            public const string MIME_TYPE = "mimetype";
            public const string PARENT_DETECTOR = "parent_detector";
            public const string EXTERNAL_RECOGNIZER_NAME = "external_recognizer_name";
        }
    }
}
