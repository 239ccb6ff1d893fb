/*
 * Defines a CORBA struct that IIOP.NET marshals as the IDL type FileError, carrying a timestamp
 * and two strings. Their order on the wire comes from the explicit serialization order numbers,
 * not from the order of the declarations.
 */
using garvito.ru.MMSS;


namespace garvito.ru.MMSS
{

   [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/FileError:1.0")]
   [System.Serializable, System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto), Ch.Elca.Iiop.Idl.IdlStructAttribute]
   [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
   public struct FileError : Ch.Elca.Iiop.Idl.IIdlEntity {

      [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
      public garvito.ru.Notification.DateTime IssuedAt;
      [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1), Ch.Elca.Iiop.Idl.StringValueAttribute(), Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
      public string Storage;
      /// <summary>
      /// Unlike Storage, Volume is marshalled as a wide string (IDL wstring), so both peers must
      /// agree on that encoding for this field.
      /// </summary>
      [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2), Ch.Elca.Iiop.Idl.StringValueAttribute(), Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
      public string Volume;

      public FileError(garvito.ru.Notification.DateTime IssuedAt, System.String Storage, System.String Volume) {
         this.IssuedAt = IssuedAt;
         this.Storage = Storage;
         this.Volume = Volume;
      }

      #region Constants

      #endregion
   }

}
