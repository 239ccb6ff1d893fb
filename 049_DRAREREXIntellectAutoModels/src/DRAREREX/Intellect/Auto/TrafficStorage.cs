using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using DRAREREX.Intellect.Auto.Models;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin.Code;
using Newtonsoft.Json;

namespace DRAREREX.Intellect.Auto
{
    /// <summary>
    /// Every method opens and disposes its own context, so no connection outlives a call.
    /// </summary>
    public partial class TrafficStorage
    {
        public List<Source> GetLanes()
        {
            using (var context = new DRAREREX_DBContext(DBSettings.DtDB))
            {
                // Both branches run through sp_executesql, so each query is compiled only when its
                // branch is taken. This lets the text mention DT_LINES.is_deleted on schemas that
                // lack that column without failing. Lane ids are cast to nvarchar to fill the
                // string Id.
                return context.Database.SqlQuery<Source>(@"IF EXISTS(SELECT 1 FROM sys.columns 
                                                                  WHERE Name = N'is_deleted'
                                                                  AND Object_ID = Object_ID(N'dbo.DT_LINES'))
                                                        EXEC sp_executesql N'select distinct cast(dl.line_id as nvarchar) as Id, ds.id as DetectorId from DT_LINES dl
                                                                             inner join dt_servers ds on ds.GUID = dt_id where dl.is_deleted=0'
                                                        ELSE
                                                        EXEC sp_executesql N'select distinct cast(dl.line_id as nvarchar) as Id, ds.id as DetectorId from DT_LINES dl
                                                                             inner join dt_servers ds on ds.GUID = dt_id'").ToList();
            }
        }
    }
}
