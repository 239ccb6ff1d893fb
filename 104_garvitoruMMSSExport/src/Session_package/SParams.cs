/*
 * Describes a CORBA IDL struct for IIOP.NET that bundles session settings: a mode flag, a file
 * name, an end time, a wait value, an array of endpoints, size and compression numbers, and codec
 * and subtitle strings, marshalled field by field in a fixed order.
 */
namespace garvito.ru.MMSS.Export.Session_package
{
	using System;
	using System.Runtime.InteropServices;
	using Ch.Elca.Iiop.Idl;

	#region SParams
	/// <summary>
	/// The fields are marshalled in the order of their ExplicitSerializationOrderNr numbers, so the
	/// auto memory layout does not affect the wire format.
	/// </summary>
	[Serializable]
	[StructLayout(LayoutKind.Auto)]
	[IdlStruct]
	[ExplicitSerializationOrdered]
	[RepositoryID("IDL:garvito.ru/MMSS/Export/Session/SParams:1.0")]
	public struct SParams : IIdlEntity
	{
		[ExplicitSerializationOrderNr(0)]
		public Boolean StreamMode;
		/// <summary>
		/// WideChar(true) sends this field as an IDL wstring; fields marked WideChar(false) go as
		/// narrow strings.
		/// </summary>
		[ExplicitSerializationOrderNr(1)]
		[WideChar(true)]
		[StringValue]
		public string FileName;
		[ExplicitSerializationOrderNr(2)]
		[WideChar(false)]
		[StringValue]
		public string EndTime;
		[ExplicitSerializationOrderNr(3)]
		public Int32 WaitMs;
		[ExplicitSerializationOrderNr(4)]
		[IdlSequence(0L)]
		public  Endpoint[] Sources;
		[ExplicitSerializationOrderNr(5)]
		public Int32 MaxFileSize;
		[ExplicitSerializationOrderNr(6)]
		public Int32 VideoCompression;
		[ExplicitSerializationOrderNr(7)]
		public Int32 AudioCompression;
		[ExplicitSerializationOrderNr(8)]
		[WideChar(false)]
		[StringValue]
		public string VideoCodec;
		[ExplicitSerializationOrderNr(9)]
		[WideChar(false)]
		[StringValue]
		public string AudioCodec;
		[ExplicitSerializationOrderNr(10)]
		[WideChar(true)]
		[StringValue]
		public string SubtitleFormat;

		/// <summary>
		/// The parameter order matches the serialization numbers 0 to 10.
		/// </summary>
		public SParams(Boolean StreamMode,string FileName,string EndTime,Int32 WaitMs,Endpoint[] Sources,Int32 MaxFileSize,Int32 VideoCompression,Int32 AudioCompression,string VideoCodec,string AudioCodec,string SubtitleFormat)
		{
			this.StreamMode = StreamMode;
			this.FileName = FileName;
			this.EndTime = EndTime;
			this.WaitMs = WaitMs;
			this.Sources = Sources;
			this.MaxFileSize = MaxFileSize;
			this.VideoCompression = VideoCompression;
			this.AudioCompression = AudioCompression;
			this.VideoCodec = VideoCodec;
			this.AudioCodec = AudioCodec;
			this.SubtitleFormat = SubtitleFormat;
		}
	}
	#endregion
}
