namespace MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasCierre_400.Cierre", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Conc" +
        "entrador")]
    public partial class ITarjetasCierre_400Cierre : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> CierreCentralizadoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400Comportamiento ComportamientoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400Configuracion ConfiguracionField;
        
        private string EmpCodField;
        
        private string EmpHASHField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> MultiEmpField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> ProcesadorIdField;
        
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
        public System.Nullable<bool> CierreCentralizado {
            get {
                return this.CierreCentralizadoField;
            }
            set {
                if ((this.CierreCentralizadoField.Equals(value) != true)) {
                    this.CierreCentralizadoField = value;
                    this.RaisePropertyChanged("CierreCentralizado");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400Comportamiento Comportamiento {
            get {
                return this.ComportamientoField;
            }
            set {
                if ((object.ReferenceEquals(this.ComportamientoField, value) != true)) {
                    this.ComportamientoField = value;
                    this.RaisePropertyChanged("Comportamiento");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400Configuracion Configuracion {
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> ProcesadorId {
            get {
                return this.ProcesadorIdField;
            }
            set {
                if ((this.ProcesadorIdField.Equals(value) != true)) {
                    this.ProcesadorIdField = value;
                    this.RaisePropertyChanged("ProcesadorId");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasCierre_400.Comportamiento", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Conc" +
        "entrador")]
    public partial class ITarjetasCierre_400Comportamiento : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ModificarProcesadorIdField;
        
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
        public System.Nullable<bool> ModificarProcesadorId {
            get {
                return this.ModificarProcesadorIdField;
            }
            set {
                if ((this.ModificarProcesadorIdField.Equals(value) != true)) {
                    this.ModificarProcesadorIdField = value;
                    this.RaisePropertyChanged("ModificarProcesadorId");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasCierre_400.Configuracion", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Conc" +
        "entrador")]
    public partial class ITarjetasCierre_400Configuracion : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> GUIModoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> ImpresionCopiasField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> ImpresionModoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ImpresionNombreImpresoraField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> ImpresionTipoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> ImpresionTipoImpresoraField;
        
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
        public System.Nullable<int> ImpresionCopias {
            get {
                return this.ImpresionCopiasField;
            }
            set {
                if ((this.ImpresionCopiasField.Equals(value) != true)) {
                    this.ImpresionCopiasField = value;
                    this.RaisePropertyChanged("ImpresionCopias");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> ImpresionModo {
            get {
                return this.ImpresionModoField;
            }
            set {
                if ((this.ImpresionModoField.Equals(value) != true)) {
                    this.ImpresionModoField = value;
                    this.RaisePropertyChanged("ImpresionModo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ImpresionNombreImpresora {
            get {
                return this.ImpresionNombreImpresoraField;
            }
            set {
                if ((object.ReferenceEquals(this.ImpresionNombreImpresoraField, value) != true)) {
                    this.ImpresionNombreImpresoraField = value;
                    this.RaisePropertyChanged("ImpresionNombreImpresora");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> ImpresionTipo {
            get {
                return this.ImpresionTipoField;
            }
            set {
                if ((this.ImpresionTipoField.Equals(value) != true)) {
                    this.ImpresionTipoField = value;
                    this.RaisePropertyChanged("ImpresionTipo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> ImpresionTipoImpresora {
            get {
                return this.ImpresionTipoImpresoraField;
            }
            set {
                if ((this.ImpresionTipoImpresoraField.Equals(value) != true)) {
                    this.ImpresionTipoImpresoraField = value;
                    this.RaisePropertyChanged("ImpresionTipoImpresora");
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
}
