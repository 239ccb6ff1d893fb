/*
 * Three plain holders with no behaviour: one pairs an event Guid with a function number, one pairs
 * an event Guid with a pos_log_master_id Guid, and one pairs a scenario number with a
 * stored-procedure name.
 */
using System;
using System.Data.OleDb;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Logging;
using Json=Newtonsoft.Json.JsonConvert;

namespace DRAREREX.Intellect.Pos.AnalyzeScenarioTypes
{
    public class EvtIdAndFunc
    {
        public Guid Id { get; set; }
        public int FunctionNumber { get; set; }
    }

    public class EvtIdAndPM
    {
        public Guid EventId { get; set; }
        public Guid pos_log_master_id { get; set; }
    }

    public class ScenarioEvent
    {
        public int Number { get; set; }
        public string StoreProc { get; set; }
    }
}
