using System;
using System.Data.Linq.Mapping;

namespace DRAREREX.Reporting.FacePlugin.Caching
{
	// Row shapes of the cache procedures and function that FaceCacheDataContext calls; the column names must match
	// the procedures' result sets, since rows are mapped by name.

	public class sp_fpGetRequestResult
	{
		[Column(DbType = "UniqueIdentifier NOT NULL")] public Guid Id { get; set; }
		[Column(DbType = "DateTime NOT NULL")] public DateTime StartTime { get; set; }
		[Column(DbType = "Float NOT NULL")] public double Duration { get; set; }
		[Column(DbType = "DateTime NOT NULL")] public DateTime From { get; set; }
		[Column(DbType = "DateTime NOT NULL")] public DateTime To { get; set; }
		[Column(DbType = "UniqueIdentifier NOT NULL")] public Guid PhotoId { get; set; }
		[Column(DbType = "Float NOT NULL")] public double SimilarityThreshold { get; set; }
		[Column(DbType = "NVarChar(MAX)")] public string Cameras { get; set; }
		[Column(DbType = "NVarChar(MAX)")] public string Servers { get; set; }
	}

	public class sp_fpGetRequestsResult
	{
		[Column(DbType = "UniqueIdentifier NOT NULL")] public Guid Id { get; set; }
		[Column(DbType = "NVarChar(MAX)")] public string Author { get; set; }
		[Column(DbType = "DateTime")] public DateTime? StartTime { get; set; }
		[Column(DbType = "Float")] public double? Duration { get; set; }
		[Column(DbType = "NVarChar(MAX)")] public string Comment { get; set; }
		[Column(DbType = "NVarChar(MAX)")] public string Tags { get; set; }
		[Column(DbType = "DateTime NOT NULL")] public DateTime From { get; set; }
		[Column(DbType = "DateTime NOT NULL")] public DateTime To { get; set; }
		[Column(DbType = "UniqueIdentifier NOT NULL")] public Guid PhotoId { get; set; }
		[Column(DbType = "Float NOT NULL")] public double SimilarityThreshold { get; set; }
		[Column(DbType = "NVarChar(MAX)")] public string Cameras { get; set; }
		[Column(DbType = "NVarChar(MAX)")] public string Servers { get; set; }
	}

	public class sp_fpGetFacesResult
	{
		[Column(DbType = "BigInt")] public long? rowNumber { get; set; }
		[Column(DbType = "UniqueIdentifier NOT NULL")] public Guid Id { get; set; }
		[Column(DbType = "DateTime NOT NULL")] public DateTime Time { get; set; }
		[Column(DbType = "NVarChar(MAX)")] public string Camera { get; set; }
		[Column(DbType = "NVarChar(MAX)")] public string Categories { get; set; }
		[Column(DbType = "Float NOT NULL")] public double Similarity { get; set; }
		[Column(DbType = "UniqueIdentifier")] public Guid? PhotoId { get; set; }
		[Column(DbType = "NVarChar(512)")] public string Server { get; set; }
	}

	public class sp_fpGetRequestViewStatusResult
	{
		[Column(DbType = "Bit")] public bool? Completed { get; set; }
		[Column(DbType = "Int")] public int? FaceCount { get; set; }
	}

	public class fn_fpGetRequestStatusResult
	{
		[Column(DbType = "Int")] public int? State { get; set; }
		[Column(DbType = "Int")] public int? TotalFoundFaces { get; set; }
		[Column(DbType = "Int")] public int? CheckedFaces { get; set; }
		[Column(DbType = "Int")] public int? TotalFaces { get; set; }
		[Column(DbType = "Float")] public double? Duration { get; set; }
	}
}
