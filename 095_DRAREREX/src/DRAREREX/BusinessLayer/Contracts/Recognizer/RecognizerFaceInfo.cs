/*
 * Groups image data, metadata and a string into one object with settable properties.
 */
using Norvivio.Bl.Realtimerecognizer;

namespace DRAREREX.BusinessLayer.Contracts.Recognizer
{
    public class RecognizerFaceInfo
    {
        public Images DataImages { get; set; }
        public Meta DataMeta { get; set; }
        public string DataString { get; set; }
    }
}
