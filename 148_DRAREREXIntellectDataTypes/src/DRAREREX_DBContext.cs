using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Data.Entity;
using DRAREREX.Logging;

namespace DRAREREX.Intellect.DataTypes
{
    public class DRAREREX_DBContext : DbContext
    {
        public DRAREREX_DBContext(string ConnectionString) : base(ConnectionString)
        {
            int Timeout;
            if (!String.IsNullOrEmpty(ConfigurationManager.AppSettings["CommandTimeout"]) && int.TryParse(ConfigurationManager.AppSettings["CommandTimeout"],out Timeout))
            {
                this.SetCommandTimeOut(Timeout);
            }
            else
            {
                this.SetCommandTimeOut(2000);
            }
        }
        
        /// <summary>
        /// Проверяет возможность подключения к базе
        /// </summary>
        /// <returns></returns>
        public bool TestConnection()
        {
            try 
	        {
                return this.Database.Exists();
                
	        }
	        catch (SqlException)
	        {
                return false;
	        }
        }

        /// <summary>
        /// Для асинхронных запросов (SaveChangesAsync и т.д.)
        /// </summary>
        /// <param name="Timeout"></param>
        public void SetCommandTimeOut(int Timeout)
        {
            var objContext = ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this).ObjectContext;
            objContext.CommandTimeout = Timeout;
        }
    }
}
