

/*
 * Holds an array of Protocol records, a separate integer total and a status string.
 */
namespace DRAREREX.Reporting.PeopleCounterPlugin.Classes
{
    public class FaceRecognizedResult
    {
        public Protocol[] Protocols { get; set; }

        public int ProtocolsTotal { get; set; }
        public string Status{ get; set; }
    }
}
