/*
 * Defines the CORBA contracts that IIOP.NET uses to call a configuration service. ConfigRepository
 * looks up, creates and removes named configurations and returns Configuration objects. A
 * Configuration reads and writes a configuration document, its meta configuration and its offers,
 * by current state, by revision or by tag. Dictionary adds host, activation and offer-type queries
 * to the package and name lookups it inherits from DictionaryBase. GuiManager manages roles, which
 * users hold them and the layouts saved per user, and can hand out a ConfigRepository from the
 * _New namespace. Attributes on each member tell the marshaller the IDL operation name, the user
 * exceptions it may raise, and how arrays and strings go on the wire.
 */
using Ch.Elca.Iiop.Services;
using Ch.Elca.Iiop.MessageHandling;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Util;
using Ch.Elca.Iiop.Marshalling;
using omg.org.CosNaming;
using omg.org.CosTrading;
using Ch.Elca.Iiop.Idl;
using System.Collections;

namespace garvito.ru.InfraServer {
  // codegen from IDL definition of type garvito.ru/InfraServer/ConfigRepository
  [InterfaceType(IdlTypeInterface.AbstractInterface)]
  [RepositoryID("IDL:garvito.ru/InfraServer/ConfigRepository:1.0")]
  public interface ConfigRepository : IIdlEntity {

    /// <summary>
    /// Resolves a CosNaming name to a Configuration. Unqualified exception names such as
    /// InvalidName and Failure resolve inside garvito.ru.InfraServer before the using directives,
    /// so they are the same types as the fully qualified ones below. IdlSequence with order number
    /// 0 marks the one-level array as an IDL sequence, and no bound is given.
    /// </summary>
    [FromIdlName("GetConfig")]
    [ThrowsIdlException(typeof(InvalidName))]
    garvito.ru.InfraServer.Configuration GetConfig([IdlSequence(0L)]omg.org.CosNaming.NameComponent[] theName);

    /// <summary>
    /// Creation takes the name, the document, the meta configuration and the offer list in a single
    /// call, all as in-parameters.
    /// </summary>
    [FromIdlName("CreateConfig")]
    [ThrowsIdlException(typeof(InvalidName))]
    [ThrowsIdlException(typeof(Failure))]
    void CreateConfig([IdlSequence(0L)]omg.org.CosNaming.NameComponent[] theConfigName, BlobIterator theConfigDocument, garvito.ru.InfraServer.MetaConfig theMetaConfig, [IdlSequence(0L)]garvito.ru.InfraServer.OfferInfo[] theOfferConfig);

    /// <summary>
    /// Only InvalidName is declared, so any other server-side error reaches the caller as a CORBA
    /// system exception rather than as a user exception.
    /// </summary>
    [FromIdlName("RemoveConfig")]
    [ThrowsIdlException(typeof(InvalidName))]
    void RemoveConfig([IdlSequence(0L)]omg.org.CosNaming.NameComponent[] theName);

    /// <summary>
    /// Returns a sequence of names, each itself a sequence of NameComponent. That is why the type
    /// is NameComponent[][], and why the two IdlSequence attributes carry order numbers 0 and 1,
    /// one for each nesting level.
    /// </summary>
    [FromIdlName("GetConfigNames")]
    [return: IdlSequence(1L)]
    [return: IdlSequence(0L)]
    omg.org.CosNaming.NameComponent[][] GetConfigNames();

