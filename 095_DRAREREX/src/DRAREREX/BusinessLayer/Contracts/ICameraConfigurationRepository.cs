/*
 * Stores camera configuration per camera name and domain. Managers are added as objects and
 * removed by domain name. Getters and setters cover archive queries, the selected query, overlay
 * text settings and fragment search settings. Saving is a separate step through the Save methods,
 * which split into general camera storage and client storage, alongside the two Contains checks
 * for those kinds of configuration.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts
{
	public partial interface ICameraConfigurationRepository : IDisposable
	{
		IEnumerable<ICameraConfigurationManager> CameraConfigurationManagers { get; }

		void Add(ICameraConfigurationManager manager);
		/// <summary>
		/// Two Remove overloads exist: this one takes only a domain name, while the one further
		/// down takes a camera name plus a domain.
		/// </summary>
		void Remove(string domainName);
		IQuery GetSelectedQuery(string camera, string domain);
		IOverlayTextSettings GetOverlayTextSettings(string cameraName, string domain);
		IFragmentsSearchSettings GetFragmentsSearchSettings(string cameraName, string domain);
		IEnumerable<IQuery> GetQueries(string cameraName, string domain);
		IDictionary<string, IEnumerable<IQuery>> GetAllQueries(string domain);
		void SetSelectedQuery(string cameraName, string domain, IQuery query);
		// The older mode switchers' (119 ArchiveSearchMode*Switcher): keeps the camera's fragment search settings.
		void SetFragmentsSearchSettings(string cameraName, string domain, IFragmentsSearchSettings settings);
		void SetOverlayTextSettings(string cameraName, string domain, IOverlayTextSettings settings);
		void SetQueries(string cameraName, string domain, IEnumerable<IQuery> query);
		bool ContainsClientConfiguration(string cameraName, string domain);
		bool ContainsGeneralConfiguration(string cameraName, string domain);
		void Remove(string cameraName, string domain);
		/// <summary>
		/// The handler receives a string payload with each overlay text change.
		/// </summary>
		event DataEventHandler<string> OverlayTextSettingsChanged;

		void SaveAsync(string domainName);

		void SaveCameraStorage();
		void SaveCameraClientStorageAsync(string domainName);
		void SaveCameraStorageAsync(string domainName);

		bool HasLocalPrivacyMasks();
		/// <summary>
		/// The bool result arrives asynchronously; HasLocalPrivacyMasks is a synchronous query.
		/// </summary>
		System.Threading.Tasks.Task<bool> MigratePrivacyMasksAsync();
	}
}
