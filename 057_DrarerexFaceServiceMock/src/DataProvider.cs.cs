/*
 * Holds the mock service's shared state: the fixed face list, the registered request tasks and the
 * camera source descriptors. Request operations lock the task list and face operations lock the
 * face list, so calls from different threads see consistent collections. Create checks the
 * request's photo, rejects duplicate ids and wraps the request in a RequestTask; the other request
 * operations locate tasks by Uid and hand work to them. Face metadata edits swap in a new metadata
 * array for one face.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Drarerex.FaceService.Contract;
using Drarerex.FaceService.Contract.FaceExceptions;
using Drarerex.FaceService.Contract.Options;
using Drarerex.FaceService.Contract.RequestCriteria;
using Drarerex.FaceService.Utils;
using FaceMetadata = Drarerex.FaceService.Contract.FaceMetadata;

namespace Drarerex.FaceService.Mock
{
	internal class DataProvider
	{
		/// <summary>
		/// The descriptors are copied into an array and the faces into a new list, so later changes
		/// to the caller's sequences do not reach the provider.
		/// </summary>
		public DataProvider (IEnumerable<Face> faces, int chunkSize, int timeoutMilliseconds, IEnumerable<SourceDescriptor> sourceDescriptors)
		{
			_sourceDescriptors = sourceDescriptors.ToArray ();
			_chunkSize = chunkSize;
			_timeoutMilliseconds = timeoutMilliseconds;
			_faces = new List<Face> (faces);
		}

		/// <summary>
		/// Collects the distinct camera strings from the faces' Protocol metadata, sorts them and
		/// numbers them from zero, so the connection port and the display name follow that sort
		/// order; e.g. ten cameras give host:0 to host:9. A camera string that is not in Guid
		/// format makes new Guid throw.
		/// </summary>
		internal static IEnumerable<SourceDescriptor> GenerateSourceDescriptors (IEnumerable<Face> faces)
		{
			var host = ConfigurationManager.AppSettings ["VideoSourceServerOfFaceRecogniseMock"] ?? "localhost";
			return faces
			.Select (f => f.GetMetadata<FaceMetadata.Protocol> ().Camera)
			.Distinct ()
			.OrderBy (uid => uid)
			.Select ((uid, index) => new SourceDescriptor {
				Uid = new Guid (uid),
				ConnectionString = host + ":" + index,
				Name = string.Format ("Камера {0:000}", index)
			});
		}

		public void Create (Request request)
		{
			// The photo check runs before the lock, so a rejected request never touches the task
			// list.
			verify (request);
			lock (_requestTasks) {
				// проверяем на дублированный регистрационный номер
				if (_requestTasks.Any (t => t.Uid == request.Uid))
					throw new InvalidOperationException (string.Format ("Requset with Uid={0} already exists.", request.Uid));
				// создаем
				_requestTasks.Add (new RequestTask (request, this, _chunkSize, _timeoutMilliseconds));
			}
		}

		private void verify (Request request)
		{
			// Если картинка запроса равна 1 хомяку.
			var photo = request.GetCriterion<PhotoPattern> ();
			// Requests with no photo criterion, no value or an image of 30 bytes or less skip the
			// size check.
			if (photo == null || photo.Value == null || photo.Value.Image.Length <= 30)
				return;
			Image img = new Bitmap (new MemoryStream (photo.Value.Image));
			// Only an image of exactly this width and height is rejected, with a fault the client
			// receives.
			if (img.Width == 412 && img.Height == 438)
				throw new FaultException<RequestFault> (new RequestFault (), new FaultReason ("Хомякам запрещено!"));
		}

		public RequestTask GetRequestTask (Guid requestId)
		{
			lock (_requestTasks) {
				var requests = _requestTasks.Where (task => task.Uid == requestId);
				// Unknown ids raise KeyNotFoundException, which every per-request call in the
				// service passes on.
				if (!requests.Any ())
					throw new KeyNotFoundException (string.Format ("Requset with Uid={0} not found.", requestId));
				return requests.First ();
			}
		}

		public IEnumerable<Face> Faces
		{
			get { return _faces; }
		}

		internal void Delete (Guid[] requestIds)
		{
			lock (_requestTasks) {
				var requests = _requestTasks.Where (t => requestIds.Contains (t.Uid)).ToArray ();
				// All-or-nothing: if any id is missing nothing is removed. A duplicate id in
				// requestIds also makes the counts differ and throws, since each task is matched
				// once.
				if (requests.Count () != requestIds.Length)
					throw new KeyNotFoundException (
						string.Format ("One of the request {0} not found.", string.Join (",", requestIds.Select (r => r.ToString ()).ToArray ())));
				// Tasks are removed from the list first and only then cancelled, both under the
				// same lock.
				_requestTasks.RemoveAll (t => requestIds.Contains (t.Uid));
				foreach (var r in requests)
					r.Cancel ();
			}
		}

		internal FaceMetadata.FacePhoto[] GetPhotos (Guid[] Uids)
		{
			lock (_faces) {
				return _faces.Where (f => f.GetMetadata<FaceMetadata.FacePhoto> () != null && Uids.Contains (f.GetMetadata<FaceMetadata.FacePhoto> ().Uid))
				.Select (f => f.GetMetadata<FaceMetadata.FacePhoto> ())
				.ToArray ();
			}
		}

		/// <summary>
		/// The query is deferred, so filtering, sorting, counting and paging all run inside the
		/// lock. TotalCount is the filtered count before paging; e.g. pageIndex 2 and pageSize 10
		/// skip 20 tasks and return up to 10. A null sort is passed to GetOrderKey and sorted
		/// ascending.
		/// </summary>
		internal RequestPage GetRequests (int pageIndex, int pageSize, RequestSortOptions sort, RequestFilterOptions filters)
		{
			lock (_requestTasks) {
				// выбираем заявки по условиям поиска
				var query = _requestTasks.Where (r => r.IsMatch (filters));
				// применяем сортировку
				if (sort == null || sort.Order == SortOrder.Ascending)
					query = query.OrderBy (r => r.GetOrderKey (sort));
				else
					query = query.OrderByDescending (r => r.GetOrderKey (sort));
				// формируем результат
				return new RequestPage {
					TotalCount = query.Count (),
					Requests = query
					.Skip (pageIndex * pageSize)
					.Take (pageSize)
					.Select (t => t.GetRequest ())
					.ToArray ()
				};
			}
		}

		internal void SetMetadata (Guid faceId, Metadata metadata)
		{
			lock (_faces) {
				// Single throws if no face, or more than one face, has this id.
				var face = _faces.Single (f => f.Uid == faceId);
				// Any entry with the same metadata Uid is dropped and the new one added, so
				// setting acts as insert or replace.
				face.Metadata = face.Metadata.Where (m => m.Uid != metadata.Uid).Union (new[] { metadata }).ToArray ();
			}
		}

		internal void RemoveMetadata (Guid faceId, Guid metadataId)
		{
			lock (_faces) {
				var face = _faces.Single (f => f.Uid == faceId);
				face.Metadata = face.Metadata.Where (m => m.Uid != metadataId).ToArray ();
			}
		}

		private List<Face> _faces;
		private List<RequestTask> _requestTasks = new List<RequestTask> ();
		private int _chunkSize;
		private int _timeoutMilliseconds;

		internal SourceDescriptor[] SourceDescriptors
		{
			get { return _sourceDescriptors; }
		}

		SourceDescriptor[] _sourceDescriptors;
	}
}
