/*
 * Declares the CORBA interface StorageContext, together with the WorkloadState enum and the
 * WorkloadStateEvent struct from the Storage package. Clients can read and set Name, read a fixed
 * 16-byte ID, list or create StorageSource objects, obtain a TimeEnumerator from a begin-time
 * string, and call Remove. Each member maps to an IDL operation through FromIdlName. The enum and
 * the event sit under the Storage repository path, not under StorageContext.
 */
using garvito.ru.MMSS.Storage_package;
using garvito.ru.MMSS;


namespace garvito.ru.MMSS
{

   [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/StorageContext:1.0")]
   [Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
   public interface StorageContext : Ch.Elca.Iiop.Idl.IIdlEntity {

      #region Constants

      #endregion

      #region Properties

      
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Name")]
      [Ch.Elca.Iiop.Idl.WideCharAttribute(false), Ch.Elca.Iiop.Idl.StringValueAttribute()]
      string Name
      {
         // Name is a writable IDL attribute, so it travels as the paired _get_Name and _set_Name
         // operations rather than as a single call.
         [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_Name")]
         [return: Ch.Elca.Iiop.Idl.WideCharAttribute(false), Ch.Elca.Iiop.Idl.StringValueAttribute()]
         get;
         [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_set_Name")]
         [param: Ch.Elca.Iiop.Idl.WideCharAttribute(false), Ch.Elca.Iiop.Idl.StringValueAttribute()]
         set;
      }
      
      /// <summary>
      /// IdlArray(0, 16) maps ID to a fixed-length IDL array, so the marshalled value must hold
      /// exactly 16 bytes. Only a getter is declared, which makes this a read-only attribute.
      /// </summary>
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ID")]
      [Ch.Elca.Iiop.Idl.IdlArrayAttribute(0, 16)]
      byte[] ID
      {
         [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_ID")]
         [return: Ch.Elca.Iiop.Idl.IdlArrayAttribute(0, 16)]
         get;
      }

      #endregion

      #region Methods


      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetSources")]
      [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
      garvito.ru.MMSS.StorageSource[] GetSources();


      /// <summary>
      /// SourceID uses the same 16-byte fixed array mapping as ID, so a byte array of any other
      /// length does not fit the IDL type.
      /// </summary>
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("CreateSource")]
      garvito.ru.MMSS.StorageSource CreateSource([Ch.Elca.Iiop.Idl.WideCharAttribute(false), Ch.Elca.Iiop.Idl.StringValueAttribute()]string SourceName, [Ch.Elca.Iiop.Idl.IdlArrayAttribute(0, 16)]byte[] SourceID);


      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetTimeEnumerator")]
      garvito.ru.MMSS.TimeEnumerator GetTimeEnumerator([Ch.Elca.Iiop.Idl.WideCharAttribute(false), Ch.Elca.Iiop.Idl.StringValueAttribute()]string ptBeginTime);


      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Remove")]
      void Remove();


      #endregion

   }

}

namespace garvito.ru.MMSS.Storage_package
{

   /// <summary>
   /// Enum values go over the wire as ordinals: wsGreen is 0, wsYellow is 1 and wsRed is 2.
   /// Reordering them would change their meaning for the peers.
   /// </summary>
   [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/Storage/WorkloadState:1.0")]
   [System.Serializable, Ch.Elca.Iiop.Idl.IdlEnumAttribute]
   public enum WorkloadState {
      wsGreen,
      wsYellow,
      wsRed
   }


   [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/Storage/WorkloadStateEvent:1.0")]
   [System.Serializable, System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto), Ch.Elca.Iiop.Idl.IdlStructAttribute]
   [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
   public struct WorkloadStateEvent : Ch.Elca.Iiop.Idl.IIdlEntity {

      [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
      public garvito.ru.MMSS.Storage_package.WorkloadState state;

      public WorkloadStateEvent(garvito.ru.MMSS.Storage_package.WorkloadState state) {
         this.state = state;
      }

      #region Constants

      #endregion
   }

}
