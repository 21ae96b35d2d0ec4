#pragma warning disable 1591

namespace AdapterSuite.ClientApi.AdapterService {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Dto", Namespace="http://schemas.datacontract.org/2004/07/AdapterSuite.AdapterService.Dto")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ResponseDto))]
    public class Dto : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AdapterServiceClient : System.ServiceModel.DuplexClientBase<AdapterSuite.ClientApi.AdapterService.IAdapterService>, AdapterSuite.ClientApi.AdapterService.IAdapterService {
        
        public AdapterServiceClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }

        public AdapterServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }
        
        public AdapterServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public AdapterServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public AdapterServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }
        
        public void SendRequest(string request) {
            base.Channel.SendRequest(request);
        }
        
        public AdapterSuite.ClientApi.AdapterService.ResponseDto GetResponse() {
            return base.Channel.GetResponse();
        }
        
        public void Subscribe() {
            base.Channel.Subscribe();
        }
        
        public int GetConnectedClients() {
            return base.Channel.GetConnectedClients();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AdapterAdminServiceClient : System.ServiceModel.ClientBase<AdapterSuite.ClientApi.AdapterService.IAdapterAdminService>, AdapterSuite.ClientApi.AdapterService.IAdapterAdminService {
        
        public AdapterAdminServiceClient() {
        }
        
        public AdapterAdminServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AdapterAdminServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AdapterAdminServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AdapterAdminServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string BackupDatabase(string filename, bool overWrite) {
            return base.Channel.BackupDatabase(filename, overWrite);
        }
        
        public bool RestoreDatabase(string filename) {
            return base.Channel.RestoreDatabase(filename);
        }
        
        public void ExportAuditTrail(string filepath) {
            base.Channel.ExportAuditTrail(filepath);
        }
        
        public void CleardownAuditTrail() {
            base.Channel.CleardownAuditTrail();
        }
    }
}
