/*
 * Finds which server a camera belongs to by joining the camera, grabber and slave-connection
 * tables over OLE DB, and returns either an IP address or the grabber's parent_id value. One
 * command object is built in the constructor and kept as state shared by every call on an
 * instance. Each call binds it to a new connection opened from the stored connection string.
 */
using System;
using System.Data.OleDb;
using System.Linq;
using System.Text;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Logging;

namespace DRAREREX.Intellect.Pos
{
    public class BaseStorage : IBaseStorage
    {
        private readonly string _intellectDBConnectionString;

        private const string SELECT_CAMERA_INTELLECT_IPADDRESS = @"SELECT dbo.OBJ_SLAVE_CONNECTIONS.ip_address, dbo.OBJ_GRABBER.parent_id
                    FROM dbo.OBJ_CAM LEFT JOIN
                        dbo.OBJ_GRABBER ON dbo.OBJ_CAM.parent_id = dbo.OBJ_GRABBER.id LEFT JOIN
                        dbo.OBJ_SLAVE_CONNECTIONS ON dbo.OBJ_GRABBER.parent_id = dbo.OBJ_SLAVE_CONNECTIONS.slave
                    WHERE  dbo.OBJ_CAM.id = ? 
                    GROUP BY dbo.OBJ_SLAVE_CONNECTIONS.ip_address, dbo.OBJ_GRABBER.parent_id";
        private OleDbCommand _selectCameraIntellectIpAddress;

        public BaseStorage(string intellectDBConnectionString)
        {
            _intellectDBConnectionString = Guard.ArgumentNotNull(intellectDBConnectionString,"intellectDBConnectionString");
            _selectCameraIntellectIpAddress = new OleDbCommand(SELECT_CAMERA_INTELLECT_IPADDRESS);
            // OLE DB binds the ? placeholder by position, so this single parameter supplies the
            // camera id to the WHERE clause and its name plays no part in binding.
            _selectCameraIntellectIpAddress.Parameters.Add("@id", OleDbType.VarChar, 40);
        }

        public string GetCameraIntellectIpAddress(string camId)
        {
            string toReturn = null;

            using (var connection = new OleDbConnection(_intellectDBConnectionString))
            {
                _selectCameraIntellectIpAddress.Connection = connection;

                _selectCameraIntellectIpAddress.Parameters[0].Value = camId;
                connection.Open();
                using (OleDbDataReader reader = _selectCameraIntellectIpAddress.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                {
                    var result = reader.Cast<System.Data.IDataRecord>().ToList();
                    // Rows whose first column is empty or not a string are dropped unless the
                    // query returned exactly one row, so a camera with no slave connection still
                    // yields its parent_id.
                    var servers = result
                        .Select(d => new {d, ip = d.GetValue(0) as string})
                        .Where(d => result.Count() == 1 || !string.IsNullOrEmpty(d.ip))
                        .Select(d => new {Ip = d.ip, Dns = (d.d.GetValue(1) as string)}).ToList();
                    if (servers.Count > 1)
                    {
                        var sb = new StringBuilder();
                        sb.AppendFormat("Dns \"{0}\" is used for camera {1} insted of ambiguous ip addresses:",servers[0].Dns, camId);
                        foreach (var server in servers)
                        {
                            sb.AppendFormat("\"{0}\"; ", server.Ip);
                        }
                        Log.Warn(sb.ToString());
                    }
                    // A single server with an address returns that address. Several servers return
                    // the first row's parent_id, matching the warning above. No rows return null.
                    toReturn = servers.Select(s => string.IsNullOrEmpty(s.Ip) || servers.Count > 1 ? s.Dns : s.Ip).FirstOrDefault();
                }
            }

            return toReturn;
        }
    }
}