    /// <summary>
    /// Same nested result shape as GetConfigNames, filtered by a host name. WideChar(false) sends
    /// the string as a narrow IDL string rather than a wstring, and StringValue maps it to a plain
    /// string rather than a boxed value type.
    /// </summary>
    [FromIdlName("GetConfigNamesForHost")]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.InvalidHost))]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.Failure))]
    [return: IdlSequence(1L)]
    [return: IdlSequence(0L)]
    omg.org.CosNaming.NameComponent[][] GetConfigNamesForHost([WideCharAttribute(false), StringValue()]string sRemoteHostName);

    /// <summary>
    /// Both argument and result are narrow strings, and no user exception is declared.
    /// </summary>
    [FromIdlName("SuggestObjectId")]
    [return: WideCharAttribute(false), StringValue()]
    string SuggestObjectId([WideCharAttribute(false), StringValue()]string objectType);

    /// <summary>
    /// The IDL parameters are positional, so serviceType must come before objectId.
    /// </summary>
    [FromIdlName("GetGlobalName")]
    [return: WideCharAttribute(false), StringValue()]
    string GetGlobalName([WideCharAttribute(false), StringValue()]string serviceType, [WideCharAttribute(false), StringValue()]string objectId);

  }


  // codegen from IDL definition of type garvito.ru/InfraServer/Configuration
  [InterfaceType(IdlTypeInterface.AbstractInterface)]
  [RepositoryID("IDL:garvito.ru/InfraServer/Configuration:1.0")]
  public interface Configuration : IIdlEntity {

    /// <summary>
    /// The C# int maps to IDL long, a 32-bit count that the caller passes to cap the length of the
    /// returned sequence.
    /// </summary>
    [FromIdlName("EnumerateRevisions")]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.Failure))]
    [return: IdlSequence(0L)]
    garvito.ru.InfraServer.RevisionInfo[] EnumerateRevisions(int nMaxRevisions);

    /// <summary>
    /// Capped in the same way as EnumerateRevisions, by a 32-bit record count.
    /// </summary>
    [FromIdlName("EnumerateTags")]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.Failure))]
    [return: IdlSequence(0L)]
    garvito.ru.InfraServer.TagInfo[] EnumerateTags(int nMaxRecords);

    /// <summary>
    /// Both results are IDL out parameters, so one call yields the current document together with
    /// the RevisionInfo it belongs to. PutConfigDocument later takes that revision by ref.
    /// </summary>
    [FromIdlName("GetConfigDocument")]
    [ThrowsIdlException(typeof(Failure))]
    void GetConfigDocument(out BlobIterator theConfigDocument, out garvito.ru.InfraServer.RevisionInfo theRevisionInfo);

    /// <summary>
    /// The revision goes in and the document comes back. InvalidRevisionInfo is declared in
    /// addition to Failure.
    /// </summary>
    [FromIdlName("GetConfigDocumentByRevision")]
    [ThrowsIdlException(typeof(InvalidRevisionInfo))]
    [ThrowsIdlException(typeof(Failure))]
    void GetConfigDocumentByRevision(RevisionInfo theRevisionInfo, out BlobIterator theConfigDocument);

    /// <summary>
    /// Returns the revision along with the document, so the caller learns which revision the tag
    /// resolved to.
    /// </summary>
    [FromIdlName("GetConfigDocumentByTag")]
    [ThrowsIdlException(typeof(InvalidRevisionInfo))]
    [ThrowsIdlException(typeof(Failure))]
    void GetConfigDocumentByTag([WideCharAttribute(false), StringValue()]string sTag, out BlobIterator theConfigDocument, out garvito.ru.InfraServer.RevisionInfo theRevisionInfo);

    /// <summary>
    /// The meta configuration comes back as the return value and its revision as an out parameter.
    /// </summary>
    [FromIdlName("GetMetaConfig")]
    [ThrowsIdlException(typeof(Failure))]
    garvito.ru.InfraServer.MetaConfig GetMetaConfig(out garvito.ru.InfraServer.RevisionInfo theRevisionInfo);

    /// <summary>
    /// Unlike GetMetaConfig, the revision here is input only and nothing extra is returned.
    /// </summary>
    [FromIdlName("GetMetaConfigByRevision")]
    [ThrowsIdlException(typeof(Failure))]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.InvalidRevisionInfo))]
    garvito.ru.InfraServer.MetaConfig GetMetaConfigByRevision(RevisionInfo theRevisionInfo);

    /// <summary>
    /// Tag lookup with the resolved revision reported back through the out parameter.
    /// </summary>
    [FromIdlName("GetMetaConfigByTag")]
    [ThrowsIdlException(typeof(Failure))]
    [ThrowsIdlException(typeof(InvalidRevisionInfo))]
    garvito.ru.InfraServer.MetaConfig GetMetaConfigByTag([WideCharAttribute(false), StringValue()]string sTag, out garvito.ru.InfraServer.RevisionInfo theRevisionInfo);

    /// <summary>
    /// theRevisionInfo is ref, which is IDL inout: the caller sends the revision its edits were
    /// based on and receives a RevisionInfo back in the same variable.
    /// Configuration_package.RevisionExpiredUpdateNeeded is declared alongside Failure.
    /// </summary>
    [FromIdlName("PutConfigDocument")]
    [ThrowsIdlException(typeof(Failure))]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.Configuration_package.RevisionExpiredUpdateNeeded))]
    void PutConfigDocument(BlobIterator theConfigDocument, garvito.ru.InfraServer.MetaConfig theMetaConfig, [IdlSequence(0L)]garvito.ru.InfraServer.OfferInfo[] theOfferConfig, ref garvito.ru.InfraServer.RevisionInfo theRevisionInfo);

    /// <summary>
    /// Attaches a tag name to an explicitly chosen revision.
    /// </summary>
    [FromIdlName("TagRevision")]
    [ThrowsIdlException(typeof(Failure))]
    [ThrowsIdlException(typeof(InvalidRevisionInfo))]
    void TagRevision([WideCharAttribute(false), StringValue()]string sTagName, RevisionInfo theRevisionInfo);

    /// <summary>
    /// Takes no revision argument, so the tag applies to whatever revision the server treats as
    /// current when the call runs.
    /// </summary>
    [FromIdlName("TagCurrent")]
    [ThrowsIdlException(typeof(Failure))]
    void TagCurrent([WideCharAttribute(false), StringValue()]string sTagName);

  }


  // codegen from IDL definition of type garvito.ru/InfraServer/Dictionary
  [InterfaceType(IdlTypeInterface.AbstractInterface)]
  [RepositoryID("IDL:garvito.ru/InfraServer/Dictionary:1.0")]
  public interface Dictionary : DictionaryBase, IIdlEntity {

    /// <summary>
    /// Dictionary inherits DictionaryBase, so a Dictionary reference also offers GetPackages and
    /// GetHumanReadableName. This call returns a single PackageInfo for a language id.
    /// </summary>
    [FromIdlName("GetInfraPackage")]
    [ThrowsIdlException(typeof(InvalidLangID))]
    garvito.ru.InfraServer.DictionaryBase_package.PackageInfo GetInfraPackage([WideCharAttribute(false), StringValue()]string sLangId);

    /// <summary>
    /// Combines a host filter with a language id, and each can raise its own exception type.
    /// </summary>
    [FromIdlName("GetPackagesForHost")]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.InvalidHost))]
    [ThrowsIdlException(typeof(InvalidLangID))]
    [return: IdlSequence(0L)]
    garvito.ru.InfraServer.DictionaryBase_package.PackageInfo[] GetPackagesForHost([WideCharAttribute(false), StringValue()]string sRemoteHostName, [WideCharAttribute(false), StringValue()]string sLangId);

    /// <summary>
    /// The name parameter is a CosNaming sequence. InvalidInfo comes from Dictionary_package, which
    /// is a different type from InvalidName.
    /// </summary>
    [FromIdlName("GetActivationInfo")]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.Dictionary_package.InvalidInfo))]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.InvalidName))]
    garvito.ru.InfraServer.DictionaryBase_package.ActivationInfo GetActivationInfo([IdlSequence(0L)]omg.org.CosNaming.NameComponent[] theLocalName);

    /// <summary>
    /// Takes no arguments and declares no user exceptions.
    /// </summary>
    [FromIdlName("DescribeOfferTypes")]
    [return: IdlSequence(0L)]
    garvito.ru.InfraServer.Dictionary_package.OfferTypeInfo[] DescribeOfferTypes();
  }


  // codegen from IDL definition of type garvito.ru/InfraServer/DictionaryBase
  [InterfaceType(IdlTypeInterface.AbstractInterface)]
  [RepositoryID("IDL:garvito.ru/InfraServer/DictionaryBase:1.0")]
  public interface DictionaryBase : IIdlEntity {

    /// <summary>
    /// Language ids are sent as narrow strings, and InvalidLangID is declared.
    /// </summary>
    [FromIdlName("GetPackages")]
    [ThrowsIdlException(typeof(InvalidLangID))]
    [return: IdlSequence(0L)]
    garvito.ru.InfraServer.DictionaryBase_package.PackageInfo[] GetPackages([WideCharAttribute(false), StringValue()]string sLangId);

    /// <summary>
    /// The result is WideChar(true), an IDL wstring, while both arguments are narrow strings. Three
    /// user exception types are declared.
    /// </summary>
    [FromIdlName("GetHumanReadableName")]
    [ThrowsIdlException(typeof(InvalidName))]
    [ThrowsIdlException(typeof(InvalidObjectID))]
    [ThrowsIdlException(typeof(InvalidLangID))]
    [return: WideCharAttribute(true), StringValue()]
    string GetHumanReadableName([WideCharAttribute(false), StringValue()]string serviceName, [WideCharAttribute(false), StringValue()]string sLangId);
  }

  // codegen from IDL definition of type garvito.ru/InfraServer/GuiManager
  [InterfaceType(IdlTypeInterface.AbstractInterface)]
  [RepositoryID("IDL:garvito.ru/InfraServer/GuiManager:1.0")]
  public interface GuiManager : IIdlEntity {

    /// <summary>
    /// Role names travel as narrow strings, while user names elsewhere in this interface are wide.
    /// </summary>
    [FromIdlName("CreateRole")]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.GuiManager_package.InvalidRoleName))]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.Failure))]
    void CreateRole([WideCharAttribute(false), StringValue()]string name);

    /// <summary>
    /// Declares the same exceptions as CreateRole.
    /// </summary>
    [FromIdlName("DeleteRole")]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.GuiManager_package.InvalidRoleName))]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.Failure))]
    void DeleteRole([WideCharAttribute(false), StringValue()]string name);

    /// <summary>
    /// Returns a sequence of narrow role names with no argument and no declared exception.
    /// </summary>
    [FromIdlName("EnumerateRoles")]
    [return: IdlSequence(0L)]
    [return: WideCharAttribute(false), StringValue()]
    string[] EnumerateRoles();

    /// <summary>
    /// userName is marked WideChar(true), so it is sent as an IDL wstring.
    /// </summary>
    [FromIdlName("EnumerateRolesForUser")]
    [return: IdlSequence(0L)]
    [return: WideCharAttribute(false), StringValue()]
    string[] EnumerateRolesForUser([WideCharAttribute(true), StringValue()]string userName);

    /// <summary>
    /// The two return attributes make the result a sequence of wide strings. This mirrors
    /// EnumerateRolesForUser, which returns narrow role names.
    /// </summary>
    [FromIdlName("EnumerateUsersForRole")]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.GuiManager_package.InvalidRoleName))]
    [return: WideCharAttribute(true), StringValue()]
    [return: IdlSequence(0L)]
    string[] EnumerateUsersForRole([WideCharAttribute(false), StringValue()]string roleName);

    /// <summary>
    /// The role name is narrow and the user name wide, and the parameter order is fixed by the IDL.
    /// </summary>
    [FromIdlName("AddRoleToUser")]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.GuiManager_package.InvalidRoleName))]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.Failure))]
    void AddRoleToUser([WideCharAttribute(false), StringValue()]string roleName, [WideCharAttribute(true), StringValue()]string userName);

    /// <summary>
    /// Takes the same argument layout and exceptions as AddRoleToUser.
    /// </summary>
    [FromIdlName("RemoveRoleFromUser")]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.GuiManager_package.InvalidRoleName))]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.Failure))]
    void RemoveRoleFromUser([WideCharAttribute(false), StringValue()]string roleName, [WideCharAttribute(true), StringValue()]string userName);

    /// <summary>
    /// The four strings together identify the stored layout: a wide user name, then narrow role,
    /// layout and object names. The document is passed in as a BlobIterator.
    /// </summary>
    [FromIdlName("SaveUserConfig")]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.GuiManager_package.InvalidRoleName))]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.GuiManager_package.InvalidUserName))]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.Failure))]
    void SaveUserConfig([WideCharAttribute(true), StringValue()]string userName, [WideCharAttribute(false), StringValue()]string roleName, [WideCharAttribute(false), StringValue()]string layoutName, [WideCharAttribute(false), StringValue()]string objectName, BlobIterator configDoc);

    /// <summary>
    /// Uses the same four keys as SaveUserConfig, but the document comes back as an out parameter.
    /// Failure is not declared here.
    /// </summary>
    [FromIdlName("LoadUserConfig")]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.GuiManager_package.InvalidRoleName))]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.GuiManager_package.InvalidUserName))]
    void LoadUserConfig([WideCharAttribute(true), StringValue()]string userName, [WideCharAttribute(false), StringValue()]string roleName, [WideCharAttribute(false), StringValue()]string layoutName, [WideCharAttribute(false), StringValue()]string objectName, out BlobIterator configDoc);

    /// <summary>
    /// Returns the ConfigRepository type from the _New namespace, not the one declared above. fake
    /// is sent as an IDL long like any other argument.
    /// </summary>
    [FromIdlName("GetConfigRepository")]
    [ThrowsIdlException(typeof(garvito.ru.InfraServer.GuiManager_package.InvalidRoleName))]
    garvito.ru.InfraServer._New.ConfigRepository GetConfigRepository([WideCharAttribute(false), StringValue()]string roleName, int fake);

  }


} // end of namespace garvito.ru.InfraServer
