namespace DRAREREX.Application.LicenseTool.Services.Client.AutogenImpl
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="bean.soap.salerpc.plugin.sale.com")]
    public class SystemModule {
        
        private string activatedQuantityField;
        
        private string nonActivatedQuantityField;
        
        private string typeField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string activatedQuantity {
            get {
                return this.activatedQuantityField;
            }
            set {
                this.activatedQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string nonActivatedQuantity {
            get {
                return this.nonActivatedQuantityField;
            }
            set {
                this.nonActivatedQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="bean.soap.salerpc.plugin.sale.com")]
    public class SystemComputer {
        
        private SystemHardware[] hardwaresField;
        
        private SystemModule[] modulesField;
        
        private string nameField;
        
        private string osVersionField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public SystemHardware[] hardwares {
            get {
                return this.hardwaresField;
            }
            set {
                this.hardwaresField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public SystemModule[] modules {
            get {
                return this.modulesField;
            }
            set {
                this.modulesField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string osVersion {
            get {
                return this.osVersionField;
            }
            set {
                this.osVersionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="bean.soap.salerpc.plugin.sale.com")]
    public class SystemHardware {
        
        private string idField;
        
        private string valueField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="bean.soap.salerpc.plugin.sale.com")]
    public class SystemType {
        
        private string idField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="bean.soap.salerpc.plugin.sale.com")]
    public class GenerateKeyResult {
        
        private string errorKeyField;
        
        private object[] errorParamsField;
        
        private byte[] keyField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string errorKey {
            get {
                return this.errorKeyField;
            }
            set {
                this.errorKeyField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public object[] errorParams {
            get {
                return this.errorParamsField;
            }
            set {
                this.errorParamsField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true, DataType="base64Binary")]
        public byte[] key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="bean.soap.salerpc.plugin.sale.com")]
    public class GenerateParams {
        
        private bool demoField;
        
        public bool demo {
            get {
                return this.demoField;
            }
            set {
                this.demoField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="bean.soap.salerpc.plugin.sale.com")]
    public class RemoteConfiguration {
        
        private RemoteCategory categoryField;
        
        private RemoteCompany companyField;
        
        private System.Nullable<System.DateTime> createdField;
        
        private RemoteUser creatorField;
        
        private System.Nullable<long> idField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public RemoteCategory category {
            get {
                return this.categoryField;
            }
            set {
                this.categoryField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public RemoteCompany company {
            get {
                return this.companyField;
            }
            set {
                this.companyField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> created {
            get {
                return this.createdField;
            }
            set {
                this.createdField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public RemoteUser creator {
            get {
                return this.creatorField;
            }
            set {
                this.creatorField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<long> id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="bean.soap.salerpc.plugin.sale.com")]
    public class RemoteCategory {
        
        private System.Nullable<long> idField;
        
        private string nameField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<long> id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="bean.soap.salerpc.plugin.sale.com")]
    public class RemoteCompany {
        
        private System.Nullable<long> idField;
        
        private string nameField;
        
        private string opfField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<long> id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string opf {
            get {
                return this.opfField;
            }
            set {
                this.opfField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="bean.soap.salerpc.plugin.sale.com")]
    public class RemoteUser {
        
        private System.Nullable<long> idField;
        
        private string loginField;
        
        private string nameField;
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public System.Nullable<long> id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string login {
            get {
                return this.loginField;
            }
            set {
                this.loginField = value;
            }
        }
        
        [System.Xml.Serialization.SoapElementAttribute(IsNullable=true)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SaleSoapServiceImplClient : System.ServiceModel.ClientBase<DRAREREX.Application.LicenseTool.Services.Client.AutogenImpl.SaleSoapServiceImpl>, DRAREREX.Application.LicenseTool.Services.Client.AutogenImpl.SaleSoapServiceImpl {
        
        public SaleSoapServiceImplClient() {
        }
        
        public SaleSoapServiceImplClient(System.Uri wsdlPath) {
            if(wsdlPath != null ) {
                this.Endpoint.ListenUri = wsdlPath;
                Endpoint.Address = new System.ServiceModel.EndpointAddress(wsdlPath, Endpoint.Address.Identity, Endpoint.Address.Headers);
            }
        }
        
        public SaleSoapServiceImplClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SaleSoapServiceImplClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SaleSoapServiceImplClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SaleSoapServiceImplClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public object[] findCardTypes(string email, string securityHash) {
            return base.Channel.findCardTypes(email, securityHash);
        }
        
        public System.Threading.Tasks.Task<object[]> findCardTypesAsync(string email, string securityHash) {
            return base.Channel.findCardTypesAsync(email, securityHash);
        }
        
        public RemoteConfiguration findConfigurationById(string email, string securityHash, long configurationId) {
            return base.Channel.findConfigurationById(email, securityHash, configurationId);
        }
        
        public System.Threading.Tasks.Task<RemoteConfiguration> findConfigurationByIdAsync(string email, string securityHash, long configurationId) {
            return base.Channel.findConfigurationByIdAsync(email, securityHash, configurationId);
        }
        
        public GenerateKeyResult generateKeyAdvancedConf(string requestKey, GenerateParams @params) {
            return base.Channel.generateKeyAdvancedConf(requestKey, @params);
        }
        
        public System.Threading.Tasks.Task<GenerateKeyResult> generateKeyAdvancedConfAsync(string requestKey, GenerateParams @params) {
            return base.Channel.generateKeyAdvancedConfAsync(requestKey, @params);
        }
        
        public GenerateKeyResult generateKeyAdvanced(string requestKey, GenerateParams @params) {
            return base.Channel.generateKeyAdvanced(requestKey, @params);
        }
        
        public System.Threading.Tasks.Task<GenerateKeyResult> generateKeyAdvancedAsync(string requestKey, GenerateParams @params) {
            return base.Channel.generateKeyAdvancedAsync(requestKey, @params);
        }
        
        public string tesService(string testString) {
            return base.Channel.tesService(testString);
        }
        
        public System.Threading.Tasks.Task<string> tesServiceAsync(string testString) {
            return base.Channel.tesServiceAsync(testString);
        }
        
        public SystemInformation findSystemInformationBySerialNumber(string serialNumber) {
            return base.Channel.findSystemInformationBySerialNumber(serialNumber);
        }
        
        public System.Threading.Tasks.Task<SystemInformation> findSystemInformationBySerialNumberAsync(string serialNumber) {
            return base.Channel.findSystemInformationBySerialNumberAsync(serialNumber);
        }
        
        public object[] findManagers(string email, string securityHash, long configurationId) {
            return base.Channel.findManagers(email, securityHash, configurationId);
        }
        
        public System.Threading.Tasks.Task<object[]> findManagersAsync(string email, string securityHash, long configurationId) {
            return base.Channel.findManagersAsync(email, securityHash, configurationId);
        }
        
        public GenerateKeyResult generateKeyConf(string configurationSerialNumber, string requestKey) {
            return base.Channel.generateKeyConf(configurationSerialNumber, requestKey);
        }
        
        public System.Threading.Tasks.Task<GenerateKeyResult> generateKeyConfAsync(string configurationSerialNumber, string requestKey) {
            return base.Channel.generateKeyConfAsync(configurationSerialNumber, requestKey);
        }
        
        public RemoteCardType findCardType() {
            return base.Channel.findCardType();
        }
        
        public System.Threading.Tasks.Task<RemoteCardType> findCardTypeAsync() {
            return base.Channel.findCardTypeAsync();
        }
        
        public GenerateKeyResult generateKey(string configurationSerialNumber, string requestKey) {
            return base.Channel.generateKey(configurationSerialNumber, requestKey);
        }
        
        public System.Threading.Tasks.Task<GenerateKeyResult> generateKeyAsync(string configurationSerialNumber, string requestKey) {
            return base.Channel.generateKeyAsync(configurationSerialNumber, requestKey);
        }
        
        public RemoteCompany findCompanyById(string email, string securityHash, long companyId) {
            return base.Channel.findCompanyById(email, securityHash, companyId);
        }
        
        public System.Threading.Tasks.Task<RemoteCompany> findCompanyByIdAsync(string email, string securityHash, long companyId) {
            return base.Channel.findCompanyByIdAsync(email, securityHash, companyId);
        }
        
        public object[] find(string email, string securityHash, long configurationId, long cardType, string cardIdentifier, string cardCode, int maxResult) {
            return base.Channel.find(email, securityHash, configurationId, cardType, cardIdentifier, cardCode, maxResult);
        }
        
        public System.Threading.Tasks.Task<object[]> findAsync(string email, string securityHash, long configurationId, long cardType, string cardIdentifier, string cardCode, int maxResult) {
            return base.Channel.findAsync(email, securityHash, configurationId, cardType, cardIdentifier, cardCode, maxResult);
        }
    }
}
