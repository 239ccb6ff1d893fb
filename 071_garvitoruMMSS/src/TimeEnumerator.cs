/*
 * Declares a CORBA enumerator whose GetInterval returns an Interval holding begin and end time
 * strings, whose IntervalSize and AdvanceToTime return doubles, and which exposes Destroy. Its
 * Interval struct lives in its own package and lacks the IsContinuous flag found in the
 * IntervalEnumerator version.
 */
using garvito.ru.MMSS.TimeEnumerator_package;
using garvito.ru.MMSS;


namespace garvito.ru.MMSS
{

   [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/TimeEnumerator:1.0")]
   [Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
   public interface TimeEnumerator : Ch.Elca.Iiop.Idl.IIdlEntity {

      #region Constants

      #endregion

      #region Methods


      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetInterval")]
      garvito.ru.MMSS.TimeEnumerator_package.Interval GetInterval();


      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("IntervalSize")]
      double IntervalSize();


      /// <summary>
      /// The target time is passed as a narrow IDL string, like the time fields of Interval, so no
      /// typed time value is checked when it is marshalled.
      /// </summary>
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("AdvanceToTime")]
      double AdvanceToTime([Ch.Elca.Iiop.Idl.WideCharAttribute(false), Ch.Elca.Iiop.Idl.StringValueAttribute()]string ptAdvanceTo);


      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Destroy")]
      void Destroy();


      #endregion

   }

}

namespace garvito.ru.MMSS.TimeEnumerator_package
{

   [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/TimeEnumerator/Interval:1.0")]
   [System.Serializable, System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto), Ch.Elca.Iiop.Idl.IdlStructAttribute]
   [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
   public struct Interval : Ch.Elca.Iiop.Idl.IIdlEntity {

      /// <summary>
      /// BeginTime is serialized first and EndTime second, following their order numbers.
      /// </summary>
      [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0), Ch.Elca.Iiop.Idl.StringValueAttribute(), Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
      public string BeginTime;
      [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1), Ch.Elca.Iiop.Idl.StringValueAttribute(), Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
      public string EndTime;

      public Interval(System.String BeginTime, System.String EndTime) {
         this.BeginTime = BeginTime;
         this.EndTime = EndTime;
      }

      #region Constants

      #endregion
   }

}
