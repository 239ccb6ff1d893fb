#pragma warning disable 1591

namespace DRAREREX.Intellect.WorkTimeManagement.Data.MSSQL
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Reflection;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.OBJ_AM_USERS_ACCESS_TO_DEPARTMENTS")]
	public class AMUsersAccess_TO_Departments : DRAREREX.Intellect.WorkTimeManagement.Contracts.IUsersDepartments, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _user_login;
		
		private string _departments_id;
		
		public AMUsersAccess_TO_Departments()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="user_login", Storage="_user_login", DbType="NVarChar(40)", IsPrimaryKey=true)]
        public string UserLogin
		{
			get
			{
				return this._user_login;
			}
			set
			{
				if ((this._user_login != value))
				{
					this.SendPropertyChanging();
					this._user_login = value;
					this.SendPropertyChanged("UserLogin");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="departments_id", Storage="_departments_id", DbType="nVarChar(max)")]
        public string DepartmentsId
		{
			get
			{
				return this._departments_id;
			}
			set
			{
				if ((this._departments_id != value))
				{
					this.SendPropertyChanging();
					this._departments_id = value;
					this.SendPropertyChanged("DepartmentsId");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.OBJ_AM_USERS_ACCESS_TO_REPORTS")]
	public class AMUsersAccess_TO_Reports : DRAREREX.Intellect.WorkTimeManagement.Contracts.IUsersReports, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _user_login;
		
		private string _reports;
		
		public AMUsersAccess_TO_Reports()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="user_login", Storage="_user_login", DbType="NVarChar(40)", IsPrimaryKey=true)]
        public string UserLogin
		{
			get
			{
				return this._user_login;
			}
			set
			{
				if ((this._user_login != value))
				{
					this.SendPropertyChanging();
					this._user_login = value;
					this.SendPropertyChanged("UserLogin");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="reports", Storage="_reports", DbType="nVarChar(max)")]
        public string Reports
		{
			get
			{
				return this._reports;
			}
			set
			{
				if ((this._reports != value))
				{
					this.SendPropertyChanging();
					this._reports = value;
					this.SendPropertyChanged("Reports");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="Intellect")]
	public class WorkTimeDataContext : System.Data.Linq.DataContext
	{

		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();

		public WorkTimeDataContext() :
				base(global::DRAREREX.Intellect.WorkTimeManagement.Properties.Settings.Default.IntellectConnectionString, mappingSource)
		{
		}

		public WorkTimeDataContext(string connection) :
				base(connection, mappingSource)
		{
		}

		public WorkTimeDataContext(System.Data.IDbConnection connection) :
				base(connection, mappingSource)
		{
		}

		public WorkTimeDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
				base(connection, mappingSource)
		{
		}

		public WorkTimeDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
				base(connection, mappingSource)
		{
		}

		public System.Data.Linq.Table<Person> Persons
		{
			get
			{
				return this.GetTable<Person>();
			}
		}

		public System.Data.Linq.Table<Department> Departments
		{
			get
			{
				return this.GetTable<Department>();
			}
		}

		public System.Data.Linq.Table<Region> Regions
		{
			get
			{
				return this.GetTable<Region>();
			}
		}

		public System.Data.Linq.Table<AccessLevels> AccessLevels
		{
			get
			{
				return this.GetTable<AccessLevels>();
			}
		}
		
		public System.Data.Linq.Table<WTUsersAccess_TO_Departments> WTUsersDepartments
		{
			get
			{
				return this.GetTable<WTUsersAccess_TO_Departments>();
			}
		}
		
		public System.Data.Linq.Table<WTUsersAccess_TO_Reports> WTUsersReports
		{
			get
			{
				return this.GetTable<WTUsersAccess_TO_Reports>();
			}
		}
		
		public System.Data.Linq.Table<AMUsersAccess_TO_Departments> AMUsersDepartments
		{
			get
			{
				return this.GetTable<AMUsersAccess_TO_Departments>();
			}
		}
		
		public System.Data.Linq.Table<AMUsersAccess_TO_Reports> AMUsersReports
		{
			get
			{
				return this.GetTable<AMUsersAccess_TO_Reports>();
			}
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.wt_summary_report", IsComposable=true)]
		public IQueryable<wt_summary_reportResult> wt_summary_report([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(16)")] string person_id, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(16)")] string parent_id, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> startdate, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> enddate)
		{
			return this.CreateMethodCallQuery<wt_summary_reportResult>(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), person_id, parent_id, startdate, enddate);
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.wt_get_departments")]
        public ISingleResult<wt_get_departmentsResult> wt_get_departments([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(60)")] string login)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), login);
            return (ISingleResult<wt_get_departmentsResult>)(result.ReturnValue);
		}

        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.am_get_departments")]
        public ISingleResult<wt_get_departmentsResult> am_get_departments([global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "NVarChar(60)")] string login)
        {
            IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), login);
            return (ISingleResult<wt_get_departmentsResult>)(result.ReturnValue);
        }

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.wt2_get_readers_of_access")]
		public ISingleResult<wt2_get_readers_of_accessResult> wt2_get_readers_of_access()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())));
			return ((ISingleResult<wt2_get_readers_of_accessResult>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.wt2_get_intellect_users")]
		public ISingleResult<Person> wt2_get_intellect_users()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())));
			return ((ISingleResult<Person>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.wt2_get_intellect_slaves")]
		public ISingleResult<Slave> wt2_get_intellect_slaves()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())));
			return ((ISingleResult<Slave>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.wt2_get_events")]
		public ISingleResult<Events> wt2_get_events()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())));
			return ((ISingleResult<Events>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.wt2_get_post_personnel")]
		public ISingleResult<DRAREREX.Intellect.WorkTimeManagement.Contracts.PostPersonnel> wt2_get_post_personnel()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())));
			return ((ISingleResult<DRAREREX.Intellect.WorkTimeManagement.Contracts.PostPersonnel>)(result.ReturnValue));
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.wt2_get_react")]
		public ISingleResult<OperatorAction> wt2_get_react()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())));
			return ((ISingleResult<OperatorAction>)(result.ReturnValue));
		}
	}

    public class wt_summary_reportResult
    {

        private string _person_id;

        private string _person_firstname;

        private string _person_secondname;

        private string _person_middlename;

        private string _person_post;

        private string _department_name;

        private System.Nullable<System.DateTime> _date;

        private System.Nullable<System.DateTime> _time_enter;

        private System.Nullable<System.DateTime> _time_exit;

        private System.Nullable<int> _time_worked;

        private System.Nullable<int> _exit_count;

        private System.Nullable<int> _exit_duration;

        private string _document_name;

        private string _document_shortname;

        private System.Nullable<int> _time_scheduled;

        public wt_summary_reportResult()
        {
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_person_id", DbType = "NVarChar(16)")]
        public string person_id
        {
            get
            {
                return this._person_id;
            }
            set
            {
                if ((this._person_id != value))
                {
                    this._person_id = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_person_firstname", DbType = "NVarChar(255)")]
        public string person_firstname
        {
            get
            {
                return this._person_firstname;
            }
            set
            {
                if ((this._person_firstname != value))
                {
                    this._person_firstname = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_person_secondname", DbType = "NVarChar(255)")]
        public string person_secondname
        {
            get
            {
                return this._person_secondname;
            }
            set
            {
                if ((this._person_secondname != value))
                {
                    this._person_secondname = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_person_middlename", DbType = "NVarChar(255)")]
        public string person_middlename
        {
            get
            {
                return this._person_middlename;
            }
            set
            {
                if ((this._person_middlename != value))
                {
                    this._person_middlename = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_person_post", DbType = "NVarChar(255)")]
        public string person_post
        {
            get
            {
                return this._person_post;
            }
            set
            {
                if ((this._person_post != value))
                {
                    this._person_post = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_department_name", DbType = "NVarChar(255)")]
        public string department_name
        {
            get
            {
                return this._department_name;
            }
            set
            {
                if ((this._department_name != value))
                {
                    this._department_name = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_date", DbType = "DateTime")]
        public System.Nullable<System.DateTime> date
        {
            get
            {
                return this._date;
            }
            set
            {
                if ((this._date != value))
                {
                    this._date = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_time_enter", DbType = "DateTime")]
        public System.Nullable<System.DateTime> time_enter
        {
            get
            {
                return this._time_enter;
            }
            set
            {
                if ((this._time_enter != value))
                {
                    this._time_enter = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_time_exit", DbType = "DateTime")]
        public System.Nullable<System.DateTime> time_exit
        {
            get
            {
                return this._time_exit;
            }
            set
            {
                if ((this._time_exit != value))
                {
                    this._time_exit = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_time_worked", DbType = "Int")]
        public System.Nullable<int> time_worked
        {
            get
            {
                return this._time_worked;
            }
            set
            {
                if ((this._time_worked != value))
                {
                    this._time_worked = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_exit_count", DbType = "Int")]
        public System.Nullable<int> exit_count
        {
            get
            {
                return this._exit_count;
            }
            set
            {
                if ((this._exit_count != value))
                {
                    this._exit_count = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_exit_duration", DbType = "Int")]
        public System.Nullable<int> exit_duration
        {
            get
            {
                return this._exit_duration;
            }
            set
            {
                if ((this._exit_duration != value))
                {
                    this._exit_duration = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_document_name", DbType = "NVarChar(255)")]
        public string document_name
        {
            get
            {
                return this._document_name;
            }
            set
            {
                if ((this._document_name != value))
                {
                    this._document_name = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_document_shortname", DbType = "NVarChar(10)")]
        public string document_shortname
        {
            get
            {
                return this._document_shortname;
            }
            set
            {
                if ((this._document_shortname != value))
                {
                    this._document_shortname = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_time_scheduled", DbType = "Int")]
        public System.Nullable<int> time_scheduled
        {
            get
            {
                return this._time_scheduled;
            }
            set
            {
                if ((this._time_scheduled != value))
                {
                    this._time_scheduled = value;
                }
            }
        }
    }
}
#pragma warning restore 1591
