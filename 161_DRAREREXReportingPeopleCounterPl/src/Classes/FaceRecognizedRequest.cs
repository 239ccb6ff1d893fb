/*
 * Extends the inherited face-analytics request with four integer fields: onlineRefresh, page,
 * pageSize and a minimum similarity threshold, sim_min.
 */
using System.Web.Script.Serialization;

namespace DRAREREX.Reporting.PeopleCounterPlugin.Classes
{
    public class FaceRecognizedRequest : DRAREREX.Intellect.Analytics.Contract.FaceAnalitycByTimeRequest
    {
        public int onlineRefresh { get; set; }
        public int page { get; set; }
        public int pageSize { get; set; }
        public int sim_min { get; set; }
    }
}
