namespace garvito.ru.vmda2 {
	using System;
	using Ch.Elca.Iiop.Idl;
	
	/// <summary>
	/// <para>StructMember: Finished: flag to whether this request has ended</para><para>StructMember: CompletionCode: error code.</para><para>StructMember: Page: results from a single query</para><para>StructMember: NextPageToken: if Request.PageSize == 0 then this field should be ""\r\n  This token is used to obtain results of the same query further</para>
	/// </summary>
	[Serializable()]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[IdlStructAttribute()]
	[RepositoryIDAttribute("IDL:garvito.ru/vmda2/ResultInfo:1.0")]
	[ExplicitSerializationOrderedAttribute()]
	public struct ResultInfo : Ch.Elca.Iiop.Idl.IIdlEntity {
		
		/// <summary>
		/// <para>StructMember: Finished: flag to whether this request has ended</para>
		/// </summary>
		[ExplicitSerializationOrderNrAttribute(0)]
		public bool Finished;
		
		/// <summary>
		/// <para>StructMember: CompletionCode: error code.</para>
		/// </summary>
		[ExplicitSerializationOrderNrAttribute(1)]
		public garvito.ru.vmda2.ESearchCompletionCode CompletionCode;
		
		/// <summary>
		/// <para>StructMember: Page: results from a single query</para>
		/// </summary>
		[ExplicitSerializationOrderNrAttribute(2)]
		[IdlSequenceAttribute(0L)]
		public garvito.ru.vmda2.Interval[] Page;
		
		/// <summary>
		/// <para>StructMember: NextPageToken: if Request.PageSize == 0 then this field should be ""
		///   This token is used to obtain results of the same query further</para>
		/// </summary>
		[ExplicitSerializationOrderNrAttribute(3)]
		[StringValueAttribute()]
		[WideCharAttribute(false)]
		public string NextPageToken;
		
		/// <summary>
		/// Constructor for struct garvito::ru::vmda2::ResultInfo.
		///  Finished flag to whether this request has ended
		///  CompletionCode error code.
		///  Page results from a single query
		///  NextPageToken if Request.PageSize == 0 then this field should be ""
		///   This token is used to obtain results of the same query further
		/// </summary>
		public ResultInfo(bool Finished, garvito.ru.vmda2.ESearchCompletionCode CompletionCode, garvito.ru.vmda2.Interval[] Page, string NextPageToken) {
			this.Finished = Finished;
			this.CompletionCode = CompletionCode;
			// Only the array reference is stored, not a copy. Page is an unbounded sequence (bound
			// 0), so use an empty array when there are no intervals.
			this.Page = Page;
			this.NextPageToken = NextPageToken;
		}
	}
}
