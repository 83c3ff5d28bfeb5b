namespace MileLio.CreditValidation.TransactT4WS.TransactT4_LecturaTarjetaReference {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ILecturaTarjeta_400.LecturaTarjeta", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Conc" +
        "entrador")]
    public partial class ILecturaTarjeta_400LecturaTarjeta : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MileLio.CreditValidation.TransactT4WS.TransactT4_LecturaTarjetaReference.ILecturaTarjeta_400Configuracion ConfiguracionField;
        
        private string EmpCodField;
        
        private string EmpHASHField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> MultiEmpField;
        
        private string TermCodField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MileLio.CreditValidation.TransactT4WS.TransactT4_LecturaTarjetaReference.ILecturaTarjeta_400Configuracion Configuracion {
            get {
                return this.ConfiguracionField;
            }
            set {
                if ((object.ReferenceEquals(this.ConfiguracionField, value) != true)) {
                    this.ConfiguracionField = value;
                    this.RaisePropertyChanged("Configuracion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string EmpCod {
            get {
                return this.EmpCodField;
            }
            set {
                if ((object.ReferenceEquals(this.EmpCodField, value) != true)) {
                    this.EmpCodField = value;
                    this.RaisePropertyChanged("EmpCod");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string EmpHASH {
            get {
                return this.EmpHASHField;
            }
            set {
                if ((object.ReferenceEquals(this.EmpHASHField, value) != true)) {
                    this.EmpHASHField = value;
                    this.RaisePropertyChanged("EmpHASH");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> MultiEmp {
            get {
                return this.MultiEmpField;
            }
            set {
                if ((this.MultiEmpField.Equals(value) != true)) {
                    this.MultiEmpField = value;
                    this.RaisePropertyChanged("MultiEmp");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string TermCod {
            get {
                return this.TermCodField;
            }
            set {
                if ((object.ReferenceEquals(this.TermCodField, value) != true)) {
                    this.TermCodField = value;
                    this.RaisePropertyChanged("TermCod");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ILecturaTarjeta_400.Configuracion", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Conc" +
        "entrador")]
    public partial class ILecturaTarjeta_400Configuracion : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> GUIModoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ModoEmulacionField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> GUIModo {
            get {
                return this.GUIModoField;
            }
            set {
                if ((this.GUIModoField.Equals(value) != true)) {
                    this.GUIModoField = value;
                    this.RaisePropertyChanged("GUIModo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ModoEmulacion {
            get {
                return this.ModoEmulacionField;
            }
            set {
                if ((this.ModoEmulacionField.Equals(value) != true)) {
                    this.ModoEmulacionField = value;
                    this.RaisePropertyChanged("ModoEmulacion");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ILecturaTarjeta_400.RespuestaPostearLecturaTarjeta", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Conc" +
        "entrador")]
    public partial class ILecturaTarjeta_400RespuestaPostearLecturaTarjeta : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ILecturaTarjeta_400.RespuestaConsultarLecturaTarjeta", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Conc" +
        "entrador")]
    public partial class ILecturaTarjeta_400RespuestaConsultarLecturaTarjeta : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string MsgRespuestaField;
        
        private int Resp_CodigoRespuestaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MileLio.CreditValidation.TransactT4WS.TransactT4_LecturaTarjetaReference.ILecturaTarjeta_400TipoEstadoAvance Resp_EstadoAvanceField;
        
        private bool Resp_LecturaFinalizadaField;
        
        private string Resp_MensajeErrorField;
        
        private int Resp_TokenSegundosReConsultarField;
        
        private string TokenNroField;
        
        private string Track1Field;
        
        private string Track2Field;
        
        private string Track3Field;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string MsgRespuesta {
            get {
                return this.MsgRespuestaField;
            }
            set {
                if ((object.ReferenceEquals(this.MsgRespuestaField, value) != true)) {
                    this.MsgRespuestaField = value;
                    this.RaisePropertyChanged("MsgRespuesta");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MileLio.CreditValidation.TransactT4WS.TransactT4_LecturaTarjetaReference.ILecturaTarjeta_400TipoEstadoAvance Resp_EstadoAvance {
            get {
                return this.Resp_EstadoAvanceField;
            }
            set {
                if ((this.Resp_EstadoAvanceField.Equals(value) != true)) {
                    this.Resp_EstadoAvanceField = value;
                    this.RaisePropertyChanged("Resp_EstadoAvance");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool Resp_LecturaFinalizada {
            get {
                return this.Resp_LecturaFinalizadaField;
            }
            set {
                if ((this.Resp_LecturaFinalizadaField.Equals(value) != true)) {
                    this.Resp_LecturaFinalizadaField = value;
                    this.RaisePropertyChanged("Resp_LecturaFinalizada");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int Resp_TokenSegundosReConsultar {
            get {
                return this.Resp_TokenSegundosReConsultarField;
            }
            set {
                if ((this.Resp_TokenSegundosReConsultarField.Equals(value) != true)) {
                    this.Resp_TokenSegundosReConsultarField = value;
                    this.RaisePropertyChanged("Resp_TokenSegundosReConsultar");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string Track1 {
            get {
                return this.Track1Field;
            }
            set {
                if ((object.ReferenceEquals(this.Track1Field, value) != true)) {
                    this.Track1Field = value;
                    this.RaisePropertyChanged("Track1");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string Track2 {
            get {
                return this.Track2Field;
            }
            set {
                if ((object.ReferenceEquals(this.Track2Field, value) != true)) {
                    this.Track2Field = value;
                    this.RaisePropertyChanged("Track2");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string Track3 {
            get {
                return this.Track3Field;
            }
            set {
                if ((object.ReferenceEquals(this.Track3Field, value) != true)) {
                    this.Track3Field = value;
                    this.RaisePropertyChanged("Track3");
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
namespace MileLio.CreditValidation.TransactT4WS.TransactT4_LecturaTarjetaReference {
    
    
    /// <summary>
    /// La interfaz "ILecturaTarjeta_400" se puede generar automáticamente como una interfaz de canal "ILecturaTarjeta_400Channel" que hereda la interfaz "IClientChannel" y una clase de proxy de canal "ILecturaTarjeta_400Client" que hereda el acceso a ILecturaTarjeta_400Channel y la clase ClientBase´1.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class LecturaTarjeta_400Client : System.ServiceModel.ClientBase<ILecturaTarjeta_400>, ILecturaTarjeta_400 {
        
        /// <summary>
        /// Implemente este método parcial para configurar el punto de conexión de servicio.
        /// </summary>
        /// <param name="serviceEndpoint">El punto de conexión para configurar</param>
        /// <param name="clientCredentials">Credenciales de cliente</param>
        static partial void ConfigureEndpoint(System.ServiceModel.Description.ServiceEndpoint serviceEndpoint, System.ServiceModel.Description.ClientCredentials clientCredentials);
        
        public LecturaTarjeta_400Client() {
        }
        
        public LecturaTarjeta_400Client(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public LecturaTarjeta_400Client(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LecturaTarjeta_400Client(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LecturaTarjeta_400Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public MileLio.CreditValidation.TransactT4WS.TransactT4_LecturaTarjetaReference.ILecturaTarjeta_400RespuestaPostearLecturaTarjeta PostearLecturaTarjeta(MileLio.CreditValidation.TransactT4WS.TransactT4_LecturaTarjetaReference.ILecturaTarjeta_400LecturaTarjeta LecturaTarjeta) {
            return base.Channel.PostearLecturaTarjeta(LecturaTarjeta);
        }
        
        public MileLio.CreditValidation.TransactT4WS.TransactT4_LecturaTarjetaReference.ILecturaTarjeta_400RespuestaConsultarLecturaTarjeta ConsultarLecturaTarjeta(string TokenNro) {
            return base.Channel.ConsultarLecturaTarjeta(TokenNro);
        }
    }
}
