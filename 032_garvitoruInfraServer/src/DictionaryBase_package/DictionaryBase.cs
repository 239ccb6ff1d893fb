/*
 * Defines the data types of the IDL DictionaryBase module for IIOP.NET marshalling: four string
 * constants and three structs, two of which nest. Each type carries a RepositoryIDAttribute that
 * ties it to its IDL repository id. Each struct field carries an ExplicitSerializationOrderNr that
 * fixes the order in which it is written to and read from the wire, whatever the declaration or
 * memory layout. PackageInfo holds a sequence of ServiceInfo, so marshalling a package writes
 * every service in full before its own thumbnail.
 */
using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;
namespace garvito.ru.InfraServer.DictionaryBase_package{
	[RepositoryIDAttribute("IDL:garvito.ru/InfraServer/DictionaryBase/USER:1.0")]
	public sealed class USER: Ch.Elca.Iiop.Idl.IIdlEntity {
		[StringValueAttribute , WideChar(false)]
		public const System.String ConstVal = (System.String)"user"; 
		private USER() {
		}
   }
	[RepositoryIDAttribute("IDL:garvito.ru/InfraServer/DictionaryBase/HOST:1.0")]
	public sealed class HOST: Ch.Elca.Iiop.Idl.IIdlEntity {
		[StringValueAttribute , WideChar(false)]
		public const System.String ConstVal = (System.String)"host"; 
		private HOST() {
		}
   }
	[RepositoryIDAttribute("IDL:garvito.ru/InfraServer/DictionaryBase/EXE:1.0")]
	public sealed class EXE: Ch.Elca.Iiop.Idl.IIdlEntity {
		[StringValueAttribute , WideChar(false)]
		public const System.String ConstVal = (System.String)"exe"; 
		private EXE() {
		}
   }
	[RepositoryIDAttribute("IDL:garvito.ru/InfraServer/DictionaryBase/DLL:1.0")]
	public sealed class DLL: Ch.Elca.Iiop.Idl.IIdlEntity {
		[StringValueAttribute , WideChar(false)]
		public const System.String ConstVal = (System.String)"dll"; 
		private DLL() {
		}
   }
	#region ActivationInfo struct
	/// <summary>
	/// LayoutKind.Auto lets the runtime reorder fields in memory. Marshalling is unaffected because
	/// the wire order comes only from order numbers 0 to 6.
	/// </summary>
	[Serializable , StructLayout(LayoutKind.Auto),RepositoryIDAttribute("IDL:garvito.ru/InfraServer/DictionaryBase/ActivationInfo:1.0")]
	[ExplicitSerializationOrdered(),IdlStruct]
	public struct ActivationInfo: Ch.Elca.Iiop.Idl.IIdlEntity{
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(0)]
		public System.String sExe;
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(1)]
		public System.String sArgv;
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(2)]
		public System.String sDll;
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(3)]
		public System.String sWorkingDirectory;
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(4)]
		public System.String sLogonName;
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(5)]
		public System.String sLogonPassword;
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(6)]
		public System.String sType;
		/// <summary>
		/// Assigns all seven fields as given, with no checks; default(ActivationInfo) instead
		/// leaves every string null.
		/// </summary>
		public ActivationInfo(System.String sExe, System.String sArgv, System.String sDll, System.String sWorkingDirectory, System.String sLogonName, System.String sLogonPassword, System.String sType) {
			this.sExe = sExe;
			this.sArgv = sArgv;
			this.sDll = sDll;
			this.sWorkingDirectory = sWorkingDirectory;
			this.sLogonName = sLogonName;
			this.sLogonPassword = sLogonPassword;
			this.sType = sType;}
	}
	#endregion
	#region ServiceInfo struct
	[Serializable , StructLayout(LayoutKind.Auto),RepositoryIDAttribute("IDL:garvito.ru/InfraServer/DictionaryBase/ServiceInfo:1.0")]
	[ExplicitSerializationOrdered(),IdlStruct]
	public struct ServiceInfo: Ch.Elca.Iiop.Idl.IIdlEntity{
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(0)]
		public System.String sId;
		/// <summary>
		/// WideChar(true) marshals the display name as an IDL wstring, so it can hold characters
		/// outside the narrow code set, unlike sId at order 0.
		/// </summary>
		[StringValueAttribute , WideChar(true) , ExplicitSerializationOrderNr(1)]
		public System.String sHumanReadableName;
		/// <summary>
		/// IdlSequence sends the byte array as an IDL sequence of octets; an empty array goes as a
		/// zero-length sequence.
		/// </summary>
		[IdlSequence(0), ExplicitSerializationOrderNr(2)]
		public System.Byte[] theThumbnail;
		public ServiceInfo(System.String sId, System.String sHumanReadableName, System.Byte[] theThumbnail) {
			this.sId = sId;
			this.sHumanReadableName = sHumanReadableName;
			this.theThumbnail = theThumbnail;}
	}
	#endregion
	#region PackageInfo struct
	[Serializable , StructLayout(LayoutKind.Auto),RepositoryIDAttribute("IDL:garvito.ru/InfraServer/DictionaryBase/PackageInfo:1.0")]
	[IdlStruct,ExplicitSerializationOrdered()]
	public struct PackageInfo: Ch.Elca.Iiop.Idl.IIdlEntity{
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(0)]
		public System.String sId;
		[StringValueAttribute , WideChar(true) , ExplicitSerializationOrderNr(1)]
		public System.String sFriendlyName;
		/// <summary>
		/// Each ServiceInfo element is marshalled in full with its own field order, and the
		/// thumbnail at order 3 follows the whole list.
		/// </summary>
		[IdlSequence(0), ExplicitSerializationOrderNr(2)]
		public ServiceInfo[] theServices;
		[IdlSequence(0), ExplicitSerializationOrderNr(3)]
		public System.Byte[] theThumbnail;
		public PackageInfo(System.String sId, System.String sFriendlyName, ServiceInfo[] theServices, System.Byte[] theThumbnail) {
			this.sId = sId;
			this.sFriendlyName = sFriendlyName;
			this.theServices = theServices;
			this.theThumbnail = theThumbnail;}
	}
	#endregion
}
