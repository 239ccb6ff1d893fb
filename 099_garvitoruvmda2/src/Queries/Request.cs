namespace garvito.ru.vmda2.Queries {
	using System;
	using Ch.Elca.Iiop.Idl;
	
	/// <summary>
	/// <para>StructMember: PosixStartTime: Description of a POSIX time that is an ISO 8601.\n  Example:  2014-02-03T20:50:25+04:30        Means: February 3rd of 2014\n  20 hours, 50 minutes, 25 seconds local time in a time zone +4:30 hours from UTC</para><para>StructMember: PosixEndTime: Description of a POSIX time that is an ISO 8601.\n  Example:  2014-02-03T20:50:25+04:30        Means: February 3rd of 2014\n  20 hours, 50 minutes, 25 seconds local time in a time zone +4:30 hours from UTC</para><para>StructMember: PageSize: Number of results that one has to obtain.</para><para>StructMember: PageToken: When the client gets part of the Response they need to pass the NextPage</para><para>StructMember: Body</para><para>StructMember: AdditionalFilters</para>
	/// </summary>
	[Serializable()]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[RepositoryIDAttribute("IDL:garvito.ru/vmda2/Queries/Request:1.0")]
	[IdlStructAttribute()]
	[ExplicitSerializationOrderedAttribute()]
	public struct Request : Ch.Elca.Iiop.Idl.IIdlEntity {
		
		/// <summary>
		/// <para>StructMember: PosixStartTime: Description of a POSIX time that is an ISO 8601.
		///   Example:  2014-02-03T20:50:25+04:30        Means: February 3rd of 2014
		///   20 hours, 50 minutes, 25 seconds local time in a time zone +4:30 hours from UTC</para>
		/// </summary>
		[ExplicitSerializationOrderNrAttribute(0)]
		[StringValueAttribute()]
		[WideCharAttribute(false)]
		public string PosixStartTime;
		
		/// <summary>
		/// <para>StructMember: PosixEndTime: Description of a POSIX time that is an ISO 8601.
		///   Example:  2014-02-03T20:50:25+04:30        Means: February 3rd of 2014
		///   20 hours, 50 minutes, 25 seconds local time in a time zone +4:30 hours from UTC</para>
		/// </summary>
		[ExplicitSerializationOrderNrAttribute(1)]
		[StringValueAttribute()]
		[WideCharAttribute(false)]
		public string PosixEndTime;
		
		/// <summary>
		/// <para>StructMember: PageSize: Number of results that one has to obtain.</para>
		/// </summary>
		[ExplicitSerializationOrderNrAttribute(2)]
		public int PageSize;
		
		/// <summary>
		/// <para>StructMember: PageToken: When the client gets part of the Response they need to pass the NextPage</para>
		/// </summary>
		[ExplicitSerializationOrderNrAttribute(3)]
		[StringValueAttribute()]
		[WideCharAttribute(false)]
		public string PageToken;
		
		/// <summary>
		/// Order numbers 0 to 5 set the wire layout agreed with the IDL peer, so renumbering or
		/// inserting a field breaks the other side.
		/// </summary>
		[ExplicitSerializationOrderNrAttribute(4)]
		public garvito.ru.vmda2.Queries.RequestBody Body;
		
		/// <summary>
		/// AdditionalFilters is always sent as the sixth member, after Body.
		/// </summary>
		[ExplicitSerializationOrderNrAttribute(5)]
		public garvito.ru.vmda2.Queries.Constraints AdditionalFilters;
		
		/// <summary>
		/// Constructor for struct garvito::ru::vmda2::Queries::Request.
		///  PosixStartTime Description of a POSIX time that is an ISO 8601.
		///   Example:  2014-02-03T20:50:25+04:30        Means: February 3rd of 2014
		///   20 hours, 50 minutes, 25 seconds local time in a time zone +4:30 hours from UTC
		///  PosixEndTime Description of a POSIX time that is an ISO 8601.
		///   Example:  2014-02-03T20:50:25+04:30        Means: February 3rd of 2014
		///   20 hours, 50 minutes, 25 seconds local time in a time zone +4:30 hours from UTC
		///  PageSize Number of results that one has to obtain.
		///  PageToken When the client gets part of the Response they need to pass the NextPage
		/// </summary>
		public Request(string PosixStartTime, string PosixEndTime, int PageSize, string PageToken, garvito.ru.vmda2.Queries.RequestBody Body, garvito.ru.vmda2.Queries.Constraints AdditionalFilters) {
			// The parameters share the field names, so "this." is required, and a struct
			// constructor must assign every field. IDL strings have no null form, so pass ""
			// rather than null for any of the three strings.
			this.PosixStartTime = PosixStartTime;
			this.PosixEndTime = PosixEndTime;
			this.PageSize = PageSize;
			this.PageToken = PageToken;
			this.Body = Body;
			this.AdditionalFilters = AdditionalFilters;
		}
	}
}
