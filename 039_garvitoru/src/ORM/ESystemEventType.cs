namespace garvito.ru.ORM {


///<summary>IDL-enum, generated via IDL-CS mapping.</summary>
[global::System.Serializable()]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/ESystemEventType:1.0")]
[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
public enum ESystemEventType {
///<summary>generated via IDL-CS mapping.</summary>
SET_GENERIC_USB_DEVICE_ADD,
///<summary>generated via IDL-CS mapping.</summary>
SET_GENERIC_USB_DEVICE_REM,
///<summary>generated via IDL-CS mapping.</summary>
SET_VOLUME_ADD,
///<summary>generated via IDL-CS mapping.</summary>
SET_VOLUME_REM,
///<summary>generated via IDL-CS mapping.</summary>
SET_HID_ADD,
///<summary>generated via IDL-CS mapping.</summary>
SET_HID_REM,
///<summary>generated via IDL-CS mapping.</summary>
SET_POWER_ON,
///<summary>generated via IDL-CS mapping.</summary>
SET_POWER_BATTERY,
///<summary>generated via IDL-CS mapping.</summary>
SET_POWER_UPS,
///<summary>generated via IDL-CS mapping.</summary>
SET_SERIAL_PORT,
///<summary>generated via IDL-CS mapping.</summary>
SET_GSM_SERIAL_PORT};
}
