/*
 * Finds the network address to ask for an Intellect camera's video by querying the Intellect
 * database and comparing the results with the local host. Both constructors store the camera id
 * and run GetIntellectCameraIpAddress2 at once, so each instance holds a resolved IpAddress. The
 * static properties read application settings on every access, and some clamp the value to a fixed
 * range. CHECK_GATE and SELECT_GATE_ADRESS drive the lookup when WorkThroughGateway is set, and
 * SELECT_CAMERA_INTELLECT_IPADDRESS drives it otherwise.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Logging;

namespace DRAREREX.Reporting.Plugin.Helpers
{
    public class IntellectCamera
    {

		private static string SELECT_CAMERA_INTELLECT_IPADDRESS = 
				@"SELECT dbo.OBJ_SLAVE_CONNECTIONS.ip_address, dbo.OBJ_GRABBER.parent_id
                    FROM dbo.OBJ_CAM LEFT JOIN
                        dbo.OBJ_GRABBER ON dbo.OBJ_CAM.parent_id = dbo.OBJ_GRABBER.id LEFT JOIN
                        dbo.OBJ_SLAVE_CONNECTIONS ON dbo.OBJ_GRABBER.parent_id = dbo.OBJ_SLAVE_CONNECTIONS.slave
                    WHERE  dbo.OBJ_CAM.id = @p0 
                    GROUP BY dbo.OBJ_SLAVE_CONNECTIONS.ip_address, dbo.OBJ_GRABBER.parent_id";

		private static string SELECT_GATE_ADRESS =
				@"select osc.ip_address,  og.parent_id
            from (select * from OBJ_GATE_CAM where cam =@p0) ogc
            left join OBJ_GATE og on ogc.main_id = og.id
            left join OBJ_SLAVE_CONNECTIONS osc on osc.slave = og.parent_id
		            and @p1 = osc.main_id";
		private static string CHECK_GATE =
				@"select top 1 *
            from (select * from OBJ_GATE_CAM where cam =@p0) ogc
            left join OBJ_GATE og on ogc.main_id = og.id
            where og.parent_id = @p1";
        /// <summary>
        /// Row shape for both address queries; ip_address can be null because of the left joins,
        /// and parent_id is used as a host name.
        /// </summary>
        public class CamInfo
        {
            public string ip_address { get; set; }
			public string parent_id { get; set; }

        }

		public class GateCam
		{
			public string arch { get; set; }
			public string cam { get; set; }
			public string cfps { get; set; }
			public int? compression { get; set; }
			public string compressor { get; set; }
			public string fps { get; set; }
			public string gate { get; set; }
			public Guid guid { get; set; }
			public string main_id { get; set; }
			public string stream_archive { get; set; }
			public string drives { get; set; }
			public int? flags { get; set; }
			public string id { get; set; }
			public string name { get; set; }
			public string parent_id { get; set; }
			public int? rec_flags { get; set; }
		}

        public int CameraID { get; set; }

        public string IpAddress { get; set; }

        /// <summary>
        /// A missing key yields -1, but a present non-numeric value yields 0 because TryParse sets
        /// n to 0 on failure.
        /// </summary>
        public static int Compression
        {
            get
            {
                int n = -1;
                Int32.TryParse(ConfigurationManager.AppSettings["IntellectVideoCompression"] ?? "-1", out n);
                return n;
            }
        }

        public static string Login
        {
            get { return ConfigurationManager.AppSettings["IntellectLogin"] ?? ""; }
        }

        public static string Password
        {
            get { return ConfigurationManager.AppSettings["IntellectPassword"] ?? ""; }
        }

        public static string ArchPassword
        {
            get { return ConfigurationManager.AppSettings["IntellectArchivePassword"] ?? ""; }
        }

        public static int ConnectionParam
        {
            // Only the exact lowercase text "true" gives 2; anything else, including "True", gives
            // 0.
            get { return (ConfigurationManager.AppSettings["WorkThroughGateway"] ?? "") == "true" ? 2 : 0; }
        }

        public static int CamMonitorShift
        {
            get
            {
                int n = 0;
                Int32.TryParse(ConfigurationManager.AppSettings["CamMonitorShift"] ?? "0", out n);
                // Clamped to -5000..5000, e.g. 8000 becomes 5000; text that doesn't parse gives 0.
                if (n < -5000)
                    n = -5000;
                else if (n > 5000)
                    n = 5000;

                return n;
            }
        }

        public static int StreamNumber
        {
            get
            {
                int n = 0;
                Int32.TryParse(ConfigurationManager.AppSettings["IntellectVideoStreamNumber"] ?? "0", out n);
                // Clamped to 0..4, e.g. -1 becomes 0 and 7 becomes 4.
                n = Math.Min(Math.Max(0, n), 4);
                return n;
            }
        }

        public IntellectCamera(int camId, string requestIp)
        {
            CameraID = camId;
            IpAddress = GetIntellectCameraIpAddress2(camId.ToString(), requestIp);
        }

		public IntellectCamera(string camId, string requestIp)
		{
			// Convert.ToInt32 throws FormatException for non-numeric text and gives 0 for null.
			CameraID = Convert.ToInt32(camId);
			IpAddress = GetIntellectCameraIpAddress2(camId, requestIp);
		}

        /// <summary>
        /// Возвращает IP адрес указанной камеры
        /// </summary>
        /// <param name="camId">ID камеры, для которой нужно получить настройки</param>
        /// <param name="requestIp">IP нашего клиента для которого мы работаем</param>
        /// <returns></returns>
        public static string GetIntellectCameraIpAddress2(string camId, string requestIp)
        {
			//4.9.2015 Теперь используем шлюзы, так что упрощаем работу, если используем шлюзы, то сначала проверяем, может ли шлюз отдавать настройки камер, 
			//если нет, то работаем по старому, если да - возвращаем запрошенный IP
			Log.Info("GetIntellectCameraIpAddress: camId=" + camId);

			bool workThroughGateway = Convert.ToBoolean(ConfigurationManager.AppSettings["WorkThroughGateway"] ?? "");

		// Disposed in the finally block, so every return path releases it.
		var dbContext = new DRAREREX_DBContext(DBSettings.IntellectDB);
		try
		{
			string selectStr;
			object[] queryParams;

			if (workThroughGateway)
			{
				selectStr = CHECK_GATE;
				// SELECT_GATE_ADRESS below reuses this array, so the host name stays bound to @p1
				// there too.
				queryParams = new object[] { camId, Dns.GetHostName() };

				{
					var gateCams = dbContext.Database.SqlQuery<GateCam>(
							selectStr, queryParams).SingleOrDefault();

					// A match means this gateway serves the camera, so the caller's own address is
					// returned without further lookup.
					if (gateCams != null)
					{
						//для этой камеры данный шлюз умеет отдавать настройки
						return requestIp;
					}
				}
				selectStr = SELECT_GATE_ADRESS;
			}
			else
			{
				selectStr = SELECT_CAMERA_INTELLECT_IPADDRESS;
				queryParams = new object[] { camId };
			}

			
			var camsQuery = dbContext.Database.SqlQuery<CamInfo>(
				selectStr, queryParams);
			var cams = camsQuery.ToList();

			var servers =
				cams
					.Select(d => new {d, Ip = d.ip_address})
					.Where(d => cams.Count() == 1 || !string.IsNullOrEmpty(d.Ip))
					.Select(d => new {Ip = d.Ip, Dns = d.d.parent_id}).ToList();

			// Several remaining rows are ambiguous; the warning lists their addresses, and the
			// return below falls back to the first row's parent_id.
			if (servers.Count > 1)
			{
				var b = new StringBuilder();
				b.AppendFormat("Dns \"{0}\" is used for camera {1} insted of ambiguous ip addresses:", servers[0].Dns,
					camId);
				foreach (var x in servers)
				{
					b.AppendFormat("\"{0}\"; ", x.Ip);
				}

				Log.Warn(b.ToString());
			}

			// requestHost is non-null only when requestIp is one of this machine's own addresses.
			var hostIps = Dns.GetHostAddresses(Dns.GetHostName()).Select(s => s.ToString());

                string requestHost = hostIps.FirstOrDefault(i => i == requestIp);
			var hostName = Dns.GetHostName().ToUpper();

                // Returns requestIp when the request reached this machine and some row names this
                // host as parent, compared case-insensitively.
                if (requestHost != null && servers.Count > 0 && servers.Any(f=> f.Dns.ToUpper() == hostName))
			{
				Log.Debug("Return requestHost");

				return requestHost;
			}

                Log.Debug("Return IP from DB:" +
                          servers.Select(s => (string.IsNullOrEmpty(s.Ip) || servers.Count > 1) ? s.Dns : s.Ip)
                                 .FirstOrDefault());

			// One server with a non-empty IP returns that IP; an empty IP or several servers
			// returns the first parent_id instead; no rows returns null.
			return servers.Select(s => (string.IsNullOrEmpty(s.Ip)  || servers.Count > 1) ? s.Dns : s.Ip).FirstOrDefault();
		}
		finally {
			
			if(dbContext!=null) ((IDisposable)dbContext).Dispose();
		}
        }
    }
}
