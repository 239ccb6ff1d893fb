namespace DRAREREX.Application.LicenseTool.Services {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class SaleSoapServiceImplClient : System.ServiceModel.ClientBase<SaleSoapServiceImpl>, SaleSoapServiceImpl {
        
        public SaleSoapServiceImplClient() {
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
        
        public object[] find(string email, string securityHash, long configurationId, long cardType, string cardItentifier, string cardCode, int maxResult) {
            return base.Channel.find(email, securityHash, configurationId, cardType, cardItentifier, cardCode, maxResult);
        }
        
        public GenerateKeyResult generateKey(string configurationSerialNumber, string requestKey) {
            return base.Channel.generateKey(configurationSerialNumber, requestKey);
        }
        
        public object[] findCardTypes(string email, string securityHash) {
            return base.Channel.findCardTypes(email, securityHash);
        }
        
        public RemoteCardType findCardType() {
            return base.Channel.findCardType();
        }
        
        public object[] findManagers(string email, string securityHash, long configurationId) {
            return base.Channel.findManagers(email, securityHash, configurationId);
        }
        
        public RemoteConfiguration findConfigurationById(string email, string securityHash, long configurationId) {
            return base.Channel.findConfigurationById(email, securityHash, configurationId);
        }
        
        public RemoteCompany findCompanyById(string email, string securityHash, long companyId) {
            return base.Channel.findCompanyById(email, securityHash, companyId);
        }
        
        public GenerateKeyResult generateKeyAdvanced(string requestKey, GenerateParams @params) {
            return base.Channel.generateKeyAdvanced(requestKey, @params);
        }
        
        public string tesService(string testString) {
            return base.Channel.tesService(testString);
        }
    }
}
