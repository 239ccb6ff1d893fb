/*
 * Implements ICacheProvider with members that each throw NotImplementedException as soon as they
 * are called, so the class keeps no state and never stores, returns or clears cached requests,
 * faces, photos, servers, cameras or bookmarks. Code that receives this provider through the
 * interface fails at its first cache call rather than seeing an empty cache.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Reporting.FacePlugin.Contract;
using DRAREREX.Reporting.FacePlugin.Models.Api;

namespace DRAREREX.Reporting.FacePlugin.Caching
{
	/// <summary>
	/// No fields and no constructor logic: an instance can be created and passed wherever an
	/// ICacheProvider is expected, and only a member call raises the exception.
	/// </summary>
	public class CacheProviderMock 
		: ICacheProvider
	{
		public void UpdateRequest(Guid requestUid, string server, RequestStatus status)
		{
			throw new NotImplementedException();
		}

		public RequestCacheStatus GetRequestCacheStatus(Guid requestUid, string server, FaceSortOptions sort, FaceFilterOptions filter)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// The request filter comes from the Drarerex.FaceService.Contract.Options namespace,
		/// written out in full; the same fully qualified type is taken by AddRequests, GetRequests
		/// and the Clear overload that takes request sort options.
		/// </summary>
		public HistoryCacheStatus GetHistoryCacheStatus(string server, RequestSortOptions sort, Drarerex.FaceService.Contract.Options.RequestFilterOptions filter)
		{
			throw new NotImplementedException();
		}

		public void AddFaces(Guid requestUid, string server, FaceSortOptions sort, FaceFilterOptions filter, Face[] faces)
		{
			throw new NotImplementedException();
		}

		public void AddPhotos(FacePhoto[] photos)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// The four Clear overloads differ only by parameters (a time, request sort and filter, a
		/// request with face sort and filter, or server names); overload resolution picks one, and
		/// each throws the same way.
		/// </summary>
		public void Clear(DateTime datetime)
		{
			throw new NotImplementedException();
		}

		public void Clear(RequestSortOptions sort, Drarerex.FaceService.Contract.Options.RequestFilterOptions filter)
		{
			throw new NotImplementedException();
		}

		public void Clear(Guid requestUid, FaceSortOptions sort, FaceFilterOptions filter)
		{
			throw new NotImplementedException();
		}

		public void Clear(string[] servers)
		{
			throw new NotImplementedException();
		}

		public void AddServers(string[] servers)
		{
			throw new NotImplementedException();
		}

		public void AddRequests(string server, RequestSortOptions sort, Drarerex.FaceService.Contract.Options.RequestFilterOptions filter, RequestInfo[] requests)
		{
			throw new NotImplementedException();
		}
		public void AddCameras(IEnumerable<Camera> cameras)
		{
			throw new NotImplementedException();
		}

		public void UpdateDatabase()
		{
			throw new NotImplementedException();
		}

		public FacePage GetFaces(Guid requestUid, int pageIndex, int pageSize, FaceSortOptions sort, Contract.FaceFilterOptions filter)
		{
			throw new NotImplementedException();
		}

		public void SetCategory(string server, Guid faceId, Guid categoryId)
		{
			throw new NotImplementedException();
		}

		public void RemoveCategory(string server, Guid faceId, Guid categoryId)
		{
			throw new NotImplementedException();
		}

		public FacePhoto GetPhoto(Guid photoUid)
		{
			throw new NotImplementedException();
		}

		public void AddPhoto(FacePhoto photo)
		{
			throw new NotImplementedException();
		}

		public void Create(RequestInfo request)
		{
			throw new NotImplementedException();
		}

		public RequestInfo GetRequest(Guid request)
		{
			throw new NotImplementedException();
		}

		public RequestPage GetRequests(int pageIndex, int pageSize, RequestSortOptions sort, Drarerex.FaceService.Contract.Options.RequestFilterOptions filter)
		{
			throw new NotImplementedException();
		}

		public void Delete(Guid[] requestIds)
		{
			throw new NotImplementedException();
		}

		public void SetBookmark(Guid request, string[] tags, string comment)
		{
			throw new NotImplementedException();
		}

		public void DeleteBookmark(Guid request)
		{
			throw new NotImplementedException();
		}
	}
}
