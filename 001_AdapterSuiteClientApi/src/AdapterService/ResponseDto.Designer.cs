#pragma warning disable 1591

namespace AdapterSuite.ClientApi.AdapterService {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ResponseDto", Namespace="http://schemas.datacontract.org/2004/07/AdapterSuite.AdapterService.Dto")]
    [System.SerializableAttribute()]
    public class ResponseDto : Dto {
        
        [System.Runtime.Serialization.OptionalField()]
        private string BodyField;

        [System.Runtime.Serialization.OptionalField()]
        private string WarningMessageField;

        [System.Runtime.Serialization.OptionalField()]
        private int WarningNumberField;

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Body {
            get {
                return this.BodyField;
            }
            set {
                if ((object.ReferenceEquals(this.BodyField, value) != true)) {
                    this.BodyField = value;
                    this.RaisePropertyChanged("Body");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string WarningMessage {
            get {
                return this.WarningMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.WarningMessageField, value) != true)) {
                    this.WarningMessageField = value;
                    this.RaisePropertyChanged("WarningMessage");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WarningNumber {
            get {
                return this.WarningNumberField;
            }
            set {
                if ((this.WarningNumberField.Equals(value) != true)) {
                    this.WarningNumberField = value;
                    this.RaisePropertyChanged("WarningNumber");
                }
            }
        }
    }
}
#pragma warning restore 1591
