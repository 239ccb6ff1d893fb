using System.Diagnostics.CodeAnalysis;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Configuration
{
	public class CameraConfigurationManager : BaseConfigurationManager, ICameraConfigurationManager
	{
		private const string CAMERA_CLIENT_STORAGE_SECTION_NAME = "CriteriaStorage";
		private const string CAMERA_STORAGE_SECTION_NAME = "CameraStorage.Common";

		private readonly ICameraClientConfigurationStorage _cameraClientStorage;
		private readonly ICameraConfigurationStorage _cameraStorage;


		public CameraConfigurationManager(ISystemConfigurationStorage storage, IUser currentUser)
			: base(storage, currentUser)
		{
			_cameraStorage = loadCameraConfiguration();
			_cameraClientStorage = loadCameraClientConfiguration(CurrentUser);
		}

		public override void Dispose()
		{
			if (IsDisposed)
				return;
			
			base.Dispose();
		}

		public ICameraClientConfigurationStorage GetClientStorage()
		{
			return _cameraClientStorage;
		}

		public ICameraConfigurationStorage GetCameraStorage()
		{
			return _cameraStorage;
		}

		public void SaveAsync()
		{
			SaveBatch saveBatch = beginSave();
			
			ApplicationConfiguration.SaveBatchAsync(saveBatch);
			_cameraStorage.IsModified = false;
		}

		private SaveBatch beginSave()
		{	//begin save the triDB all triplets including personalized
			var batch = ApplicationConfiguration.BeginSave();

			_cameraClientStorage.Revision = incrementRevision(_cameraClientStorage.Revision);
			PutNodeValue(batch, CAMERA_CLIENT_STORAGE_SECTION_NAME, CurrentUser, _cameraClientStorage);
			
			if (_cameraStorage.IsModified)
			{
				_cameraStorage.Revision = incrementRevision(_cameraStorage.Revision);
				PutNodeValue(batch, CAMERA_STORAGE_SECTION_NAME, null, _cameraStorage);
			}

			return batch;
		}

		public void SaveCameraClientStorageAsync()
		{
			SaveCameraClientStorage(_cameraClientStorage, CurrentUser, saveSync: false);
		}
		
		/// <summary>
		/// save camera client configuration to triplets in triDB, section 'CriteriaStorage'.
		/// if user is null, save configuration as common
		/// if user isn't null, save configuration with 'CriteriaStorage.UserId' section name
		/// </summary>
		/// <param name="criteriaStorage">storage, what need to save</param>
		/// <param name="user">user</param>
		/// <param name="saveSync">save synchronously or asynchronously</param>
		public void SaveCameraClientStorage(ICameraClientConfigurationStorage criteriaStorage, IUser user, bool saveSync = false)
		{
			criteriaStorage.Revision = incrementRevision(criteriaStorage.Revision);
			SaveNodeValue(CAMERA_CLIENT_STORAGE_SECTION_NAME, user, criteriaStorage, saveSync:saveSync, format: SerializationFormat.XmlFormatter);
		}

		public void SaveCameraStorageAsync()
		{
			saveCameraStorage(false);
		}

		/// <summary>
		/// save camera configuration to triplets in triDB, section 'CameraStorage' synchronously.
		/// </summary>
		public void SaveCameraStorage()
		{
			saveCameraStorage(true);
		}

		/// <summary>
		/// save to triplets in triDB, section 'CameraStorage'
		/// </summary>
		/// <param name="sync">save synchronously or asynchronously</param>
		private void saveCameraStorage(bool sync)
		{
			if (!_cameraStorage.IsModified)
				return;
		
			_cameraStorage.Revision = incrementRevision(_cameraStorage.Revision);
			SaveNodeValue(CAMERA_STORAGE_SECTION_NAME, null, _cameraStorage, saveSync:sync, format: SerializationFormat.XmlFormatter);

			_cameraStorage.IsModified = false;//save storage after every edit, so reset the modified flag.
		}


		/// <summary>
		/// if user is null, load configuration as common
		/// if user isn't null, and load queries for user it will be either not assigned any query for chosen cameras or loaded queries
		/// </summary>
		/// <param name="user">who use the system</param>
		private ICameraClientConfigurationStorage loadCameraClientConfiguration(IUser user)
		{
			return GetNodeValue<CameraClientConfigurationStorage>(CAMERA_CLIENT_STORAGE_SECTION_NAME, user, SerializationFormat.XmlFormatter) ??
				   GetNodeValue<CameraClientConfigurationStorage>(CAMERA_CLIENT_STORAGE_SECTION_NAME, user) ??
			       new CameraClientConfigurationStorage();
		}

		/// <summary>
		/// load configuration of cameras system as whole
		/// </summary>
		private CameraConfigurationStorage loadCameraConfiguration()
		{
			return GetNodeValue<CameraConfigurationStorage>(CAMERA_STORAGE_SECTION_NAME, null, SerializationFormat.XmlFormatter) ??
				   GetNodeValue<CameraConfigurationStorage>(CAMERA_STORAGE_SECTION_NAME, null) ??
			       new CameraConfigurationStorage();
		}

		private long incrementRevision(long revision)
		{
			if (revision < long.MaxValue)
			{
				revision++;
			}
			else
			{
				revision = 0;
			}

			return revision;
		}
	}
}
