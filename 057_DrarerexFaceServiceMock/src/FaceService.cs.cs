/*
 * Exposes the face-service contract as one service instance, so every client call shares a single
 * DataProvider and its requests. Calls on one request look up its task by id and forward to it;
 * list, face-photo and metadata calls go straight to the provider. The parameterless constructor
 * used by the host fills the provider with generated mock faces.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Drarerex.FaceService.Contract;
using Drarerex.FaceService.Contract.FaceMetadata;
using Drarerex.FaceService.Contract.Options;


namespace Drarerex.FaceService.Mock
{

	/// <summary>
	/// InstanceContextMode.Single keeps this object, and the requests it stores, alive across all
	/// calls and sessions.
	/// </summary>
	[ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
	public class FaceService : IFaceService
	{
		private DataProvider _dataProvider;

		/// <summary>
		/// Uses the 3000 generated faces, a chunk size of 5 and a 30 ms timeout for every request
		/// task.
		/// </summary>
		public FaceService ()
			: this (MockFacesList.generateFaces (), 5, 30)
		{
		}

		/// <summary>
		/// Builds the camera descriptors from the faces' Protocol metadata.
		/// </summary>
		public FaceService (IEnumerable<Face> faces, int chunkSize, int timeoutMilliseconds)
			: this (faces, chunkSize, timeoutMilliseconds, DataProvider.GenerateSourceDescriptors (faces))
		{
		}

		public FaceService (IEnumerable<Face> faces, int chunkSize, int timeoutMilliseconds, IEnumerable<SourceDescriptor> sourceDescriptors)
		{
			_dataProvider = new DataProvider (faces, chunkSize, timeoutMilliseconds, sourceDescriptors);
		}

		public void Create (Request request)
		{
			Provider.Create (request);
		}

		public void Cancel (Guid requestId)
		{
			// Cancelling leaves the task registered; only Delete removes it.
			Provider.GetRequestTask (requestId).Cancel ();
		}

		public void Delete (Guid[] requestIds)
		{
			Provider.Delete (requestIds);
		}

		public void SetBookmark (Guid requestId, string[] tags, string comment)
		{
			Provider.GetRequestTask (requestId).SetBookmark (tags, comment);
		}

		public void DeleteBookmark (Guid requestId)
		{
			Provider.GetRequestTask (requestId).DeleteBookmark ();
		}

		public RequestStatus GetStatus (Guid requestId)
		{
			return Provider.GetRequestTask (requestId).GetStatus ();
		}

		public FacePhoto [] GetPhotos (Guid[] Uids)
		{
			return Provider.GetPhotos (Uids);
		}


		public RequestPage GetRequests (int pageIndex, int pageSize, RequestSortOptions sort, RequestFilterOptions filters)
		{
			return Provider.GetRequests (pageIndex, pageSize, sort, filters);
		}

		public FaceGetResponse GetFaces (Guid requestId, MetadataTypes [] requiredMetadata, int pageIndex, int pageSize, FaceSortOptions sort, FaceFilterOptions filter)
		{
			return Provider.GetRequestTask (requestId).GetFaces (requiredMetadata, pageIndex, pageSize, sort, filter);
		}

		public void SetMetadata (Guid faceId, Metadata metadata)
		{
			Provider.SetMetadata (faceId, metadata);
		}

		public void RemoveMetadata (Guid faceId, Guid metadataId)
		{
			Provider.RemoveMetadata (faceId, metadataId);
		}

		private DataProvider Provider
		{
			get { return _dataProvider; }
		}

		public SourceDescriptor[] GetSourceDescriptors ()
		{
			return _dataProvider.SourceDescriptors;
		}

	}
}
