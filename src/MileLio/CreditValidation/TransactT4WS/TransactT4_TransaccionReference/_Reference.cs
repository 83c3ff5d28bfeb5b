#pragma warning disable 1591

namespace MileLio.CreditValidation.TransactT4WS.TransactT4_TransaccionReference {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasTransaccion_400.Comportamiento", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Concentrador")]
    [System.SerializableAttribute()]
    public class ITarjetasTransaccion_400Comportamiento : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ModificarCuotasField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ModificarDecretoLeyField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ModificarFacturaField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ModificarMonedaField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ModificarMontosField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ModificarPlanField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ModificarTarjetaField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ModificarTipoCuentaField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ModificarCuotas {
            get {
                return this.ModificarCuotasField;
            }
            set {
                if ((this.ModificarCuotasField.Equals(value) != true)) {
                    this.ModificarCuotasField = value;
                    this.RaisePropertyChanged("ModificarCuotas");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ModificarDecretoLey {
            get {
                return this.ModificarDecretoLeyField;
            }
            set {
                if ((this.ModificarDecretoLeyField.Equals(value) != true)) {
                    this.ModificarDecretoLeyField = value;
                    this.RaisePropertyChanged("ModificarDecretoLey");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ModificarFactura {
            get {
                return this.ModificarFacturaField;
            }
            set {
                if ((this.ModificarFacturaField.Equals(value) != true)) {
                    this.ModificarFacturaField = value;
                    this.RaisePropertyChanged("ModificarFactura");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ModificarMoneda {
            get {
                return this.ModificarMonedaField;
            }
            set {
                if ((this.ModificarMonedaField.Equals(value) != true)) {
                    this.ModificarMonedaField = value;
                    this.RaisePropertyChanged("ModificarMoneda");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ModificarMontos {
            get {
                return this.ModificarMontosField;
            }
            set {
                if ((this.ModificarMontosField.Equals(value) != true)) {
                    this.ModificarMontosField = value;
                    this.RaisePropertyChanged("ModificarMontos");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ModificarPlan {
            get {
                return this.ModificarPlanField;
            }
            set {
                if ((this.ModificarPlanField.Equals(value) != true)) {
                    this.ModificarPlanField = value;
                    this.RaisePropertyChanged("ModificarPlan");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ModificarTarjeta {
            get {
                return this.ModificarTarjetaField;
            }
            set {
                if ((this.ModificarTarjetaField.Equals(value) != true)) {
                    this.ModificarTarjetaField = value;
                    this.RaisePropertyChanged("ModificarTarjeta");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ModificarTipoCuenta {
            get {
                return this.ModificarTipoCuentaField;
            }
            set {
                if ((this.ModificarTipoCuentaField.Equals(value) != true)) {
                    this.ModificarTipoCuentaField = value;
                    this.RaisePropertyChanged("ModificarTipoCuenta");
                }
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasTransaccion_400.TransaccionExtendida", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Concentrador")]
    [System.SerializableAttribute()]
    public class ITarjetasTransaccion_400TransaccionExtendida : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> CuotasField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> DecretoLeyIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> PlanIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TarjetaCVCField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TarjetaControlField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TarjetaDocIdentidadField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> TarjetaNroField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TarjetaTitularField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TarjetaVencimentoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> TipoCuentaIdField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> Cuotas {
            get {
                return this.CuotasField;
            }
            set {
                if ((this.CuotasField.Equals(value) != true)) {
                    this.CuotasField = value;
                    this.RaisePropertyChanged("Cuotas");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> DecretoLeyId {
            get {
                return this.DecretoLeyIdField;
            }
            set {
                if ((this.DecretoLeyIdField.Equals(value) != true)) {
                    this.DecretoLeyIdField = value;
                    this.RaisePropertyChanged("DecretoLeyId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> PlanId {
            get {
                return this.PlanIdField;
            }
            set {
                if ((this.PlanIdField.Equals(value) != true)) {
                    this.PlanIdField = value;
                    this.RaisePropertyChanged("PlanId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string TarjetaCVC {
            get {
                return this.TarjetaCVCField;
            }
            set {
                if ((object.ReferenceEquals(this.TarjetaCVCField, value) != true)) {
                    this.TarjetaCVCField = value;
                    this.RaisePropertyChanged("TarjetaCVC");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string TarjetaControl {
            get {
                return this.TarjetaControlField;
            }
            set {
                if ((object.ReferenceEquals(this.TarjetaControlField, value) != true)) {
                    this.TarjetaControlField = value;
                    this.RaisePropertyChanged("TarjetaControl");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string TarjetaDocIdentidad {
            get {
                return this.TarjetaDocIdentidadField;
            }
            set {
                if ((object.ReferenceEquals(this.TarjetaDocIdentidadField, value) != true)) {
                    this.TarjetaDocIdentidadField = value;
                    this.RaisePropertyChanged("TarjetaDocIdentidad");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<double> TarjetaNro {
            get {
                return this.TarjetaNroField;
            }
            set {
                if ((this.TarjetaNroField.Equals(value) != true)) {
                    this.TarjetaNroField = value;
                    this.RaisePropertyChanged("TarjetaNro");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string TarjetaTitular {
            get {
                return this.TarjetaTitularField;
            }
            set {
                if ((object.ReferenceEquals(this.TarjetaTitularField, value) != true)) {
                    this.TarjetaTitularField = value;
                    this.RaisePropertyChanged("TarjetaTitular");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string TarjetaVencimento {
            get {
                return this.TarjetaVencimentoField;
            }
            set {
                if ((object.ReferenceEquals(this.TarjetaVencimentoField, value) != true)) {
                    this.TarjetaVencimentoField = value;
                    this.RaisePropertyChanged("TarjetaVencimento");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> TipoCuentaId {
            get {
                return this.TipoCuentaIdField;
            }
            set {
                if ((this.TipoCuentaIdField.Equals(value) != true)) {
                    this.TipoCuentaIdField = value;
                    this.RaisePropertyChanged("TipoCuentaId");
                }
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasTransaccion_400.RespuestaPostearTransaccion", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Concentrador")]
    [System.SerializableAttribute()]
    public class ITarjetasTransaccion_400RespuestaPostearTransaccion : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int Resp_CodigoRespuestaField;
        
        private string Resp_MensajeErrorField;
        
        private string TokenNroField;
        
        private int TokenSegundosConsultarField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int Resp_CodigoRespuesta {
            get {
                return this.Resp_CodigoRespuestaField;
            }
            set {
                if ((this.Resp_CodigoRespuestaField.Equals(value) != true)) {
                    this.Resp_CodigoRespuestaField = value;
                    this.RaisePropertyChanged("Resp_CodigoRespuesta");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string Resp_MensajeError {
            get {
                return this.Resp_MensajeErrorField;
            }
            set {
                if ((object.ReferenceEquals(this.Resp_MensajeErrorField, value) != true)) {
                    this.Resp_MensajeErrorField = value;
                    this.RaisePropertyChanged("Resp_MensajeError");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string TokenNro {
            get {
                return this.TokenNroField;
            }
            set {
                if ((object.ReferenceEquals(this.TokenNroField, value) != true)) {
                    this.TokenNroField = value;
                    this.RaisePropertyChanged("TokenNro");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int TokenSegundosConsultar {
            get {
                return this.TokenSegundosConsultarField;
            }
            set {
                if ((this.TokenSegundosConsultarField.Equals(value) != true)) {
                    this.TokenSegundosConsultarField = value;
                    this.RaisePropertyChanged("TokenSegundosConsultar");
                }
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
}

#pragma warning restore 1591
