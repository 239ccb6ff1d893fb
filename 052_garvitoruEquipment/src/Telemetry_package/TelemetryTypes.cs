using Ch.Elca.Iiop.Idl;

namespace garvito.ru.Equipment.Telemetry_package
{
  // The IDL types of the Telemetry interface's signatures. No caller reads or fills their fields, so
  // none are declared here.

  [System.Serializable]
  [RepositoryID("IDL:garvito.ru/Equipment/Telemetry/UserSessionInformation:1.0")]
  [IdlStruct]
  public struct UserSessionInformation : IIdlEntity
  {
  }

  [System.Serializable]
  [RepositoryID("IDL:garvito.ru/Equipment/Telemetry/SPreset:1.0")]
  [IdlStruct]
  public struct SPreset : IIdlEntity
  {
  }

  [System.Serializable]
  [RepositoryID("IDL:garvito.ru/Equipment/Telemetry/PresetInfo:1.0")]
  [IdlStruct]
  public struct PresetInfo : IIdlEntity
  {
  }

  [System.Serializable]
  [RepositoryID("IDL:garvito.ru/Equipment/Telemetry/FlaggedRangedValue:1.0")]
  [IdlStruct]
  public struct FlaggedRangedValue : IIdlEntity
  {
  }

  [System.Serializable]
  [RepositoryID("IDL:garvito.ru/Equipment/Telemetry/RectangleF:1.0")]
  [IdlStruct]
  public struct RectangleF : IIdlEntity
  {
  }

  [System.Serializable]
  [RepositoryID("IDL:garvito.ru/Equipment/Telemetry/PointF:1.0")]
  [IdlStruct]
  public struct PointF : IIdlEntity
  {
  }

  [System.Serializable]
  [RepositoryID("IDL:garvito.ru/Equipment/Telemetry/AbsolutePosition:1.0")]
  [IdlStruct]
  public struct AbsolutePosition : IIdlEntity
  {
  }

  [System.Serializable]
  [RepositoryID("IDL:garvito.ru/Equipment/Telemetry/TourData:1.0")]
  [IdlStruct]
  public struct TourData : IIdlEntity
  {
  }

  /// <summary>Raised when the device is busy with another request.</summary>
  [System.Serializable]
  [RepositoryID("IDL:garvito.ru/Equipment/Telemetry/XDeviceBusyError:1.0")]
  public class XDeviceBusyError : Ch.Elca.Iiop.AbstractUserException, IIdlEntity
  {
    public XDeviceBusyError()
    {
    }

    protected XDeviceBusyError(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
    {
    }
  }
}
