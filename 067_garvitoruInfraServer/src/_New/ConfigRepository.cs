using System;
using Ch.Elca.Iiop.Idl;
using omg.org.CosNaming;

using garvito.ru.InfraServer._New.ConfigRepository_package;

namespace garvito.ru.InfraServer._New
{
	/// <summary>EnumDef idl-generated for enum EStartupType</summary>
	[IdlEnum, System.Serializable, RepositoryID("IDL:garvito.ru/InfraServer/New/EStartupType:1.0")]
	public enum EStartupType
	{
		/// <summary>
		/// IDL enums travel as their ordinal, so members must keep this order, matching the peer.
		/// START_UNKNOWN is 0, which is also the default value.
		/// </summary>
		START_UNKNOWN,
		START_AUTO,
		START_MANUAL,
		/// <summary>
		/// START_DISABLED is 3. Appending is the only change that keeps existing ordinals, and the
		/// peer must know any new value too.
		/// </summary>
		START_DISABLED,
	}
	/// <summary>EnumDef idl-generated for enum ECommitAsyncState</summary>
	[IdlEnum, System.Serializable, RepositoryID("IDL:garvito.ru/InfraServer/New/ECommitAsyncState:1.0")]
	public enum ECommitAsyncState
	{
		/// <summary>
		/// CommitAsyncIsFinished returns this state for the id that CommitAsync handed out.
		/// ECAS_Processing is ordinal 0, which is also the value of an unassigned field.
		/// </summary>
		ECAS_Processing,
		ECAS_Success,
		ECAS_Failed,
		/// <summary>
		/// These three states share names with XRetry, XCurrentStateChanged and
		/// XInconsistentChangeSet, which Commit declares. CommitAsyncIsFinished declares no
		/// exceptions, so these outcomes arrive as values, and ECAS_InconsistentChangeSet carries
		/// no Reason text.
		/// </summary>
		ECAS_Retry,
		ECAS_CurrentStateChanged,
		ECAS_InconsistentChangeSet,
		/// <summary>
		/// ECAS_Unknown is last, with ordinal 6. A state appended after it would get 7 and must
		/// exist on the peer.
		/// </summary>
		ECAS_Unknown,
	}
	/// <summary>EnumDef idl-generated for enum EConfigStatus</summary>
	[IdlEnum, System.Serializable, RepositoryID("IDL:garvito.ru/InfraServer/New/EConfigStatus:1.0")]
	public enum EConfigStatus
	{
		/// <summary>
		/// This is the type of SConfigChangedEvent.Status. CS_STATUS_UNSPECIFIED is ordinal 0, so a
		/// default-constructed event reports it rather than a change kind.
		/// </summary>
		CS_STATUS_UNSPECIFIED,
		CS_Added,
		CS_Changed,
		/// <summary>
		/// CS_Removed is ordinal 3. Reordering members would remap every status exchanged with the
		/// peer.
		/// </summary>
		CS_Removed,
	}
	/// <summary>InterfaceDef idl-generated interface-helper for interface ConfigRepository </summary>
	[InterfaceType(IdlTypeInterface.ConcreteInterface)]
	[RepositoryID("IDL:garvito.ru/InfraServer/New/ConfigRepository:1.0")]
	public interface ConfigRepository: Ch.Elca.Iiop.Idl.IIdlEntity
	{
	/// <summary>
	/// Accessor for attribute Head.
	/// </summary>
	/// <remarks> is readonly</remarks>
	/// <returns> value of attribute</returns>
		[FromIdlName("Head")]
		SIdSet Head {
			// _get_Head is the CORBA wire name of a readonly attribute's accessor. The C# property
			// may be renamed only while this name and FromIdlName("Head") stay. The SIdSet it
			// returns is the type GetRevisionInfo takes as from and _to, and Tag, Update and
			// Revert take as revision.
			[FromIdlName("_get_Head")]
			get;
		}
	/// <summary>
	/// Accessor for attribute Tail.
	/// </summary>
	/// <remarks> is readonly</remarks>
	/// <returns> value of attribute</returns>
		[FromIdlName("Tail")]
		SIdSet Tail {
			// The wire name must stay _get_Tail. Reading Tail is a separate remote call from
			// reading Head or Current.
			[FromIdlName("_get_Tail")]
			get;
		}
	/// <summary>
	/// Accessor for attribute Current.
	/// </summary>
	/// <remarks> is readonly</remarks>
	/// <returns> value of attribute</returns>
		[FromIdlName("Current")]
		SIdSet Current {
			// The wire name must stay _get_Current. Reading Head, Tail and Current means three
			// remote calls, and nothing here makes them see the same moment.
			[FromIdlName("_get_Current")]
			get;
		}
	/// <summary>
	/// Operation definition for operation GetRevisionInfo.
	/// </summary>
	/// <param name="from"> idl-type <code> struct</code> value: _New.SIdSet</param>
	/// <param name="_to"> idl-type <code> struct</code> value: _New.SIdSet</param>
		[FromIdlName("GetRevisionInfo")]
		[return: IdlSequenceAttribute(0L)]
		SRevisionInfo[] GetRevisionInfo(SIdSet from, SIdSet _to);
	/// <summary>
	/// Operation definition for operation GetAllNames.
	/// </summary>
	/// <exception cref="XFailed"> represents the corresponding idl-exception _New.ConfigRepository_package.XFailed</exception>
		[FromIdlName("GetAllNames")]
		[ThrowsIdlExceptionAttribute(typeof(XFailed))]
		[return: IdlSequenceAttribute(0L)]
		[return: IdlSequenceAttribute(1L)]
		omg.org.CosNaming.NameComponent[][] GetAllNames();
	/// <summary>
	/// Operation definition for operation GetAllConfig.
	/// </summary>
	/// <exception cref="XFailed"> represents the corresponding idl-exception _New.ConfigRepository_package.XFailed</exception>
		[FromIdlName("GetAllConfig")]
		[ThrowsIdlExceptionAttribute(typeof(XFailed))]
		[return: IdlSequenceAttribute(0L)]
		SConfigPacket[] GetAllConfig();
	/// <summary>
	/// Operation definition for operation GetTypedConfig.
	/// </summary>
	/// <param name="objectType"> idl-type <code> wstring</code> value: string</param>
	/// <exception cref="XFailed"> represents the corresponding idl-exception _New.ConfigRepository_package.XFailed</exception>
		[FromIdlName("GetTypedConfig")]
		[ThrowsIdlExceptionAttribute(typeof(XFailed))]
		[return: IdlSequenceAttribute(0L)]
		SConfigPacket[] GetTypedConfig([StringValue, WideChar(false)]string objectType);
	/// <summary>
	/// Operation definition for operation GetConfig.
	/// </summary>
	/// <param name="serviceName"> idl-type <code> sequence</code> value: omg.org.CosNaming.NameComponent[]</param>
	/// <exception cref="XFailed"> represents the corresponding idl-exception _New.ConfigRepository_package.XFailed</exception>
	/// <exception cref="XNotFound"> represents the corresponding idl-exception _New.ConfigRepository_package.XNotFound</exception>
		[FromIdlName("GetConfig")]
		[ThrowsIdlExceptionAttribute(typeof(XFailed))]
		[ThrowsIdlExceptionAttribute(typeof(XNotFound))]
		SConfigPacket GetConfig([IdlSequenceAttribute(0L)]omg.org.CosNaming.NameComponent[] serviceName);
	/// <summary>
	/// Operation definition for operation GetConfigPart.
	/// </summary>
	/// <param name="serviceName"> idl-type <code> sequence</code> value: omg.org.CosNaming.NameComponent[]</param>
	/// <param name="mask"> idl-type <code> long</code> value: int</param>
	/// <exception cref="XFailed"> represents the corresponding idl-exception _New.ConfigRepository_package.XFailed</exception>
	/// <exception cref="XNotFound"> represents the corresponding idl-exception _New.ConfigRepository_package.XNotFound</exception>
		[FromIdlName("GetConfigPart")]
		[ThrowsIdlExceptionAttribute(typeof(XFailed))]
		[ThrowsIdlExceptionAttribute(typeof(XNotFound))]
		SConfigPacket GetConfigPart([IdlSequenceAttribute(0L)]omg.org.CosNaming.NameComponent[] serviceName, int mask);
	/// <summary>
	/// Operation definition for operation GetSeveralConfigs.
	/// </summary>
	/// <param name="servicesNames"> idl-type <code> sequence</code> value: omg.org.CosNaming.NameComponent[][]</param>
	/// <exception cref="XFailed"> represents the corresponding idl-exception _New.ConfigRepository_package.XFailed</exception>
		[FromIdlName("GetSeveralConfigs")]
		[ThrowsIdlExceptionAttribute(typeof(XFailed))]
		[return: IdlSequenceAttribute(0L)]
		SConfigPacket[] GetSeveralConfigs([IdlSequenceAttribute(0L), IdlSequenceAttribute(1L)]omg.org.CosNaming.NameComponent[][] servicesNames);
	/// <summary>
	/// Operation definition for operation GetSeveralConfigParts.
	/// </summary>
	/// <param name="servicesNames"> idl-type <code> sequence</code> value: omg.org.CosNaming.NameComponent[][]</param>
	/// <param name="mask"> idl-type <code> long</code> value: int</param>
	/// <exception cref="XFailed"> represents the corresponding idl-exception _New.ConfigRepository_package.XFailed</exception>
		[FromIdlName("GetSeveralConfigParts")]
		[ThrowsIdlExceptionAttribute(typeof(XFailed))]
		[return: IdlSequenceAttribute(0L)]
		SConfigPacket[] GetSeveralConfigParts([IdlSequenceAttribute(1L), IdlSequenceAttribute(0L)]omg.org.CosNaming.NameComponent[][] servicesNames, int mask);
	/// <summary>
	/// Operation definition for operation GetChangedConfig.
	/// </summary>
	/// <param name="packets"> idl-type <code> sequence</code> value: _New.SConfigPacketInfo[]</param>
	/// <param name="mask"> idl-type <code> long</code> value: int</param>
	/// <exception cref="XFailed"> represents the corresponding idl-exception _New.ConfigRepository_package.XFailed</exception>
		[FromIdlName("GetChangedConfig")]
		[ThrowsIdlExceptionAttribute(typeof(XFailed))]
		[return: IdlSequenceAttribute(0L)]
		SConfigPacket[] GetChangedConfig([IdlSequenceAttribute(0L)]SConfigPacketInfo[] packets, int mask);
	/// <summary>
	/// Operation definition for operation SuggestObjectId.
	/// </summary>
	/// <param name="objectType"> idl-type <code> wstring</code> value: string</param>
		[FromIdlName("SuggestObjectId")]
		[return: WideChar(false), StringValue]
		string SuggestObjectId([WideChar(false), StringValue]string objectType);
	/// <summary>
	/// Operation definition for operation GetTags.
	/// </summary>
	/// <exception cref="XFailed"> represents the corresponding idl-exception _New.ConfigRepository_package.XFailed</exception>
		[FromIdlName("GetTags")]
		[ThrowsIdlExceptionAttribute(typeof(XFailed))]
		[return: IdlSequenceAttribute(0L)]
		STagRevisionPair[] GetTags();
	/// <summary>
	/// Operation definition for operation Tag.
	/// </summary>
	/// <param name="name"> idl-type <code> wstring</code> value: string</param>
	/// <param name="revision"> idl-type <code> struct</code> value: _New.SIdSet</param>
	/// <param name="replace"> idl-type <code> boolean</code> value: bool</param>
	/// <exception cref="XFailed"> represents the corresponding idl-exception _New.ConfigRepository_package.XFailed</exception>
	/// <exception cref="XTagAlreadyExists"> represents the corresponding idl-exception _New.ConfigRepository_package.XTagAlreadyExists</exception>
	/// <exception cref="XIncorrectTagName"> represents the corresponding idl-exception _New.ConfigRepository_package.XIncorrectTagName</exception>
		[FromIdlName("Tag")]
		[ThrowsIdlExceptionAttribute(typeof(XTagAlreadyExists))]
		[ThrowsIdlExceptionAttribute(typeof(XFailed))]
		[ThrowsIdlExceptionAttribute(typeof(XIncorrectTagName))]
		void Tag([WideChar(false), StringValue]string name, SIdSet revision, bool replace);
	/// <summary>
	/// Operation definition for operation RemoveTag.
	/// </summary>
	/// <param name="name"> idl-type <code> wstring</code> value: string</param>
	/// <exception cref="XIncorrectTagName"> represents the corresponding idl-exception _New.ConfigRepository_package.XIncorrectTagName</exception>
	/// <exception cref="XFailed"> represents the corresponding idl-exception _New.ConfigRepository_package.XFailed</exception>
		[FromIdlName("RemoveTag")]
		[ThrowsIdlExceptionAttribute(typeof(XIncorrectTagName))]
		[ThrowsIdlExceptionAttribute(typeof(XFailed))]
		void RemoveTag([StringValue, WideChar(false)]string name);
	/// <summary>
	/// Operation definition for operation Update.
	/// </summary>
	/// <param name="revision"> idl-type <code> struct</code> value: _New.SIdSet</param>
	/// <exception cref="XFailed"> represents the corresponding idl-exception _New.ConfigRepository_package.XFailed</exception>
		[FromIdlName("Update")]
		[ThrowsIdlExceptionAttribute(typeof(XFailed))]
		void Update(SIdSet revision);
	/// <summary>
	/// Operation definition for operation Revert.
	/// </summary>
	/// <param name="revision"> idl-type <code> struct</code> value: _New.SIdSet</param>
	/// <param name="comment"> idl-type <code> wstring</code> value: string</param>
	/// <exception cref="XFailed"> represents the corresponding idl-exception _New.ConfigRepository_package.XFailed</exception>
		[FromIdlName("Revert")]
		[ThrowsIdlExceptionAttribute(typeof(XFailed))]
		void Revert(SIdSet revision, [StringValue, WideChar(false)]string comment);
	/// <summary>
	/// Operation definition for operation Commit.
	/// </summary>
	/// <param name="changeset"> idl-type <code> struct</code> value: _New.SChangeSet</param>
	/// <param name="comment"> idl-type <code> wstring</code> value: string</param>
	/// <exception cref="XInconsistentChangeSet"> represents the corresponding idl-exception _New.ConfigRepository_package.XInconsistentChangeSet</exception>
	/// <exception cref="XRetry"> represents the corresponding idl-exception _New.ConfigRepository_package.XRetry</exception>
	/// <exception cref="XCurrentStateChanged"> represents the corresponding idl-exception _New.ConfigRepository_package.XCurrentStateChanged</exception>
	/// <exception cref="XFailed"> represents the corresponding idl-exception _New.ConfigRepository_package.XFailed</exception>
		[FromIdlName("Commit")]
		[ThrowsIdlExceptionAttribute(typeof(XInconsistentChangeSet))]
		[ThrowsIdlExceptionAttribute(typeof(XRetry))]
		[ThrowsIdlExceptionAttribute(typeof(XCurrentStateChanged))]
		[ThrowsIdlExceptionAttribute(typeof(XFailed))]
		SCommitResult Commit(SChangeSet changeset, [WideChar(false), StringValue]string comment);
	/// <summary>
	/// Operation definition for operation CommitAsync.
	/// </summary>
	/// <param name="changeset"> idl-type <code> struct</code> value: _New.SChangeSet</param>
	/// <param name="comment"> idl-type <code> wstring</code> value: string</param>
		[FromIdlName("CommitAsync")]
		[return: StringValue, WideChar(false)]
		string CommitAsync(SChangeSet changeset, [StringValue, WideChar(false)]string comment);
	/// <summary>
	/// Operation definition for operation CommitAsyncIsFinished.
	/// </summary>
	/// <param name="commitId"> idl-type <code> wstring</code> value: string</param>
		[FromIdlName("CommitAsyncIsFinished")]
		ECommitAsyncState CommitAsyncIsFinished([StringValue, WideChar(false)]string commitId);
	/// <summary>
	/// Operation definition for operation IsEmpty.
	/// </summary>
		[FromIdlName("IsEmpty")]
		bool IsEmpty();
	}
}
