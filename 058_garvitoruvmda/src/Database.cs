/*
 * Declares the remote database service as a CORBA interface. Clients can fetch and list schemas,
 * read a camera's stored time range, run a query that returns a results iterator, and clean up
 * stored data. They can also get a query constructor and a source-reader endpoint, and create,
 * list and remove replications. Every string parameter is a narrow IDL string, and every time
 * value is passed as a string, not as a numeric type. Operations marked with ThrowsIdlException
 * can raise only the user exceptions listed for them, in addition to system exceptions.
 */
namespace garvito.ru.vmda
{
	
	[Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/Database:1.0")]
	public interface Database : Ch.Elca.Iiop.Idl.IIdlEntity
	{

		
		/// <summary>
		/// Returns the schema definition for one schema ID. A DataBaseError that reaches the client
		/// carries its text in sMessage.
		/// </summary>
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda.DataBaseError))]
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("AcquireSchema")]
		garvito.ru.vmda.Schema.SchemaDef AcquireSchema([Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sSchemaID);
		/// <summary>
		/// Both lists come back as out arrays of unbounded length, since sequence bound 0 means no
		/// limit. The language argument is passed through as a plain string.
		/// </summary>
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda.DataBaseError))]
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("EnumerateSchemes")]
		void EnumerateSchemes([Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sLanguage, [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] out string[] aSchemaIDs, [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] out string[] aSchemaNames);
		/// <summary>
		/// Gives the start and end of the stored range for one camera and schema pair as two out
		/// strings.
		/// </summary>
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda.DataBaseError))]
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetTimeBoundaries")]
		void GetTimeBoundaries([Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sCameraID, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sSchemaID, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] out string dtPosixStartTime, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] out string dtPosixEndTime);
		/// <summary>
		/// InvalidName, InvalidQuery and InvalidTime are declared separately, so callers can catch
		/// them apart from DataBaseError. The returned iterator is a remote object reference, not a
		/// copied result set.
		/// </summary>
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda.DataBaseError))]
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda.InvalidName))]
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda.InvalidQuery))]
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda.InvalidTime))]
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ExecuteQuery")]
		garvito.ru.vmda.QueryResultsIterator ExecuteQuery([Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sCameraID, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sSchemaID, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string dtPosixStartTime, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string dtPosixEndTime, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sQuery, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sLanguage);

		
		/// <summary>
		/// Returns a bool result for one camera and schema pair and can raise DataBaseError.
		/// </summary>
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda.DataBaseError))]
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Cleanup")]
		bool Cleanup([Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sCameraID, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sSchemaID);
		/// <summary>
		/// Declares no user exception, so any failure reaches the caller as a CORBA system
		/// exception.
		/// </summary>
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetQueryConstructor")]
		garvito.ru.vmda.Queries.QueryConstructor GetQueryConstructor();
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda.DataBaseError))]
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetSourceReaderEndpoint")]
		garvito.ru.MMSS.Endpoint GetSourceReaderEndpoint([Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string ptBeginTime, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sCameraID);

		
		/// <summary>
		/// All four arguments are strings, so the compiler cannot catch swapped arguments. Keep
		/// this order: node, source camera, storage path, start time.
		/// </summary>
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda.DataBaseError))]
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("CreateReplication")]
		void CreateReplication([Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string NodeName, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sourceCamName, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string storagePath, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string dtPosixStartTime);
		/// <summary>
		/// The list arrives as an out array of ReplicationSource structs, whose fields mirror the
		/// arguments of CreateReplication.
		/// </summary>
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetReplications")]
		void GetReplications([Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)] out garvito.ru.vmda.ReplicationSource[] replSources);

		
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("RemoveAllReplications")]
		void RemoveAllReplications();

		
		/// <summary>
		/// Takes the storage path first, then the node and source camera, which differs from the
		/// order in CreateReplication. A mismatched order still compiles but sends the wrong
		/// values.
		/// </summary>
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("RemoveReplication")]
		void RemoveReplication([Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string StoragePath, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string NodeName, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sourceCamName);
	}
}
