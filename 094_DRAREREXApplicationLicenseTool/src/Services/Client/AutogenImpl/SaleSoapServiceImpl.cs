using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading.Tasks;

namespace DRAREREX.Application.LicenseTool.Services.Client.AutogenImpl
{
	[GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[ServiceContractAttribute(Namespace="soap.salerpc.plugin.sale.com", ConfigurationName="DRAREREX.Application.LicenseTool.Services.Client.AutogenImpl.SaleSoapServiceImpl")]
	public interface SaleSoapServiceImpl
	{
		
		// CODEGEN: Parameter 'findCardTypesReturn' requires additional schema information that cannot be captured using the parameter mode. The specific attribute is 'System.Xml.Serialization.XmlArrayItemAttribute'.
		[XmlSerializerFormatAttribute(Style=OperationFormatStyle.Rpc, Use=OperationFormatUse.Encoded)]
		[ServiceKnownTypeAttribute(typeof(Vector))]
		[ServiceKnownTypeAttribute(typeof(RemoteException))]
		[ServiceKnownTypeAttribute(typeof(SystemComputer))]
		[ServiceKnownTypeAttribute(typeof(SystemHardware))]
		[ServiceKnownTypeAttribute(typeof(SystemModule))]
		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="findCardTypesReturn")]
		object[] findCardTypes(string email, string securityHash);

		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="findCardTypesReturn")]
		Task<object[]> findCardTypesAsync(string email, string securityHash);
		
		[XmlSerializerFormatAttribute(Style=OperationFormatStyle.Rpc, Use=OperationFormatUse.Encoded)]
		[ServiceKnownTypeAttribute(typeof(Vector))]
		[ServiceKnownTypeAttribute(typeof(RemoteException))]
		[ServiceKnownTypeAttribute(typeof(SystemComputer))]
		[ServiceKnownTypeAttribute(typeof(SystemHardware))]
		[ServiceKnownTypeAttribute(typeof(SystemModule))]
		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="findConfigurationByIdReturn")]
		RemoteConfiguration findConfigurationById(string email, string securityHash, long configurationId);

		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="findConfigurationByIdReturn")]
		Task<RemoteConfiguration> findConfigurationByIdAsync(string email, string securityHash, long configurationId);
		
		[XmlSerializerFormatAttribute(Style=OperationFormatStyle.Rpc, Use=OperationFormatUse.Encoded)]
		[ServiceKnownTypeAttribute(typeof(Vector))]
		[ServiceKnownTypeAttribute(typeof(RemoteException))]
		[ServiceKnownTypeAttribute(typeof(SystemComputer))]
		[ServiceKnownTypeAttribute(typeof(SystemHardware))]
		[ServiceKnownTypeAttribute(typeof(SystemModule))]
		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="generateKeyAdvancedConfReturn")]
		GenerateKeyResult generateKeyAdvancedConf(string requestKey, GenerateParams @params);
		
		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="generateKeyAdvancedConfReturn")]
		Task<GenerateKeyResult> generateKeyAdvancedConfAsync(string requestKey, GenerateParams @params);
		
		[XmlSerializerFormatAttribute(Style=OperationFormatStyle.Rpc, Use=OperationFormatUse.Encoded)]
		[ServiceKnownTypeAttribute(typeof(Vector))]
		[ServiceKnownTypeAttribute(typeof(RemoteException))]
		[ServiceKnownTypeAttribute(typeof(SystemComputer))]
		[ServiceKnownTypeAttribute(typeof(SystemHardware))]
		[ServiceKnownTypeAttribute(typeof(SystemModule))]
		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="generateKeyAdvancedReturn")]
		GenerateKeyResult generateKeyAdvanced(string requestKey, GenerateParams @params);
		
		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="generateKeyAdvancedReturn")]
		Task<GenerateKeyResult> generateKeyAdvancedAsync(string requestKey, GenerateParams @params);
		
		[XmlSerializerFormatAttribute(Style=OperationFormatStyle.Rpc, Use=OperationFormatUse.Encoded)]
		[ServiceKnownTypeAttribute(typeof(Vector))]
		[ServiceKnownTypeAttribute(typeof(RemoteException))]
		[ServiceKnownTypeAttribute(typeof(SystemComputer))]
		[ServiceKnownTypeAttribute(typeof(SystemHardware))]
		[ServiceKnownTypeAttribute(typeof(SystemModule))]
		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="tesServiceReturn")]
		string tesService(string testString);
		
		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="tesServiceReturn")]
		Task<string> tesServiceAsync(string testString);
		
		[XmlSerializerFormatAttribute(Style=OperationFormatStyle.Rpc, Use=OperationFormatUse.Encoded)]
		[ServiceKnownTypeAttribute(typeof(Vector))]
		[ServiceKnownTypeAttribute(typeof(RemoteException))]
		[ServiceKnownTypeAttribute(typeof(SystemComputer))]
		[ServiceKnownTypeAttribute(typeof(SystemHardware))]
		[ServiceKnownTypeAttribute(typeof(SystemModule))]
		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="findSystemInformationBySerialNumberReturn")]
		SystemInformation findSystemInformationBySerialNumber(string serialNumber);
		
		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="findSystemInformationBySerialNumberReturn")]
		Task<SystemInformation> findSystemInformationBySerialNumberAsync(string serialNumber);
		
		// CODEGEN: Parameter 'findManagersReturn' requires additional schema information that cannot be captured using the parameter mode. The specific attribute is 'System.Xml.Serialization.XmlArrayItemAttribute'.
		[XmlSerializerFormatAttribute(Style=OperationFormatStyle.Rpc, Use=OperationFormatUse.Encoded)]
		[ServiceKnownTypeAttribute(typeof(Vector))]
		[ServiceKnownTypeAttribute(typeof(RemoteException))]
		[ServiceKnownTypeAttribute(typeof(SystemComputer))]
		[ServiceKnownTypeAttribute(typeof(SystemHardware))]
		[ServiceKnownTypeAttribute(typeof(SystemModule))]
		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="findManagersReturn")]
		object[] findManagers(string email, string securityHash, long configurationId);

		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="findManagersReturn")]
		Task<object[]> findManagersAsync(string email, string securityHash, long configurationId);
		
		[XmlSerializerFormatAttribute(Style=OperationFormatStyle.Rpc, Use=OperationFormatUse.Encoded)]
		[ServiceKnownTypeAttribute(typeof(Vector))]
		[ServiceKnownTypeAttribute(typeof(RemoteException))]
		[ServiceKnownTypeAttribute(typeof(SystemComputer))]
		[ServiceKnownTypeAttribute(typeof(SystemHardware))]
		[ServiceKnownTypeAttribute(typeof(SystemModule))]
		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="generateKeyConfReturn")]
		GenerateKeyResult generateKeyConf(string configurationSerialNumber, string requestKey);
		
		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="generateKeyConfReturn")]
		Task<GenerateKeyResult> generateKeyConfAsync(string configurationSerialNumber, string requestKey);
		
		[XmlSerializerFormatAttribute(Style=OperationFormatStyle.Rpc, Use=OperationFormatUse.Encoded)]
		[ServiceKnownTypeAttribute(typeof(Vector))]
		[ServiceKnownTypeAttribute(typeof(RemoteException))]
		[ServiceKnownTypeAttribute(typeof(SystemComputer))]
		[ServiceKnownTypeAttribute(typeof(SystemHardware))]
		[ServiceKnownTypeAttribute(typeof(SystemModule))]
		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="findCardTypeReturn")]
		RemoteCardType findCardType();

		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="findCardTypeReturn")]
		Task<RemoteCardType> findCardTypeAsync();
		
		[XmlSerializerFormatAttribute(Style=OperationFormatStyle.Rpc, Use=OperationFormatUse.Encoded)]
		[ServiceKnownTypeAttribute(typeof(Vector))]
		[ServiceKnownTypeAttribute(typeof(RemoteException))]
		[ServiceKnownTypeAttribute(typeof(SystemComputer))]
		[ServiceKnownTypeAttribute(typeof(SystemHardware))]
		[ServiceKnownTypeAttribute(typeof(SystemModule))]
		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="generateKeyReturn")]
		GenerateKeyResult generateKey(string configurationSerialNumber, string requestKey);

		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="generateKeyReturn")]
		Task<GenerateKeyResult> generateKeyAsync(string configurationSerialNumber, string requestKey);
		
		[XmlSerializerFormatAttribute(Style=OperationFormatStyle.Rpc, Use=OperationFormatUse.Encoded)]
		[ServiceKnownTypeAttribute(typeof(Vector))]
		[ServiceKnownTypeAttribute(typeof(RemoteException))]
		[ServiceKnownTypeAttribute(typeof(SystemComputer))]
		[ServiceKnownTypeAttribute(typeof(SystemHardware))]
		[ServiceKnownTypeAttribute(typeof(SystemModule))]
		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="findCompanyByIdReturn")]
		RemoteCompany findCompanyById(string email, string securityHash, long companyId);

		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="findCompanyByIdReturn")]
		Task<RemoteCompany> findCompanyByIdAsync(string email, string securityHash, long companyId);
		
		[XmlSerializerFormatAttribute(Style=OperationFormatStyle.Rpc, Use=OperationFormatUse.Encoded)]
		[ServiceKnownTypeAttribute(typeof(Vector))]
		[ServiceKnownTypeAttribute(typeof(RemoteException))]
		[ServiceKnownTypeAttribute(typeof(SystemComputer))]
		[ServiceKnownTypeAttribute(typeof(SystemHardware))]
		[ServiceKnownTypeAttribute(typeof(SystemModule))]
		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="findReturn")]
		object[] find(string email, string securityHash, long configurationId, long cardType, string cardIdentifier, string cardCode, int maxResult);
		
		[OperationContractAttribute(Action="", ReplyAction="*")]
		[return: MessageParameterAttribute(Name="findReturn")]
		Task<object[]> findAsync(string email, string securityHash, long configurationId, long cardType, string cardIdentifier, string cardCode, int maxResult);
	}
}
