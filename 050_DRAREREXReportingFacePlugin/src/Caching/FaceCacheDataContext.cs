/*
 * Maps SQL Server stored procedures of the face cache, and one table-valued function, onto typed
 * C# methods through LINQ to SQL, together with two row classes that result sets are read into.
 * Each procedure wrapper passes its own MethodInfo and its arguments to ExecuteMethodCall, which
 * reads the Function and Parameter attributes to name the procedure and type every parameter.
 * Procedures without a result set return their integer return value, those with one return an
 * ISingleResult of a row class, and ref parameters are read back from output parameters after the
 * call. The attribute mapping is held in one static field that every instance shares unless a
 * constructor is handed a different MappingSource.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Reflection;
using System.Linq;
using System.Linq.Expressions;

namespace DRAREREX.Reporting.FacePlugin.Caching
{
	/// <summary>
	/// LINQ to SQL context that declares no tables: each public method besides the constructors
	/// maps to one stored procedure or database function named in its Function attribute.
	/// </summary>
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name = "ReportSystem")]
	public class FaceCacheDataContext : System.Data.Linq.DataContext
	{
		
		/// <summary>
		/// One AttributeMappingSource shared by all instances created through the constructors that
		/// take no MappingSource argument.
		/// </summary>
		private static MappingSource mappingSource = new AttributeMappingSource();
		
		/// <summary>
		/// Uses the ReportSystemConnectionString entry of the application settings as the
		/// connection string; the other constructors let the caller supply the connection instead.
		/// </summary>
		public FaceCacheDataContext() : 
				base(global::DRAREREX.Reporting.FacePlugin.Properties.Settings.Default.ReportSystemConnectionString, mappingSource)
		{
		}
		
		public FaceCacheDataContext(string connection) : 
				base(connection, mappingSource)
		{
		}
		
		/// <summary>
		/// Runs every call over a connection the caller already holds, instead of one opened from a
		/// string.
		/// </summary>
		public FaceCacheDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
		}
		
		/// <summary>
		/// The mappingSource parameter hides the static field of the same name, so this overload
		/// and the next use the caller's mapping and not the shared attribute mapping.
		/// </summary>
		public FaceCacheDataContext(string connection, MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
		public FaceCacheDataContext(System.Data.IDbConnection connection, MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
		/// <summary>
		/// Passes one face (face and photo ids, time, camera, categories, similarity) along with
		/// the request, server, filter hash and the time and data sort settings; camera and
		/// categories are plain NVarChar(MAX) strings, and a null Nullable argument reaches the
		/// procedure as a database NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpAddFace")]
		public int sp_fpAddFace([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> requestId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string server, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> filterHash, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> timeSortOrderDesc, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> dataSortCriterion, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> dataSortOrderDesc, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> faceUid, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> photoUid, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> time, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string camera, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string categories, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Float")] System.Nullable<double> similarity)
		{
			// GetCurrentMethod has to be called inside this very method so ExecuteMethodCall finds
			// this method's Function and Parameter attributes; the arguments are bound by
			// position, so their order must stay the same as the parameter list.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), requestId, server, filterHash, timeSortOrderDesc, dataSortCriterion, dataSortOrderDesc, faceUid, photoUid, time, camera, categories, similarity);
			// For a procedure without a result set, ReturnValue carries the procedure's integer
			// return code, unboxed here to int.
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Takes the same request, server, filter hash and sort group as sp_fpAddFace, plus a
		/// completed flag, and no face data.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpUpdateRequestViewStatus")]
		public int sp_fpUpdateRequestViewStatus([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> requestId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string server, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> filterHash, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> timeSortOrderDesc, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> dataSortCriterion, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> dataSortOrderDesc, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> completed)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), requestId, server, filterHash, timeSortOrderDesc, dataSortCriterion, dataSortOrderDesc, completed);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// The Parameter attribute pins the SQL parameter name to Id, the same name sp_fpGetPhoto
		/// uses; the image goes as a Binary mapped to VarBinary(MAX).
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpAddOrUpdatePhoto")]
		public int sp_fpAddOrUpdatePhoto([global::System.Data.Linq.Mapping.ParameterAttribute(Name="Id", DbType="UniqueIdentifier")] System.Nullable<System.Guid> id, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="VarBinary(MAX)")] System.Data.Linq.Binary image)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), id, image);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Writes request-level data with one sort flag and one sort criterion, unlike the
		/// face-level procedures that take separate time and data sort settings; cameras and tags
		/// are single strings, and duration is a Float.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpAddOrUpdateRequestInfo")]
		public int sp_fpAddOrUpdateRequestInfo([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> requestId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string server, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string author, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> filterHash, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> sortOrderDesc, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> sortCriterion, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> from, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> to, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Float")] System.Nullable<double> similarityThreshold, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string cameras, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> photoId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> startTime, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Float")] System.Nullable<double> duration, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string comment, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string tags)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), requestId, server, author, filterHash, sortOrderDesc, sortCriterion, from, to, similarityThreshold, cameras, photoId, startTime, duration, comment, tags);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// All server names travel in one NVarChar(MAX) string rather than as a table or list.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpAddServers")]
		public int sp_fpAddServers([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string servers)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), servers);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Single DateTime argument; passing null sends NULL for the time.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpClear")]
		public int sp_fpClear([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> time)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), time);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Takes the filter hash and the single sort pair but no server, unlike
		/// sp_fpGetRequestInfoViewStatus and sp_fpUpdateRequestInfoViewStatus, which add a server
		/// to the same group.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpClearRequests")]
		public int sp_fpClearRequests([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> filterHash, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> sortOrderDesc, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> sortCriterion)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), filterHash, sortOrderDesc, sortCriterion);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Takes no arguments, so only the context and the MethodInfo reach ExecuteMethodCall; the
		/// integer result is the procedure's return code.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpDeleteDB")]
		public int sp_fpDeleteDB()
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())));
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Returns the photo row lazily as an ISingleResult of sp_fpGetPhotoResult, which can be
		/// enumerated only once; columns are matched to the Id, Image and Server properties of that
		/// class.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpGetPhoto")]
		public ISingleResult<sp_fpGetPhotoResult> sp_fpGetPhoto([global::System.Data.Linq.Mapping.ParameterAttribute(Name="Id", DbType="UniqueIdentifier")] System.Nullable<System.Guid> id)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), id);
			return ((ISingleResult<sp_fpGetPhotoResult>)(result.ReturnValue));
		}
		
		/// <summary>
		/// Rows come back as sp_fpGetRequestInfoViewStatusResult, carrying a non-null Completed
		/// flag and a nullable RequestCount.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpGetRequestInfoViewStatus")]
		public ISingleResult<sp_fpGetRequestInfoViewStatusResult> sp_fpGetRequestInfoViewStatus([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string server, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> filterHash, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> sortOrderDesc, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> sortCriterion)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), server, filterHash, sortOrderDesc, sortCriterion);
			return ((ISingleResult<sp_fpGetRequestInfoViewStatusResult>)(result.ReturnValue));
		}
		
		/// <summary>
		/// Pages the request list; requestCount and completed are ref parameters, mapped as output
		/// parameters whose current values are also sent in.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpGetRequests")]
		public ISingleResult<sp_fpGetRequestsResult> sp_fpGetRequests([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> pageIndex, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> pageSize, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> filterHash, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> sortOrderDesc, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> sortCriterion, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] ref System.Nullable<int> requestCount, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] ref System.Nullable<bool> completed)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), pageIndex, pageSize, filterHash, sortOrderDesc, sortCriterion, requestCount, completed);
			// GetParameterValue takes the zero-based position in this method's own parameter list,
			// so 5 is requestCount and 6 is completed; adding, removing or reordering parameters
			// would make these reads pick the wrong values.
			requestCount = ((System.Nullable<int>)(result.GetParameterValue(5)));
			completed = ((System.Nullable<bool>)(result.GetParameterValue(6)));
			return ((ISingleResult<sp_fpGetRequestsResult>)(result.ReturnValue));
		}
		
		/// <summary>
		/// Reads the status rows for one request view, keyed by the same six arguments that
		/// sp_fpUpdateRequestViewStatus takes before its completed flag.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpGetRequestViewStatus")]
		public ISingleResult<sp_fpGetRequestViewStatusResult> sp_fpGetRequestViewStatus([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> requestId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string server, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> filterHash, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> timeSortOrderDesc, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> dataSortCriterion, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> dataSortOrderDesc)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), requestId, server, filterHash, timeSortOrderDesc, dataSortCriterion, dataSortOrderDesc);
			return ((ISingleResult<sp_fpGetRequestViewStatusResult>)(result.ReturnValue));
		}
		
		/// <summary>
		/// Passes only the face id and category id; this procedure and sp_fpSetCategory take no
		/// server argument.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpRemoveCategory")]
		public int sp_fpRemoveCategory([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> faceId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> category)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), faceId, category);
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpSetCategory")]
		public int sp_fpSetCategory([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> faceId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> category)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), faceId, category);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Request-list counterpart of sp_fpUpdateRequestViewStatus: a server, the filter hash, the
		/// single sort pair and the completed flag.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpUpdateRequestInfoViewStatus")]
		public int sp_fpUpdateRequestInfoViewStatus([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string server, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> filterHash, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> sortOrderDesc, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> sortCriterion, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> completed)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), server, filterHash, sortOrderDesc, sortCriterion, completed);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Takes the request, filter hash and face sort settings, the same group as sp_fpGetFaces
		/// without its paging and output parameters, and no server.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpClearRequestView")]
		public int sp_fpClearRequestView([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> requestId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> filterHash, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> timeSortOrderDesc, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> dataSortCriterion, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> dataSortOrderDesc)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), requestId, filterHash, timeSortOrderDesc, dataSortCriterion, dataSortOrderDesc);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// The comment and tags go as two NVarChar(MAX) strings; null for either is sent as NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpUpdateRequestBookmark")]
		public int sp_fpUpdateRequestBookmark([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> requestId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string comment, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string tags)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), requestId, comment, tags);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Request ids for deletion are packed into one NVarChar(MAX) string rather than sent as
		/// Guid parameters.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpDeleteRequests")]
		public int sp_fpDeleteRequests([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string requestIds)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), requestIds);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Pages the faces of one request view; cachingCompleted and faceCount are ref parameters
		/// that come back as output values alongside the page of sp_fpGetFacesResult rows.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpGetFaces")]
		public ISingleResult<sp_fpGetFacesResult> sp_fpGetFaces([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> requestId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> pageIndex, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> pageSize, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> filterHash, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> timeSortOrderDesc, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> dataSortCriterion, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] System.Nullable<bool> dataSortOrderDesc, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Bit")] ref System.Nullable<bool> cachingCompleted, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] ref System.Nullable<int> faceCount)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), requestId, pageIndex, pageSize, filterHash, timeSortOrderDesc, dataSortCriterion, dataSortOrderDesc, cachingCompleted, faceCount);
			// Positions 7 and 8 are cachingCompleted and faceCount in this method's parameter
			// list; these indexes have to follow any change to that list.
			cachingCompleted = ((System.Nullable<bool>)(result.GetParameterValue(7)));
			faceCount = ((System.Nullable<int>)(result.GetParameterValue(8)));
			return ((ISingleResult<sp_fpGetFacesResult>)(result.ReturnValue));
		}
		
		/// <summary>
		/// Reads one request by its id; the result is an ISingleResult of sp_fpGetRequestResult
		/// rows.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpGetRequest")]
		public ISingleResult<sp_fpGetRequestResult> sp_fpGetRequest([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> id)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), id);
			return ((ISingleResult<sp_fpGetRequestResult>)(result.ReturnValue));
		}
		
		/// <summary>
		/// Starts a request from its author, times, threshold, camera string, photo id and a
		/// servers string; unlike sp_fpAddOrUpdateRequestInfo it takes no single server, filter
		/// hash or sort argument.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpCreateRequest")]
		public int sp_fpCreateRequest([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> id, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string author, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> startTime, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> from, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> to, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Float")] System.Nullable<double> similarityThreshold, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string cameras, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> photoId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string servers)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), id, author, startTime, from, to, similarityThreshold, cameras, photoId, servers);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// IsComposable marks this as a database function rather than a procedure, so it can take
		/// part in larger LINQ queries.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.fn_fpGetRequestStatus", IsComposable=true)]
		public IQueryable<fn_fpGetRequestStatusResult> fn_fpGetRequestStatus([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> requestId)
		{
			// CreateMethodCallQuery only builds the query; the function runs when the result is
			// enumerated, and further LINQ operators on it are translated into the same SQL
			// statement.
			return this.CreateMethodCallQuery<fn_fpGetRequestStatusResult>(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), requestId);
		}
		
		/// <summary>
		/// Unlike sp_fpAddServers, which takes NVarChar(MAX), the servers argument here is typed
		/// NVarChar(256).
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpClearServerCache")]
		public int sp_fpClearServerCache([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(256)")] string servers)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), servers);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Camera ids are strings typed NVarChar(256), not Guids; the name is NVarChar(MAX).
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpAddOrUpdateCamera")]
		public int sp_fpAddOrUpdateCamera([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(256)")] string id, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string name)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), id, name);
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Sends progress figures for one request on one server: a state code as Int, found,
		/// checked and total face counts, the time of the last checked face and a duration.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_fpUpdateRequest")]
		public int sp_fpUpdateRequest([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="UniqueIdentifier")] System.Nullable<System.Guid> requestId, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="NVarChar(MAX)")] string server, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> state, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> totalFoundFaces, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> checkedFaces, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")] System.Nullable<int> totalFaces, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="DateTime")] System.Nullable<System.DateTime> lastCheckedFaceTime, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Float")] System.Nullable<double> duration)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), requestId, server, state, totalFoundFaces, checkedFaces, totalFaces, lastCheckedFaceTime, duration);
			return ((int)(result.ReturnValue));
		}
	}
	
	/// <summary>
	/// Row class that LINQ to SQL fills from each row of sp_fpGetPhoto, matching columns to the
	/// mapped properties by name.
	/// </summary>
	public class sp_fpGetPhotoResult
	{
		
		private System.Guid _Id;
		
		private System.Data.Linq.Binary _Image;
		
		private string _Server;
		
		public sp_fpGetPhotoResult()
		{
		}
		
		/// <summary>
		/// Storage names the backing field, so LINQ to SQL writes _Id directly when reading rows
		/// and skips the setter; the column is NOT NULL, hence a plain Guid.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// The comparison only skips assigning an equal value; nothing else happens on
				// change.
				if ((this._Id != value))
				{
					this._Id = value;
				}
			}
		}
		
		/// <summary>
		/// CanBeNull lets a row carry no image, leaving Image null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Image", DbType="VarBinary(MAX)", CanBeNull=true)]
		public System.Data.Linq.Binary Image
		{
			get
			{
				return this._Image;
			}
			set
			{
				if ((this._Image != value))
				{
					this._Image = value;
				}
			}
		}
		
		/// <summary>
		/// Server column sized NVarChar(512), mapped to a plain string.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Server", DbType="NVarChar(512)")]
		public string Server
		{
			get
			{
				return this._Server;
			}
			set
			{
				if ((this._Server != value))
				{
					this._Server = value;
				}
			}
		}
	}
	
	/// <summary>
	/// Row class for sp_fpGetRequestInfoViewStatus; its two columns match the completed and
	/// requestCount output parameters of sp_fpGetRequests by name and type.
	/// </summary>
	public class sp_fpGetRequestInfoViewStatusResult
	{
		
		private bool _Completed;
		
		private System.Nullable<int> _RequestCount;
		
		public sp_fpGetRequestInfoViewStatusResult()
		{
		}
		
		/// <summary>
		/// Bit NOT NULL maps to a non-nullable bool, so every row carries a definite flag.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Completed", DbType="Bit NOT NULL")]
		public bool Completed
		{
			get
			{
				return this._Completed;
			}
			set
			{
				if ((this._Completed != value))
				{
					this._Completed = value;
				}
			}
		}
		
		/// <summary>
		/// Int without NOT NULL maps to Nullable&lt;int&gt;, so a row can report no count.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RequestCount", DbType="Int")]
		public System.Nullable<int> RequestCount
		{
			get
			{
				return this._RequestCount;
			}
			set
			{
				if ((this._RequestCount != value))
				{
					this._RequestCount = value;
				}
			}
		}
	}
}
