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
            // Set through Database, which hands it to the ObjectContext once that is made: making it here would open
            // the database in the constructor, outside the callers' try.
            this.Database.CommandTimeout = Timeout;
        }
    }
}
