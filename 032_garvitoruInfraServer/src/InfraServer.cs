/*
 * Defines shared IDL structs and one exception of the InfraServer module for IIOP.NET. Small
 * structs nest into larger ones: TagInfo embeds a RevisionInfo, and MetaConfig holds sequences of
 * LogStreamInfo and of CosNaming names. Marshalling writes each nested value in place, following
 * its own order numbers. Each field's ExplicitSerializationOrderNr fixes the wire order, so
 * renumbering changes the format that both ends must share.
 */
using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;
namespace garvito.ru.InfraServer{
	#region RevisionInfo struct
	[Serializable , StructLayout(LayoutKind.Auto),RepositoryIDAttribute("IDL:garvito.ru/InfraServer/RevisionInfo:1.0")]
	[ExplicitSerializationOrdered(), IdlStruct]
	public struct RevisionInfo: Ch.Elca.Iiop.Idl.IIdlEntity{
		/// <summary>
		/// Int32 matches the 32-bit IDL long; the timestamp beside it is kept as a narrow string
		/// and is not parsed here.
		/// </summary>
		[ExplicitSerializationOrderNr(0)]
		public System.Int32 nRevision;
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(1)]
		public System.String sTimestamp;
		public RevisionInfo(System.Int32 nRevision, System.String sTimestamp) {
			this.nRevision = nRevision;
			this.sTimestamp = sTimestamp;}
	}
	#endregion
	#region InvalidRevisionInfo exception
	[Serializable , ExplicitSerializationOrdered , RepositoryIDAttribute("IDL:garvito.ru/InfraServer/InvalidRevisionInfo:1.0")]
	public class InvalidRevisionInfo : Ch.Elca.Iiop.AbstractUserException , Ch.Elca.Iiop.Idl.IIdlEntity
	{
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
		protected InvalidRevisionInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
		public InvalidRevisionInfo()
		{
		}
	}
	#endregion
	#region TagInfo struct
	[Serializable , StructLayout(LayoutKind.Auto),RepositoryIDAttribute("IDL:garvito.ru/InfraServer/TagInfo:1.0")]
	[IdlStruct,ExplicitSerializationOrdered()]
	public struct TagInfo: Ch.Elca.Iiop.Idl.IIdlEntity{
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(0)]
		public System.String sTagName;
		/// <summary>
		/// An embedded struct, marshalled inline after sTagName as its revision number and then its
		/// timestamp.
		/// </summary>
		[ExplicitSerializationOrderNr(1)]
		public RevisionInfo theRevisionInfo;
		public TagInfo(System.String sTagName, RevisionInfo theRevisionInfo) {
			this.sTagName = sTagName;
			this.theRevisionInfo = theRevisionInfo;}
	}
	#endregion
	#region LogStreamInfo struct
	[Serializable , StructLayout(LayoutKind.Auto),RepositoryIDAttribute("IDL:garvito.ru/InfraServer/LogStreamInfo:1.0")]
	[ExplicitSerializationOrdered(), IdlStruct]
	public struct LogStreamInfo: Ch.Elca.Iiop.Idl.IIdlEntity{
		[ExplicitSerializationOrderNr(0)]
		public System.Int32 nLogLevel;
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(1)]
		public System.String sFileName;
		public LogStreamInfo(System.Int32 nLogLevel, System.String sFileName) {
			this.nLogLevel = nLogLevel;
			this.sFileName = sFileName;}
	}
	#endregion
	#region MetaConfig struct
	[Serializable , StructLayout(LayoutKind.Auto),RepositoryIDAttribute("IDL:garvito.ru/InfraServer/MetaConfig:1.0")]
	[ExplicitSerializationOrdered(),IdlStruct]
	public struct MetaConfig: Ch.Elca.Iiop.Idl.IIdlEntity{
		/// <summary>
		/// A jagged array of NameComponent: IdlSequence(0L) marks the outer array and
		/// IdlSequence(1L) the inner ones. It travels as a sequence of CosNaming names, each of
		/// which is itself a sequence of components.
		/// </summary>
		[IdlSequence(0L), IdlSequence(1L), ExplicitSerializationOrderNr(0)]
		public omg.org.CosNaming.NameComponent[][] theDependencies;
		[ExplicitSerializationOrderNr(1)]
		public StartupType eStartupType;
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(2)]
		public System.String sLauncherID;
		[ExplicitSerializationOrderNr(3)]
		public System.Int32 nLogInheritance;
		/// <summary>
		/// Each log stream is marshalled as its level and then its file name; an empty array sends
		/// a zero-length sequence.
		/// </summary>
		[IdlSequence(0), ExplicitSerializationOrderNr(4)]
		public LogStreamInfo[] theLogStreams;
		[ExplicitSerializationOrderNr(5)]
		public FriendlyName name;
		[IdlSequence(0), ExplicitSerializationOrderNr(6)]
		public SLicensedFeature[] licensedFeatures;
		/// <summary>
		/// Stores all seven arguments as given, array references included, without checking any of
		/// them.
		/// </summary>
		public MetaConfig(omg.org.CosNaming.NameComponent[][] theDependencies, StartupType eStartupType, System.String sLauncherID, System.Int32 nLogInheritance, LogStreamInfo[] theLogStreams, FriendlyName name, SLicensedFeature[] licensedFeatures) {
			this.theDependencies = theDependencies;
			this.eStartupType = eStartupType;
			this.sLauncherID = sLauncherID;
			this.nLogInheritance = nLogInheritance;
			this.theLogStreams = theLogStreams;
			this.name = name;
			this.licensedFeatures = licensedFeatures;}
	}
	#endregion
	#region OfferInfo struct
	[Serializable , StructLayout(LayoutKind.Auto),RepositoryIDAttribute("IDL:garvito.ru/InfraServer/OfferInfo:1.0")]
	[ExplicitSerializationOrdered(),IdlStruct]
	public struct OfferInfo: Ch.Elca.Iiop.Idl.IIdlEntity{
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(0)]
		public System.String offerName;
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(1)]
		public System.String offerInterface;
		/// <summary>
		/// A sequence of CosTrading properties for the offer, written after its name and interface
		/// strings.
		/// </summary>
		[IdlSequence(0), ExplicitSerializationOrderNr(2)]
		public omg.org.CosTrading._Property[] props;
		public OfferInfo(System.String offerName, System.String offerInterface, omg.org.CosTrading._Property[] props) {
			this.offerName = offerName;
			this.offerInterface = offerInterface;
			this.props = props;}
	}
	#endregion
}
