/*
 * Declares a remote iterator over query results. A client pulls results in portions with
 * NextEvents, each portion an array of Interval structs, and releases the iterator with Destroy.
 * Progress is a read-only string attribute.
 */
namespace garvito.ru.vmda
{
	
	
	
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/QueryResultsIterator:1.0")]
	[Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
	public interface QueryResultsIterator : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Progress")]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		string Progress
		{
			// Maps the getter to the IDL accessor _get_Progress, so each read of this property is
			// a remote call.
			[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_Progress")]
			[return: Ch.Elca.Iiop.Idl.StringValueAttribute()]
			[return: Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
			get;
		}

		
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda.DataBaseError))]
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("NextEvents")]
		bool NextEvents(int portionSize, int durationCall, [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)] out garvito.ru.vmda.QueryResultsIterator_package.Interval[] intervals, out bool more);
		
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Destroy")]
		void Destroy();
	}
}
