/*
 * Declares the remote CORBA interface IntervalEnumerator and the Interval struct that its
 * operations return. Each method is a remote invocation bound to its IDL operation name through
 * FromIdlName: one reads an interval, two advance, and Destroy acts on the remote object itself.
 * Interval carries begin and end times as narrow strings plus a continuity flag, marshalled in the
 * numbered order 0, 1, 2.
 */
using garvito.ru.MMSS.IntervalEnumerator_package;
using garvito.ru.MMSS;


namespace garvito.ru.MMSS
{

   [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/IntervalEnumerator:1.0")]
   [Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
   public interface IntervalEnumerator : Ch.Elca.Iiop.Idl.IIdlEntity {

      #region Constants

      #endregion

      #region Methods


      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetInterval")]
      garvito.ru.MMSS.IntervalEnumerator_package.Interval GetInterval();


      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Advance")]
      bool Advance();


      /// <summary>
      /// The intervals result is an unbounded IDL sequence (bound 0), so its length is not fixed by
      /// the type and is not tied to count by anything in this declaration.
      /// </summary>
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("BulkAdvance")]
      bool BulkAdvance(int count, double minimalGap, [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]out garvito.ru.MMSS.IntervalEnumerator_package.Interval[] intervals);


      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Destroy")]
      void Destroy();


      #endregion

   }

}

namespace garvito.ru.MMSS.IntervalEnumerator_package
{

   /// <summary>
   /// The repository ID nests this Interval inside IntervalEnumerator, so it is a distinct IDL type
   /// from the TimeEnumerator Interval, even though both start with the same two string fields.
   /// </summary>
   [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/IntervalEnumerator/Interval:1.0")]
   [System.Serializable, System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto), Ch.Elca.Iiop.Idl.IdlStructAttribute]
   [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
   public struct Interval : Ch.Elca.Iiop.Idl.IIdlEntity {

      [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0), Ch.Elca.Iiop.Idl.StringValueAttribute(), Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
      public string BeginTime;
      [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1), Ch.Elca.Iiop.Idl.StringValueAttribute(), Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
      public string EndTime;
      [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
      public bool IsContinuous;

      public Interval(System.String BeginTime, System.String EndTime, System.Boolean IsContinuous) {
         this.BeginTime = BeginTime;
         this.EndTime = EndTime;
         this.IsContinuous = IsContinuous;
      }

      #region Constants

      #endregion
   }

}
