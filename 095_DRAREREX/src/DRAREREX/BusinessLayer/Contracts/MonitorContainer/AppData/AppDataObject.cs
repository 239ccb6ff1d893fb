/*
 * One record of an application data frame: a numeric id, a class-name tag and its named values.
 */
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData
{
    public class AppDataObject
    {
        public uint Id { get; set; }
        public string ClassName { get; set; }
        public Dictionary<string, object> Values { get; set; }
    }
}
