using System;
using System.IO;
using System.Reactive.Disposables;

using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Configuration
{
	/// <summary>
	/// base configuration manager
	/// </summary>
	public class BaseConfigurationManager: IDisposable
	{
		protected bool IsDisposed;
		private readonly CompositeDisposable _cleanup = new CompositeDisposable();

		/// <summary>
		/// ctor
		/// </summary>
		protected BaseConfigurationManager(ISystemConfigurationStorage storage, IUser currentUser)
		{
			ApplicationConfiguration = Guard.ArgumentNotNull(storage, "storage");
			CurrentUser = Guard.ArgumentNotNull(currentUser, "currentUser");
		}

		protected BaseConfigurationManager()
		{
		}

		/// <summary>
		/// event ConfigurationChanged
		/// </summary>
		public event DataEventHandler<ConfigurationSettingsGroup> ConfigurationChanged;

		/// <summary>
		/// Dispose objects
		/// </summary>
		public virtual void Dispose()
		{
			if (IsDisposed)
				return;

			_cleanup.Dispose();
			
			IsDisposed = true;
		}

		/// <summary>Adds an item to Disposable resources collection</summary>		
		protected void AddDisposable(IDisposable disposable)
		{
			if (IsDisposed)
				return;

			_cleanup.Add(disposable);
		}

		/// <summary>
		/// Log
		/// </summary>
		protected ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

		/// <summary>
		/// Current user
		/// </summary>
		public IUser CurrentUser { get; }

		/// <summary>
		/// Domain
		/// </summary>
		public string Domain => ApplicationConfiguration.Domain;

		/// <summary>
		/// Application configuration
		/// </summary>
		public ISystemConfigurationStorage ApplicationConfiguration { get; }

		/// <summary>
		/// Get personal section name by user name
		/// </summary>
		private string GetPersonalSectionNameByUserName(string sectionName, string userName)
		{
			return sectionName + "." + userName;
		}

		/// <summary>
		/// Get personal section name by user id
		/// </summary>
		private string GetPersonalSectionNameByUserId(string sectionName, Guid userId)
		{
			return string.Format("{0}.{1}", sectionName, userId);
		}
        
		/// <summary>
		/// Get value of the node by its name
		/// </summary>
		protected T GetNodeValue<T>(string nodeName, IUser user, 
			SerializationFormat format = SerializationFormat.BinaryFormatter)
		{
			var value = default(T);
			try
			{
				if (user != null)
				{
					string personal = GetPersonalSectionNameByUserId(nodeName, user.Sid);
					if (!ApplicationConfiguration.TryGetValue(personal, format, out value))
					{
						string personalByName = GetPersonalSectionNameByUserName(nodeName, user.Name);

						if (!ApplicationConfiguration.TryGetValue(personalByName, format, out value))
							Log.Info($"Cannot find node '{personalByName}' or '{personal}' in appconfig (probably, this is a first loading of configuration)");
					}
				}
				else
				{
					if (!ApplicationConfiguration.TryGetValue(nodeName, format, out value))
						Log.Info($"Cannot find node '{nodeName}' in appconfig (probably, this is a first loading of configuration)");
				}
			}
			catch(Exception ex)
			{
				Log.Error(ex, $"An exception occurred while loading configuration node '{nodeName}'");
			}

			return value;
		}

		/// <summary>
		/// Save node value
		/// </summary>
		protected void SaveNodeValue(string nodeName, IUser user, object value, bool saveSync = false, 
			SerializationFormat format = SerializationFormat.BinaryFormatter)
		{
			try
			{
				string path = user != null ? GetPersonalSectionNameByUserId(nodeName, user.Sid) : nodeName;
				var stream = value as Stream;
				if (stream != null)
				{
					//it's save only stream to the section, you shoul call the SaveAsync method further in this case
					ApplicationConfiguration.SaveNodeStream(path, stream, saveSync);
				}
				else
				{
					ApplicationConfiguration.SaveNodeValue(path, value, saveSync, serializationFormat: format);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "An exception occurred while saving configuration node '" + nodeName + "'");
			}
		}

		protected void PutNodeValue(SaveBatch saveBatch, string nodeName,
			IUser user, object value)
		{
			try
			{
				string path = user != null ? GetPersonalSectionNameByUserId(nodeName, user.Sid) : nodeName;
				var stream = value as Stream;
				if (stream != null)
				{	//it's save only stream to the section, you shoul call the SaveAsync method further in this case
					saveBatch.Put(path, stream);
				}
				else
				{
					saveBatch.Put(path, value);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "an exception occurred while saving configuration node '" + nodeName + "'");
			}
		}

		/// <summary>
		/// Configuration changed event
		/// </summary>
		/// <param name="foundGroup"></param>
		protected virtual void OnConfigurationChanged(ConfigurationSettingsGroup foundGroup)
		{
			CallHelper.AsyncMarshalToUiIfRequired(() => 
				CallHelper.Call(ConfigurationChanged, this, foundGroup)
			);
		}
	}
}
