/*
 * Implements the proxy interface over an in-memory FaceService seeded with generated faces, with
 * no connection handling. Results pass through the same Mapper calls as the real proxy, so page,
 * photo and status shapes match. IsAlive is fixed at true, and Dispose only raises Disposing.
 */
using System;
using System.Collections.Generic;
using Drarerex.FaceService.Contract;
using DRAREREX.Reporting.FacePlugin.Contract;
using Drarerex.FaceService.Mock;
using DRAREREX.Logging;
using DRAREREX.Reporting.FacePlugin.Mapping;
using Drarerex.FaceService.Contract.FaceMetadata;
using DRAREREX.Reporting.FacePlugin.Models.Api;
using FacePhoto = DRAREREX.Reporting.FacePlugin.Contract.FacePhoto;
using RequestStatus = DRAREREX.Reporting.FacePlugin.Contract.RequestStatus;
using RequestPage = DRAREREX.Reporting.FacePlugin.Models.Api.RequestPage;
using Face = Drarerex.FaceService.Contract.Face;

namespace DRAREREX.Reporting.FacePlugin.Models
{
	public class FaceServiceProxyMock : IFaceServiceProxy
	{
		public event EventHandler Disconnected = (b, c) => { };
		public event EventHandler Connected = (b, c) => { };
		public event EventHandler Disposing = (b, c) => { };

		#region Example data generation

		/// <summary>
		/// Builds 256 faces. Each one has a profile, a protocol and a one-byte photo, all keyed by
		/// the loop index. For example, i = 17 gives LastName "17", a protocol time of 1970-01-01
		/// 00:00:17, a camera suffix of 000000000001 (17 % 16 = 1) and an image byte of 17.
		/// </summary>
		static List<Face> generateFaces()
		{
			var begin = new DateTime(1970, 1, 1);
			var list = new List<Face>();
			for (int i = 0; i < 256; ++i)
			{
				list.Add(new Face()
				{
					Uid = Guid.NewGuid(),
					Metadata = new Metadata[]
					{
						new UserProfile() { Uid = Guid.NewGuid(), FirstName="Иван", LastName = i.ToString() },
						new Protocol() { Uid = Guid.NewGuid(), Time = begin.AddSeconds(i), Camera=string.Format("AAAAAAAA-BBBB-CCCC-DDEF-{0:000000000000}", i%16) },
						new Drarerex.FaceService.Contract.FaceMetadata.FacePhoto(){Uid = Guid.NewGuid(), Image = new[]{ Convert.ToByte(i % 256) }}
					}
				});
			}
			return list;
		}

		#endregion

		IFaceService _svc;

		public FaceServiceProxyMock(string name, string config)
		{
			Name = name;
			FaceServiceEndpointConfig = config;
			// Each instance generates its own faces with fresh Guids, so ids differ between
			// instances.
			_svc = new FaceService(generateFaces(), 10, 10);
		}

		#region IFaceServiceProxy members

		public string Name { get; set; }
		public string FaceServiceEndpointConfig { get; set; }

		public FacePage GetFaces(Guid requestUid, int pageIndex, int pageSize, FaceSortOptions sort, FaceFilterOptions filter)
		{
			var _sort = Mapper.GetFaceSort(sort);
			var _filter = Mapper.GetFaceFilter(filter);
			var response = _svc.GetFaces(requestUid, Mapper.GetRequredMetadata(), pageIndex, pageSize, _sort, _filter);
			return Mapper.GetFacePage(pageIndex, response);
		}

		public FacePhoto[] GetPhotos(Guid[] Uids)
		{
			var lst = new List<FacePhoto>();
			foreach (var i in _svc.GetPhotos(Uids))
			{
				// Photos are tagged with this instance's Name, as in the real proxy.
				lst.Add(new FacePhoto() { Uid = i.Uid, Server = Name, Image = i.Image });
			}
			return lst.ToArray();
		}

		public void Create(RequestInfo requestInfo, FacePhoto photo)
		{
			var req = Mapper.GetRequest(requestInfo, photo.Image);
			_svc.Create(req);
		}

		public void Cancel(Guid requestId)
		{
			_svc.Cancel(requestId);
		}

		public RequestStatus GetStatus(Guid requestId)
		{
			var status = _svc.GetStatus(requestId);
			return Mapper.GetStatus(status);
		}

		public void SetCategory(string server, Guid faceId, Guid categoryId)
		{
			throw new NotImplementedException();
		}

		public void RemoveCategory(string server, Guid faceId, Guid categoryId)
		{
			throw new NotImplementedException();
		}

		#endregion

		/// <summary>
		/// There is no connection, so availability never changes and Connected and Disconnected are
		/// never raised.
		/// </summary>
		public bool IsAlive { get { return true; } }

		/// <summary>
		/// There is nothing to release; only the Disposing notification is raised.
		/// </summary>
		public void Dispose()
		{
			Disposing(this, EventArgs.Empty);
		}

		public RequestPage GetRequests(int pageIndex, int pageSize, RequestSortOptions sort, Drarerex.FaceService.Contract.Options.RequestFilterOptions filter)
		{
			throw new NotImplementedException();
		}


		public SourceDescriptor[] GetSourceDescriptors()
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
