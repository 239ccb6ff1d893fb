/*
 * Extends ProtocolEventGrid with a department id and name read from the same data record. The base
 * constructor runs first and reads its own columns, so the record must also carry DepartmentId and
 * DepartmentName.
 */
using System.Data;

namespace DRAREREX.Intellect.CommonPluginDataSource.Contracts
{
    public class ProtocolByDepartmentEventGrid : ProtocolEventGrid
    {
        public string DepartmentId { get; set; }
        public string DepartmentName { get; set; }

        public ProtocolByDepartmentEventGrid(IDataRecord dataRecord):base(dataRecord)
        {
            DepartmentId = dataRecord["DepartmentId"].ToString();
            DepartmentName = dataRecord["DepartmentName"].ToString();
        }
    }
}
