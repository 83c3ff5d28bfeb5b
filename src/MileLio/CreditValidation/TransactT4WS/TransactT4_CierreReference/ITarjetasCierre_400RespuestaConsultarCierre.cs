/*
 * Holds the reply to a close-query call as a tree of data contracts that the
 * DataContractSerializer fills from the service's XML. The outer type carries status members and
 * an array of IDatosCierre entries. Each entry's Extendida object leads to Productos, each product
 * to Monedas, each currency to Planes, and each plan to two arrays of Decretos items, whose Venta,
 * Anulacion and Devolucion objects hold the counts and amounts at the bottom of the tree. All ten
 * types share one pattern: private fields behind properties whose setters store a value and raise
 * PropertyChanged only when the value differs by the setter's own test. Each type also keeps an
 * ExtensionDataObject so elements it does not know survive a read-then-write round trip.
 */
namespace MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference {
    
    
    /// <summary>
    /// The contract Name uses the dotted outer-and-inner spelling, and all ten types share the same
    /// Namespace string. The serializer matches XML elements by these strings, not by the C# class
    /// names. Renaming the class leaves the wire format unchanged, but editing Name or Namespace
    /// stops replies from binding to this type. Serializable also lets formatter-based serializers
    /// store the private fields directly, and DebuggerStepThrough makes the debugger step over
    /// these accessors.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasCierre_400.RespuestaConsultarCierre", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Concentrador")]
    public class ITarjetasCierre_400RespuestaConsultarCierre : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// NonSerialized keeps this field out of formatter-based serialization. The
        /// DataContractSerializer fills it through the ExtensionData property with any element it
        /// could not match to a member, and writes those elements back when the object is
        /// serialized again.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// OptionalField only matters to formatter-based serialization: a stored stream that lacks
        /// this field still loads, and the field is left null. It matches the DataMember on
        /// DatosCierre, which has no IsRequired, so a reply without the element also leaves it
        /// null.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosCierre[] DatosCierreField;
        
        /// <summary>
        /// Estado backs a required member, so it has no OptionalField mark, unlike DatosCierreField
        /// and Resp_EstadoAvanceField. A formatter stream missing this field would not load. The
        /// same holds for each other field here without that attribute.
        /// </summary>
        private string EstadoField;
        
        /// <summary>
        /// A plain bool that starts as false. Because the member is required, a successful XML read
        /// always sets it from the reply.
        /// </summary>
        private bool Resp_CierreFinalizadoField;
        
        /// <summary>
        /// An int that starts at 0 and is always written by a successful read, because its member
        /// is required.
        /// </summary>
        private int Resp_CodigoRespuestaField;
        
        /// <summary>
        /// Optional like DatosCierreField. If the reply omits Resp_EstadoAvance, this keeps the
        /// default value of its type.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400TipoEstadoAvance Resp_EstadoAvanceField;
        
        /// <summary>
        /// Backs a required string. The element must be present, but a nil element still leaves
        /// this null.
        /// </summary>
        private string Resp_MensajeErrorField;
        
        /// <summary>
        /// The int value is taken as sent. No range check is applied to it here.
        /// </summary>
        private int Resp_TokenSegundosReConsultarField;
        
        /// <summary>
        /// Required string. It is null after a read only when the reply sends it as nil.
        /// </summary>
        private string TokenNroField;
        
        /// <summary>
        /// The array reference is stored as received. Callers share the same instance, so edits to
        /// its elements are visible through Voucher and raise no event.
        /// </summary>
        private string[] VoucherField;
        
        /// <summary>
        /// Browsable(false) hides this property from property grids. It appears only on the outer
        /// type; the nine nested types expose ExtensionData without it. The setter stores any
        /// value, including null, with no equality check and no PropertyChanged. Clearing it drops
        /// the unmatched elements that would otherwise be written back.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// Without IsRequired, a reply that omits DatosCierre deserializes without error and leaves
        /// the array null. Code that walks the tree must test for null before iterating, and an
        /// empty array is a separate case that yields zero entries.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosCierre[] DatosCierre {
            get {
                return this.DatosCierreField;
            }
            set {
                // The test compares references only. Assigning the same array instance again
                // raises nothing, and so does changing its elements in place. A different array
                // with identical contents raises the event, because it is a new reference.
                if ((object.ReferenceEquals(this.DatosCierreField, value) != true)) {
                    this.DatosCierreField = value;
                    this.RaisePropertyChanged("DatosCierre");
                }
            }
        }
        
        /// <summary>
        /// IsRequired=true makes the serializer throw a SerializationException when the Estado
        /// element is absent. The same happens when Estado arrives out of the member order, since
        /// the reader then cannot match it. The serializer orders members alphabetically here
        /// because no Order is given.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string Estado {
            get {
                return this.EstadoField;
            }
            set {
                // Strings are compared by reference, not by text. Setting Estado to a new string
                // with the same characters still raises PropertyChanged. Setting null over null
                // raises nothing, because ReferenceEquals(null, null) is true.
                if ((object.ReferenceEquals(this.EstadoField, value) != true)) {
                    this.EstadoField = value;
                    this.RaisePropertyChanged("Estado");
                }
            }
        }
        
        /// <summary>
        /// This required bool throws on deserialization when missing, like the other IsRequired
        /// members. An explicit false in the reply looks the same as the default.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool Resp_CierreFinalizado {
            get {
                return this.Resp_CierreFinalizadoField;
            }
            set {
                // bool.Equals compares values, so assigning true twice raises one event, on the
                // first change only.
                if ((this.Resp_CierreFinalizadoField.Equals(value) != true)) {
                    this.Resp_CierreFinalizadoField = value;
                    this.RaisePropertyChanged("Resp_CierreFinalizado");
                }
            }
        }
        
        /// <summary>
        /// This required int behaves like the other IsRequired members: a missing element aborts
        /// the whole read rather than leaving 0.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int Resp_CodigoRespuesta {
            get {
                return this.Resp_CodigoRespuestaField;
            }
            set {
                // The value is compared with int.Equals. Setting 0 on a fresh object raises
                // nothing, because the field already holds 0.
                if ((this.Resp_CodigoRespuestaField.Equals(value) != true)) {
                    this.Resp_CodigoRespuestaField = value;
                    this.RaisePropertyChanged("Resp_CodigoRespuesta");
                }
            }
        }
        
        /// <summary>
        /// This member is optional, so a reply without it keeps the field's default and raises no
        /// error. Only DatosCierre and this member lack IsRequired in the outer type.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400TipoEstadoAvance Resp_EstadoAvance {
            get {
                return this.Resp_EstadoAvanceField;
            }
            set {
                // This member is compared with its type's Equals, as the value-typed members are,
                // rather than by reference like the string and array members.
                if ((this.Resp_EstadoAvanceField.Equals(value) != true)) {
                    this.Resp_EstadoAvanceField = value;
                    this.RaisePropertyChanged("Resp_EstadoAvance");
                }
            }
        }
        
        /// <summary>
        /// Required string. The rule is the same as Estado: the element must be present, but a nil
        /// element still yields null.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string Resp_MensajeError {
            get {
                return this.Resp_MensajeErrorField;
            }
            set {
                // The reference comparison means a new string with the same message text still
                // raises PropertyChanged.
                if ((object.ReferenceEquals(this.Resp_MensajeErrorField, value) != true)) {
                    this.Resp_MensajeErrorField = value;
                    this.RaisePropertyChanged("Resp_MensajeError");
                }
            }
        }
        
        /// <summary>
        /// Required int. It is stored exactly as received, with no check on sign or range.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int Resp_TokenSegundosReConsultar {
            get {
                return this.Resp_TokenSegundosReConsultarField;
            }
            set {
                // Assigning the value already held raises no event. For example, 30 over 30 is
                // silent, and 30 over 0 fires once.
                if ((this.Resp_TokenSegundosReConsultarField.Equals(value) != true)) {
                    this.Resp_TokenSegundosReConsultarField = value;
                    this.RaisePropertyChanged("Resp_TokenSegundosReConsultar");
                }
            }
        }
        
        /// <summary>
        /// Required string. Like Estado, it may still be null when the reply marks it nil.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string TokenNro {
            get {
                return this.TokenNroField;
            }
            set {
                // The value is compared by reference. Equal text in a different string instance
                // counts as a change.
                if ((object.ReferenceEquals(this.TokenNroField, value) != true)) {
                    this.TokenNroField = value;
                    this.RaisePropertyChanged("TokenNro");
                }
            }
        }
        
        /// <summary>
        /// Required array. The element must appear, but it may be nil (leaving null) or empty
        /// (leaving a zero-length array), and callers should handle both.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string[] Voucher {
            get {
                return this.VoucherField;
            }
            set {
                // The array is compared by reference, as in DatosCierre. Writing into an element
                // of the existing array raises no notification.
                if ((object.ReferenceEquals(this.VoucherField, value) != true)) {
                    this.VoucherField = value;
                    this.RaisePropertyChanged("Voucher");
                }
            }
        }
        
        /// <summary>
        /// The outer type and each nested type have their own PropertyChanged event. A change deep
        /// in the tree, such as a Venta amount, raises only on that Venta object, never on its
        /// parents or on this root.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Every setter in this class funnels through here with its own property name as a literal.
        /// Renaming a property without updating that string would send listeners the old name. It
        /// is protected so derived types can raise the event for their own members.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The handler is read into a local once. A subscriber that detaches between the null
            // test and the call then cannot cause a NullReferenceException.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no subscribers, nothing is allocated and the setter costs only the store. This
            // includes the case during deserialization, before any handler is attached.
            if ((propertyChanged != null)) {
                // Handlers run synchronously on the thread that called the setter. An exception
                // from a handler propagates out of the setter, after the field has already been
                // updated.
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// IDatosCierre is one element of the root's DatosCierre array. Its members are all
        /// optional, so any of them may be missing and stay at their defaults without failing the
        /// read. Its Extendida member opens the detailed subtree.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.SerializableAttribute()]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.ComponentModel.DesignerCategoryAttribute("code")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasCierre_400.RespuestaConsultarCierre.IDatosCierre", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Concentrador")]
        public class IDatosCierre : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
            
            /// <summary>
            /// Serves the same round-trip role as the root's extension field, but it is scoped to
            /// one IDatosCierre element.
            /// </summary>
            [global::System.NonSerializedAttribute()]
            private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
            
            /// <summary>
            /// This field and every field after it in the nested types carry OptionalField,
            /// matching DataMember attributes that lack IsRequired. A missing element therefore
            /// never throws in these types.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private bool AprobadoField;
            
            /// <summary>
            /// This string holds null when the element is absent. That cannot be told apart from an
            /// explicit nil.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private string CodRespuestaField;
            
            /// <summary>
            /// A reference to the next level. It stays null when the reply omits Extendida, so
            /// readers must test it before reaching Productos.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosCierreExtendida ExtendidaField;
            
            /// <summary>
            /// Lote is held as a double, not an integer. Any whole-number use by callers depends on
            /// conversion done elsewhere.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double LoteField;
            
            /// <summary>
            /// Optional string, null when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private string MsgRespuestaField;
            
            /// <summary>
            /// Optional string, left null when the reply omits it.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private string NroAutorizacionField;
            
            /// <summary>
            /// Optional int that reads as 0 when absent. A sent 0 looks the same.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int ProcesadorIdField;
            
            /// <summary>
            /// The setter stores the value without comparison or notification, the same as the
            /// root's version.
            /// </summary>
            public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }
            
            /// <summary>
            /// Without IsRequired, a missing Aprobado reads as false. That looks exactly like an
            /// explicit false in the reply.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public bool Aprobado {
                get {
                    return this.AprobadoField;
                }
                set {
                    // The bool is compared by value, so assigning the current value raises
                    // nothing.
                    if ((this.AprobadoField.Equals(value) != true)) {
                        this.AprobadoField = value;
                        this.RaisePropertyChanged("Aprobado");
                    }
                }
            }
            
            /// <summary>
            /// The string is compared by reference in the setter below.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public string CodRespuesta {
                get {
                    return this.CodRespuestaField;
                }
                set {
                    // A new string instance with the same code text still counts as a change and
                    // raises PropertyChanged.
                    if ((object.ReferenceEquals(this.CodRespuestaField, value) != true)) {
                        this.CodRespuestaField = value;
                        this.RaisePropertyChanged("CodRespuesta");
                    }
                }
            }
            
            /// <summary>
            /// Replacing Extendida raises PropertyChanged on this IDatosCierre. Editing members
            /// inside the existing Extendida raises events only on that child object.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosCierreExtendida Extendida {
                get {
                    return this.ExtendidaField;
                }
                set {
                    // A reference comparison: reassigning the same Extendida instance raises
                    // nothing.
                    if ((object.ReferenceEquals(this.ExtendidaField, value) != true)) {
                        this.ExtendidaField = value;
                        this.RaisePropertyChanged("Extendida");
                    }
                }
            }
            
            /// <summary>
            /// Lote uses double equality in its setter.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double Lote {
                get {
                    return this.LoteField;
                }
                set {
                    // double.Equals treats 0.0 and -0.0 as equal, so assigning -0.0 over 0.0
                    // raises no event. It also treats NaN as equal to NaN, so a second NaN
                    // assignment is silent too.
                    if ((this.LoteField.Equals(value) != true)) {
                        this.LoteField = value;
                        this.RaisePropertyChanged("Lote");
                    }
                }
            }
            
            /// <summary>
            /// Optional string, compared by reference when set.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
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
            
            /// <summary>
            /// Optional string. An absent element leaves null, and a new string instance with the
            /// same text still raises the event.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public string NroAutorizacion {
                get {
                    return this.NroAutorizacionField;
                }
                set {
                    if ((object.ReferenceEquals(this.NroAutorizacionField, value) != true)) {
                        this.NroAutorizacionField = value;
                        this.RaisePropertyChanged("NroAutorizacion");
                    }
                }
            }
            
            /// <summary>
            /// An int compared by value. For example, setting 5 over 5 is silent, and 7 over 5
            /// fires once.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int ProcesadorId {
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
            
            /// <summary>
            /// This event belongs to this IDatosCierre alone. Listeners on the root are not told of
            /// these changes.
            /// </summary>
            public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            
            /// <summary>
            /// This is a separate copy of the root's raise helper, with the same local-copy guard.
            /// Each nested type has its own, so none of them share handlers.
            /// </summary>
            protected void RaisePropertyChanged(string propertyName) {
                global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
                if ((propertyChanged != null)) {
                    propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
        }
        
        /// <summary>
        /// IDatosCierreExtendida carries the detail behind one IDatosCierre. It holds int and
        /// double counters, a close timestamp, merchant and branch strings, and the Productos array
        /// that leads to the per-product breakdown. Every member is optional, and the type does
        /// nothing to make these values agree with each other.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.SerializableAttribute()]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.ComponentModel.DesignerCategoryAttribute("code")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasCierre_400.RespuestaConsultarCierre.IDatosCierreExtendida", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Concentrador")]
        public class IDatosCierreExtendida : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
            
            [global::System.NonSerializedAttribute()]
            private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
            
            /// <summary>
            /// All int counters in this type read as 0 when their element is missing, and that
            /// cannot be told apart from a real 0.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int CantAnulacionField;
            
            /// <summary>
            /// Optional int with the same default of 0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int CantDevolucionField;
            
            /// <summary>
            /// Optional int, 0 when the reply omits it.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int CantReversoAnulacionField;
            
            /// <summary>
            /// Optional int, 0 when the reply omits it.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int CantReversoDevolucionField;
            
            /// <summary>
            /// Optional int, 0 when the reply omits it.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int CantReversoVentaField;
            
            /// <summary>
            /// Optional int, 0 when the reply omits it.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int CantVentaField;
            
            /// <summary>
            /// A missing element leaves DateTime.MinValue here. Callers can test for that value to
            /// tell whether a timestamp was sent at all.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private System.DateTime CierreFechaHoraField;
            
            /// <summary>
            /// Optional string, null when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private string EmpresaNombreField;
            
            /// <summary>
            /// Optional string, null when absent. The value is stored exactly as received, with no
            /// format check.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private string EmpresaRUTField;
            
            /// <summary>
            /// A MerchantID member also appears on IDatosProductoMonedaPlan. The two are separate
            /// fields, and nothing here keeps them equal.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private string MerchantIDField;
            
            /// <summary>
            /// All double amounts in this type read as 0.0 when missing. Their setters use double
            /// equality, so -0.0 and 0.0 count as the same value.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoAnulacionField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoDevolucionField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoReversoAnulacionField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoReversoDevolucionField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoReversoVentaField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoVentaField;
            
            /// <summary>
            /// The array reference to the product level. It stays null when the reply omits it, so
            /// check it before indexing.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosProducto[] ProductosField;
            
            /// <summary>
            /// Optional string, null when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private string SucursalDireccionField;
            
            /// <summary>
            /// Optional string, null when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private string SucursalNombreField;
            
            /// <summary>
            /// Optional string, null when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private string TerminalIDField;
            
            /// <summary>
            /// This ExtensionData works as in IDatosCierre: it stores any value without comparison
            /// and raises nothing.
            /// </summary>
            public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }
            
            /// <summary>
            /// An int counter with value-compared change notification.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int CantAnulacion {
                get {
                    return this.CantAnulacionField;
                }
                set {
                    // Assigning the current count raises nothing. For example, 3 over 3 is silent,
                    // and 4 over 3 fires once with the name CantAnulacion.
                    if ((this.CantAnulacionField.Equals(value) != true)) {
                        this.CantAnulacionField = value;
                        this.RaisePropertyChanged("CantAnulacion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int CantDevolucion {
                get {
                    return this.CantDevolucionField;
                }
                set {
                    // Same int test as above. Only a real change of value reaches
                    // RaisePropertyChanged.
                    if ((this.CantDevolucionField.Equals(value) != true)) {
                        this.CantDevolucionField = value;
                        this.RaisePropertyChanged("CantDevolucion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int CantReversoAnulacion {
                get {
                    return this.CantReversoAnulacionField;
                }
                set {
                    if ((this.CantReversoAnulacionField.Equals(value) != true)) {
                        this.CantReversoAnulacionField = value;
                        this.RaisePropertyChanged("CantReversoAnulacion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int CantReversoDevolucion {
                get {
                    return this.CantReversoDevolucionField;
                }
                set {
                    if ((this.CantReversoDevolucionField.Equals(value) != true)) {
                        this.CantReversoDevolucionField = value;
                        this.RaisePropertyChanged("CantReversoDevolucion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int CantReversoVenta {
                get {
                    return this.CantReversoVentaField;
                }
                set {
                    if ((this.CantReversoVentaField.Equals(value) != true)) {
                        this.CantReversoVentaField = value;
                        this.RaisePropertyChanged("CantReversoVenta");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int CantVenta {
                get {
                    return this.CantVentaField;
                }
                set {
                    if ((this.CantVentaField.Equals(value) != true)) {
                        this.CantVentaField = value;
                        this.RaisePropertyChanged("CantVenta");
                    }
                }
            }
            
            /// <summary>
            /// Holds the close timestamp exactly as deserialized. No time-zone conversion happens
            /// here.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public System.DateTime CierreFechaHora {
                get {
                    return this.CierreFechaHoraField;
                }
                set {
                    // DateTime.Equals compares ticks only and ignores Kind. Assigning the same
                    // clock value with a different Kind is treated as no change: the field keeps
                    // the old Kind and no event fires.
                    if ((this.CierreFechaHoraField.Equals(value) != true)) {
                        this.CierreFechaHoraField = value;
                        this.RaisePropertyChanged("CierreFechaHora");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public string EmpresaNombre {
                get {
                    return this.EmpresaNombreField;
                }
                set {
                    // The name is compared by reference, so setting equal text from another source
                    // still notifies.
                    if ((object.ReferenceEquals(this.EmpresaNombreField, value) != true)) {
                        this.EmpresaNombreField = value;
                        this.RaisePropertyChanged("EmpresaNombre");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public string EmpresaRUT {
                get {
                    return this.EmpresaRUTField;
                }
                set {
                    if ((object.ReferenceEquals(this.EmpresaRUTField, value) != true)) {
                        this.EmpresaRUTField = value;
                        this.RaisePropertyChanged("EmpresaRUT");
                    }
                }
            }
            
            /// <summary>
            /// This MerchantID is separate from the one on each plan, and this setter touches only
            /// this object's field.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public string MerchantID {
                get {
                    return this.MerchantIDField;
                }
                set {
                    if ((object.ReferenceEquals(this.MerchantIDField, value) != true)) {
                        this.MerchantIDField = value;
                        this.RaisePropertyChanged("MerchantID");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoAnulacion {
                get {
                    return this.MontoAnulacionField;
                }
                set {
                    // double equality again: setting 0.0 on a fresh object raises nothing, because
                    // the field already holds 0.0.
                    if ((this.MontoAnulacionField.Equals(value) != true)) {
                        this.MontoAnulacionField = value;
                        this.RaisePropertyChanged("MontoAnulacion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoDevolucion {
                get {
                    return this.MontoDevolucionField;
                }
                set {
                    if ((this.MontoDevolucionField.Equals(value) != true)) {
                        this.MontoDevolucionField = value;
                        this.RaisePropertyChanged("MontoDevolucion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoReversoAnulacion {
                get {
                    return this.MontoReversoAnulacionField;
                }
                set {
                    if ((this.MontoReversoAnulacionField.Equals(value) != true)) {
                        this.MontoReversoAnulacionField = value;
                        this.RaisePropertyChanged("MontoReversoAnulacion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoReversoDevolucion {
                get {
                    return this.MontoReversoDevolucionField;
                }
                set {
                    if ((this.MontoReversoDevolucionField.Equals(value) != true)) {
                        this.MontoReversoDevolucionField = value;
                        this.RaisePropertyChanged("MontoReversoDevolucion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoReversoVenta {
                get {
                    return this.MontoReversoVentaField;
                }
                set {
                    if ((this.MontoReversoVentaField.Equals(value) != true)) {
                        this.MontoReversoVentaField = value;
                        this.RaisePropertyChanged("MontoReversoVenta");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoVenta {
                get {
                    return this.MontoVentaField;
                }
                set {
                    if ((this.MontoVentaField.Equals(value) != true)) {
                        this.MontoVentaField = value;
                        this.RaisePropertyChanged("MontoVenta");
                    }
                }
            }
            
            /// <summary>
            /// Replacing the Productos array notifies listeners on this object. Changes inside each
            /// IDatosProducto notify only that product's own listeners.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosProducto[] Productos {
                get {
                    return this.ProductosField;
                }
                set {
                    // Arrays are compared by reference, so filling the existing array in place
                    // raises no event.
                    if ((object.ReferenceEquals(this.ProductosField, value) != true)) {
                        this.ProductosField = value;
                        this.RaisePropertyChanged("Productos");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public string SucursalDireccion {
                get {
                    return this.SucursalDireccionField;
                }
                set {
                    if ((object.ReferenceEquals(this.SucursalDireccionField, value) != true)) {
                        this.SucursalDireccionField = value;
                        this.RaisePropertyChanged("SucursalDireccion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public string SucursalNombre {
                get {
                    return this.SucursalNombreField;
                }
                set {
                    if ((object.ReferenceEquals(this.SucursalNombreField, value) != true)) {
                        this.SucursalNombreField = value;
                        this.RaisePropertyChanged("SucursalNombre");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public string TerminalID {
                get {
                    return this.TerminalIDField;
                }
                set {
                    // The setter uses the same reference rule as the other string setters in this
                    // type.
                    if ((object.ReferenceEquals(this.TerminalIDField, value) != true)) {
                        this.TerminalIDField = value;
                        this.RaisePropertyChanged("TerminalID");
                    }
                }
            }
            
            /// <summary>
            /// This event is separate from those of the parent IDatosCierre and of the child
            /// products.
            /// </summary>
            public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            
            /// <summary>
            /// This is the same guarded raise helper, scoped to IDatosCierreExtendida.
            /// </summary>
            protected void RaisePropertyChanged(string propertyName) {
                global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
                if ((propertyChanged != null)) {
                    propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
        }
        
        /// <summary>
        /// IDatosProducto is one element of Extendida.Productos. It describes a product with its
        /// id, name and type flags, and leads through Monedas to the per-currency breakdown. All of
        /// its members are optional.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.SerializableAttribute()]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.ComponentModel.DesignerCategoryAttribute("code")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasCierre_400.RespuestaConsultarCierre.IDatosProducto", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Concentrador")]
        public class IDatosProducto : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
            
            /// <summary>
            /// This field serves the same round-trip role for unknown elements, limited to one
            /// product.
            /// </summary>
            [global::System.NonSerializedAttribute()]
            private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
            
            /// <summary>
            /// The array of currency entries. It stays null when the reply omits it.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosProductoMoneda[] MonedasField;
            
            /// <summary>
            /// Optional int, 0 when the element is absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int ProductoIdField;
            
            /// <summary>
            /// Optional string, null when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private string ProductoNombreField;
            
            /// <summary>
            /// Both bool flags in this type read as false when absent, and that looks the same as
            /// an explicit false.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private bool TarjetaAlimentacionField;
            
            /// <summary>
            /// Optional int, 0 when the element is absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int TarjetaIdField;
            
            /// <summary>
            /// Optional string, null when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private string TarjetaNombreField;
            
            /// <summary>
            /// An optional bool like TarjetaAlimentacion. The two flags are independent, and
            /// nothing here stops both from being true.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private bool TarjetaPrestacionesField;
            
            /// <summary>
            /// TarjetaTipo is held as free text, not as an enum. Any value the reply sends is
            /// accepted.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private string TarjetaTipoField;
            
            /// <summary>
            /// This ExtensionData accepts any value without notification, as in the other nested
            /// types.
            /// </summary>
            public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }
            
            /// <summary>
            /// Setting Monedas notifies this product's listeners only when a different array
            /// reference is assigned.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosProductoMoneda[] Monedas {
                get {
                    return this.MonedasField;
                }
                set {
                    if ((object.ReferenceEquals(this.MonedasField, value) != true)) {
                        this.MonedasField = value;
                        this.RaisePropertyChanged("Monedas");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int ProductoId {
                get {
                    return this.ProductoIdField;
                }
                set {
                    // An int compared by value, so re-setting the same id raises nothing.
                    if ((this.ProductoIdField.Equals(value) != true)) {
                        this.ProductoIdField = value;
                        this.RaisePropertyChanged("ProductoId");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public string ProductoNombre {
                get {
                    return this.ProductoNombreField;
                }
                set {
                    if ((object.ReferenceEquals(this.ProductoNombreField, value) != true)) {
                        this.ProductoNombreField = value;
                        this.RaisePropertyChanged("ProductoNombre");
                    }
                }
            }
            
            /// <summary>
            /// A bool compared by value: assigning false to a fresh object raises nothing, because
            /// the field already holds false.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public bool TarjetaAlimentacion {
                get {
                    return this.TarjetaAlimentacionField;
                }
                set {
                    if ((this.TarjetaAlimentacionField.Equals(value) != true)) {
                        this.TarjetaAlimentacionField = value;
                        this.RaisePropertyChanged("TarjetaAlimentacion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int TarjetaId {
                get {
                    return this.TarjetaIdField;
                }
                set {
                    if ((this.TarjetaIdField.Equals(value) != true)) {
                        this.TarjetaIdField = value;
                        this.RaisePropertyChanged("TarjetaId");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public string TarjetaNombre {
                get {
                    return this.TarjetaNombreField;
                }
                set {
                    if ((object.ReferenceEquals(this.TarjetaNombreField, value) != true)) {
                        this.TarjetaNombreField = value;
                        this.RaisePropertyChanged("TarjetaNombre");
                    }
                }
            }
            
            /// <summary>
            /// This bool works like TarjetaAlimentacion and notifies only when the value flips.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public bool TarjetaPrestaciones {
                get {
                    return this.TarjetaPrestacionesField;
                }
                set {
                    if ((this.TarjetaPrestacionesField.Equals(value) != true)) {
                        this.TarjetaPrestacionesField = value;
                        this.RaisePropertyChanged("TarjetaPrestaciones");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public string TarjetaTipo {
                get {
                    return this.TarjetaTipoField;
                }
                set {
                    // The string is compared by reference, so equal text in another instance still
                    // raises the event.
                    if ((object.ReferenceEquals(this.TarjetaTipoField, value) != true)) {
                        this.TarjetaTipoField = value;
                        this.RaisePropertyChanged("TarjetaTipo");
                    }
                }
            }
            
            /// <summary>
            /// This event belongs to each product object on its own.
            /// </summary>
            public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            
            /// <summary>
            /// The helper is scoped to IDatosProducto and works like the others.
            /// </summary>
            protected void RaisePropertyChanged(string propertyName) {
                global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
                if ((propertyChanged != null)) {
                    propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
        }
        
        /// <summary>
        /// IDatosProductoMoneda groups one product's data by currency. It holds the ISO code
        /// string, an int and a double subtotal, and the Planes array for the next level down.
        /// Nothing here computes the subtotals from Planes; they are stored as received.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.SerializableAttribute()]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.ComponentModel.DesignerCategoryAttribute("code")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasCierre_400.RespuestaConsultarCierre.IDatosProductoMoneda", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Concentrador")]
        public class IDatosProductoMoneda : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
            
            /// <summary>
            /// Holds unknown elements for one currency entry, so they can be written back.
            /// </summary>
            [global::System.NonSerializedAttribute()]
            private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
            
            /// <summary>
            /// MonedaISO is stored as a plain string. The code does not check it against any list
            /// of currency codes.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private string MonedaISOField;
            
            /// <summary>
            /// The plan array. It stays null when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosProductoMonedaPlan[] PlanesField;
            
            /// <summary>
            /// Stored as sent. This int is not derived from the entries in Planes.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int SubTotalCantMonedaField;
            
            /// <summary>
            /// A double subtotal, stored as sent and not derived from Planes.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double SubTotalMontoMonedaField;
            
            /// <summary>
            /// Any assigned value replaces the stored unknown elements, and no event is raised.
            /// </summary>
            public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }
            
            /// <summary>
            /// The code string is compared by reference in the setter below.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public string MonedaISO {
                get {
                    return this.MonedaISOField;
                }
                set {
                    // A new "USD" string built elsewhere differs by reference from the one
                    // deserialized, so assigning it raises PropertyChanged even though the text is
                    // the same.
                    if ((object.ReferenceEquals(this.MonedaISOField, value) != true)) {
                        this.MonedaISOField = value;
                        this.RaisePropertyChanged("MonedaISO");
                    }
                }
            }
            
            /// <summary>
            /// Replacing Planes notifies listeners on this currency object. Mutating a plan
            /// notifies only that plan.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosProductoMonedaPlan[] Planes {
                get {
                    return this.PlanesField;
                }
                set {
                    if ((object.ReferenceEquals(this.PlanesField, value) != true)) {
                        this.PlanesField = value;
                        this.RaisePropertyChanged("Planes");
                    }
                }
            }
            
            /// <summary>
            /// An int subtotal with value-compared change notification.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int SubTotalCantMoneda {
                get {
                    return this.SubTotalCantMonedaField;
                }
                set {
                    if ((this.SubTotalCantMonedaField.Equals(value) != true)) {
                        this.SubTotalCantMonedaField = value;
                        this.RaisePropertyChanged("SubTotalCantMoneda");
                    }
                }
            }
            
            /// <summary>
            /// A double subtotal with the same 0.0 and -0.0 equality as the other amounts.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double SubTotalMontoMoneda {
                get {
                    return this.SubTotalMontoMonedaField;
                }
                set {
                    if ((this.SubTotalMontoMonedaField.Equals(value) != true)) {
                        this.SubTotalMontoMonedaField = value;
                        this.RaisePropertyChanged("SubTotalMontoMoneda");
                    }
                }
            }
            
            /// <summary>
            /// This event is separate from the product above it and the plans below it.
            /// </summary>
            public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            
            /// <summary>
            /// The helper is scoped to IDatosProductoMoneda.
            /// </summary>
            protected void RaisePropertyChanged(string propertyName) {
                global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
                if ((propertyChanged != null)) {
                    propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
        }
        
        /// <summary>
        /// IDatosProductoMonedaPlan is one plan within a currency. It holds plan identifiers, a
        /// MerchantID, int and double subtotals, and two arrays of the same Decretos type, named
        /// Nacionales and Extranjeras. The type keeps no link between those two arrays and its own
        /// subtotals.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.SerializableAttribute()]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.ComponentModel.DesignerCategoryAttribute("code")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasCierre_400.RespuestaConsultarCierre.IDatosProductoMonedaPlan", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Concentrador")]
        public class IDatosProductoMonedaPlan : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
            
            /// <summary>
            /// Holds unknown elements for one plan, for the write-back.
            /// </summary>
            [global::System.NonSerializedAttribute()]
            private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
            
            /// <summary>
            /// Extranjeras and Nacionales share the same element type. The array a Decretos item
            /// sits in is the only thing that tells the two groups apart.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosProductoMonedaPlanDecretos[] ExtranjerasField;
            
            /// <summary>
            /// This MerchantID is independent of the one on IDatosCierreExtendida.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private string MerchantIDField;
            
            /// <summary>
            /// Nacionales may be null when absent, independently of Extranjeras.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosProductoMonedaPlanDecretos[] NacionalesField;
            
            /// <summary>
            /// PlanId, PlanNroPlan and PlanNroTipoPlan are separate ints. Each reads as 0 when its
            /// element is missing.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int PlanIdField;
            
            /// <summary>
            /// Optional string, null when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private string PlanNombreField;
            
            /// <summary>
            /// Optional int, 0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int PlanNroPlanField;
            
            /// <summary>
            /// Optional int, 0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int PlanNroTipoPlanField;
            
            /// <summary>
            /// Stored as sent, not counted from the Decretos arrays.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int SubTotalCantPlanField;
            
            /// <summary>
            /// Stored as sent, with no calculation here.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double SubTotalDecretoLeyPlanField;
            
            /// <summary>
            /// Stored as sent, with no calculation here.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double SubTotalMontoPlanField;
            
            /// <summary>
            /// The setter stores any value without comparison and raises nothing.
            /// </summary>
            public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }
            
            /// <summary>
            /// Replacing Extranjeras raises PropertyChanged("Extranjeras") on this plan. Listeners
            /// can tell the two arrays apart by that name.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosProductoMonedaPlanDecretos[] Extranjeras {
                get {
                    return this.ExtranjerasField;
                }
                set {
                    // Arrays are compared by reference, so in-place edits are silent.
                    if ((object.ReferenceEquals(this.ExtranjerasField, value) != true)) {
                        this.ExtranjerasField = value;
                        this.RaisePropertyChanged("Extranjeras");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public string MerchantID {
                get {
                    return this.MerchantIDField;
                }
                set {
                    if ((object.ReferenceEquals(this.MerchantIDField, value) != true)) {
                        this.MerchantIDField = value;
                        this.RaisePropertyChanged("MerchantID");
                    }
                }
            }
            
            /// <summary>
            /// Nacionales uses the same reference rule and notifies under its own name.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosProductoMonedaPlanDecretos[] Nacionales {
                get {
                    return this.NacionalesField;
                }
                set {
                    if ((object.ReferenceEquals(this.NacionalesField, value) != true)) {
                        this.NacionalesField = value;
                        this.RaisePropertyChanged("Nacionales");
                    }
                }
            }
            
            /// <summary>
            /// An int id with value-compared notification.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int PlanId {
                get {
                    return this.PlanIdField;
                }
                set {
                    // For example, assigning 12 over 12 is silent, and 12 over 0 fires once.
                    if ((this.PlanIdField.Equals(value) != true)) {
                        this.PlanIdField = value;
                        this.RaisePropertyChanged("PlanId");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public string PlanNombre {
                get {
                    return this.PlanNombreField;
                }
                set {
                    // Strings are compared by reference, so equal text in another instance still
                    // notifies.
                    if ((object.ReferenceEquals(this.PlanNombreField, value) != true)) {
                        this.PlanNombreField = value;
                        this.RaisePropertyChanged("PlanNombre");
                    }
                }
            }
            
            /// <summary>
            /// An int with the same value-compared notification.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int PlanNroPlan {
                get {
                    return this.PlanNroPlanField;
                }
                set {
                    if ((this.PlanNroPlanField.Equals(value) != true)) {
                        this.PlanNroPlanField = value;
                        this.RaisePropertyChanged("PlanNroPlan");
                    }
                }
            }
            
            /// <summary>
            /// An int with the same value-compared notification.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int PlanNroTipoPlan {
                get {
                    return this.PlanNroTipoPlanField;
                }
                set {
                    if ((this.PlanNroTipoPlanField.Equals(value) != true)) {
                        this.PlanNroTipoPlanField = value;
                        this.RaisePropertyChanged("PlanNroTipoPlan");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int SubTotalCantPlan {
                get {
                    return this.SubTotalCantPlanField;
                }
                set {
                    if ((this.SubTotalCantPlanField.Equals(value) != true)) {
                        this.SubTotalCantPlanField = value;
                        this.RaisePropertyChanged("SubTotalCantPlan");
                    }
                }
            }
            
            /// <summary>
            /// A double compared with double.Equals, so NaN over NaN raises nothing.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double SubTotalDecretoLeyPlan {
                get {
                    return this.SubTotalDecretoLeyPlanField;
                }
                set {
                    if ((this.SubTotalDecretoLeyPlanField.Equals(value) != true)) {
                        this.SubTotalDecretoLeyPlanField = value;
                        this.RaisePropertyChanged("SubTotalDecretoLeyPlan");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double SubTotalMontoPlan {
                get {
                    return this.SubTotalMontoPlanField;
                }
                set {
                    if ((this.SubTotalMontoPlanField.Equals(value) != true)) {
                        this.SubTotalMontoPlanField = value;
                        this.RaisePropertyChanged("SubTotalMontoPlan");
                    }
                }
            }
            
            /// <summary>
            /// This event is scoped to a single plan object.
            /// </summary>
            public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            
            /// <summary>
            /// The guarded helper is scoped to IDatosProductoMonedaPlan.
            /// </summary>
            protected void RaisePropertyChanged(string propertyName) {
                global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
                if ((propertyChanged != null)) {
                    propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
        }
        
        /// <summary>
        /// The contract Name and Namespace here are split across string concatenations. C# joins
        /// constant strings at compile time, so the values match the unsplit spelling used by the
        /// other types. When editing, keep the joined result exactly the same, since a stray space
        /// or lost piece would stop the type from binding. IDatosProductoMonedaPlanDecretos is the
        /// element type of both plan arrays; each one holds a DecretoLeyNro, an applied flag, int
        /// and double subtotals, and three child objects: Venta, Anulacion and Devolucion.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.SerializableAttribute()]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.ComponentModel.DesignerCategoryAttribute("code")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasCierre_400.RespuestaConsultarCierre.IDatosProductoMonedaPlanDecretos" +
            "", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Concentrad" +
            "or")]
        public class IDatosProductoMonedaPlanDecretos : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
            
            /// <summary>
            /// Holds unknown elements for one Decretos item.
            /// </summary>
            [global::System.NonSerializedAttribute()]
            private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
            
            /// <summary>
            /// Anulacion stays null when absent, and so do Devolucion and Venta. Each child is
            /// independent, so a reply may carry any subset of the three.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosProductoMonedaPlanDecretosAnulaciones AnulacionField;
            
            /// <summary>
            /// Optional bool, false when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private bool DecretoLeyAplicadoField;
            
            /// <summary>
            /// DecretoLeyNro is a string, so it may be null, empty or any text. No check links it
            /// to DecretoLeyAplicado.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private string DecretoLeyNroField;
            
            /// <summary>
            /// An optional child object, null when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosProductoMonedaPlanDecretosDevoluciones DevolucionField;
            
            /// <summary>
            /// Stored as sent, not derived from the three children.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int SubTotalCantDecretoField;
            
            /// <summary>
            /// Stored as sent, not derived from the three children.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double SubTotalMontoDecretoField;
            
            /// <summary>
            /// An optional child object, null when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosProductoMonedaPlanDecretosVentas VentaField;
            
            /// <summary>
            /// The setter stores any value without notification.
            /// </summary>
            public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }
            
            /// <summary>
            /// Assigning a different Anulacion object raises PropertyChanged here. Changes inside
            /// the child raise only on the child.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosProductoMonedaPlanDecretosAnulaciones Anulacion {
                get {
                    return this.AnulacionField;
                }
                set {
                    // A reference check: reassigning the same child instance is silent.
                    if ((object.ReferenceEquals(this.AnulacionField, value) != true)) {
                        this.AnulacionField = value;
                        this.RaisePropertyChanged("Anulacion");
                    }
                }
            }
            
            /// <summary>
            /// A bool flag. A missing element and an explicit false both read as false.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public bool DecretoLeyAplicado {
                get {
                    return this.DecretoLeyAplicadoField;
                }
                set {
                    if ((this.DecretoLeyAplicadoField.Equals(value) != true)) {
                        this.DecretoLeyAplicadoField = value;
                        this.RaisePropertyChanged("DecretoLeyAplicado");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public string DecretoLeyNro {
                get {
                    return this.DecretoLeyNroField;
                }
                set {
                    // The value is compared by reference, so the same number text in a new string
                    // still notifies.
                    if ((object.ReferenceEquals(this.DecretoLeyNroField, value) != true)) {
                        this.DecretoLeyNroField = value;
                        this.RaisePropertyChanged("DecretoLeyNro");
                    }
                }
            }
            
            /// <summary>
            /// Devolucion works like Anulacion: it is replaced by reference and null when absent.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosProductoMonedaPlanDecretosDevoluciones Devolucion {
                get {
                    return this.DevolucionField;
                }
                set {
                    if ((object.ReferenceEquals(this.DevolucionField, value) != true)) {
                        this.DevolucionField = value;
                        this.RaisePropertyChanged("Devolucion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int SubTotalCantDecreto {
                get {
                    return this.SubTotalCantDecretoField;
                }
                set {
                    // An int subtotal compared by value.
                    if ((this.SubTotalCantDecretoField.Equals(value) != true)) {
                        this.SubTotalCantDecretoField = value;
                        this.RaisePropertyChanged("SubTotalCantDecreto");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double SubTotalMontoDecreto {
                get {
                    return this.SubTotalMontoDecretoField;
                }
                set {
                    // A double subtotal. Setting -0.0 over 0.0 raises nothing.
                    if ((this.SubTotalMontoDecretoField.Equals(value) != true)) {
                        this.SubTotalMontoDecretoField = value;
                        this.RaisePropertyChanged("SubTotalMontoDecreto");
                    }
                }
            }
            
            /// <summary>
            /// Venta is the third optional child. Replacing it notifies only this Decretos object.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public MileLio.CreditValidation.TransactT4WS.TransactT4_CierreReference.ITarjetasCierre_400RespuestaConsultarCierre.IDatosProductoMonedaPlanDecretosVentas Venta {
                get {
                    return this.VentaField;
                }
                set {
                    if ((object.ReferenceEquals(this.VentaField, value) != true)) {
                        this.VentaField = value;
                        this.RaisePropertyChanged("Venta");
                    }
                }
            }
            
            /// <summary>
            /// This event is separate for each Decretos item, including items in the Nacionales and
            /// Extranjeras arrays.
            /// </summary>
            public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            
            /// <summary>
            /// The guarded helper is scoped to this Decretos type.
            /// </summary>
            protected void RaisePropertyChanged(string propertyName) {
                global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
                if ((propertyChanged != null)) {
                    propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
        }
        
        /// <summary>
        /// The contract Name and Namespace are split mid-word here, and the joined strings must
        /// stay exactly as they are for binding. IDatosProductoMonedaPlanDecretosAnulaciones is the
        /// Anulacion child of a Decretos item, with int counts and double amounts in plain and
        /// Reverso pairs. All of them are optional and none is computed here.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.SerializableAttribute()]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.ComponentModel.DesignerCategoryAttribute("code")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasCierre_400.RespuestaConsultarCierre.IDatosProductoMonedaPlanDecretos" +
            "Anulaciones", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4C" +
            "oncentrador")]
        public class IDatosProductoMonedaPlanDecretosAnulaciones : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
            
            /// <summary>
            /// Holds unknown elements for one Anulacion object.
            /// </summary>
            [global::System.NonSerializedAttribute()]
            private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
            
            /// <summary>
            /// Optional int, 0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int CantAnulacionField;
            
            /// <summary>
            /// Optional int, 0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int CantReversoAnulacionField;
            
            /// <summary>
            /// All eight double amounts in this type read as 0.0 when absent. Each setter uses
            /// double equality.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoAnulacionField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoCashbackAnulacionField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoCashbackReversoAnulacionField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoDecretoLeyAnulacionField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoDecretoLeyReversoAnulacionField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoPropinaAnulacionField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoPropinaReversoAnulacionField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoReversoAnulacionField;
            
            /// <summary>
            /// The setter replaces the stored unknown elements without notification.
            /// </summary>
            public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }
            
            /// <summary>
            /// An int count. Re-setting the same number raises nothing.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int CantAnulacion {
                get {
                    return this.CantAnulacionField;
                }
                set {
                    // For example, 2 over 2 is silent, and 3 over 2 fires "CantAnulacion" once.
                    if ((this.CantAnulacionField.Equals(value) != true)) {
                        this.CantAnulacionField = value;
                        this.RaisePropertyChanged("CantAnulacion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int CantReversoAnulacion {
                get {
                    return this.CantReversoAnulacionField;
                }
                set {
                    if ((this.CantReversoAnulacionField.Equals(value) != true)) {
                        this.CantReversoAnulacionField = value;
                        this.RaisePropertyChanged("CantReversoAnulacion");
                    }
                }
            }
            
            /// <summary>
            /// A double amount, compared by value in the setter below.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoAnulacion {
                get {
                    return this.MontoAnulacionField;
                }
                set {
                    // 0.0 and -0.0 count as equal, and so do two NaN values, so neither case
                    // raises an event.
                    if ((this.MontoAnulacionField.Equals(value) != true)) {
                        this.MontoAnulacionField = value;
                        this.RaisePropertyChanged("MontoAnulacion");
                    }
                }
            }
            
            /// <summary>
            /// Optional double, compared by value.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoCashbackAnulacion {
                get {
                    return this.MontoCashbackAnulacionField;
                }
                set {
                    if ((this.MontoCashbackAnulacionField.Equals(value) != true)) {
                        this.MontoCashbackAnulacionField = value;
                        this.RaisePropertyChanged("MontoCashbackAnulacion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoCashbackReversoAnulacion {
                get {
                    return this.MontoCashbackReversoAnulacionField;
                }
                set {
                    if ((this.MontoCashbackReversoAnulacionField.Equals(value) != true)) {
                        this.MontoCashbackReversoAnulacionField = value;
                        this.RaisePropertyChanged("MontoCashbackReversoAnulacion");
                    }
                }
            }
            
            /// <summary>
            /// Optional double, compared by value.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoDecretoLeyAnulacion {
                get {
                    return this.MontoDecretoLeyAnulacionField;
                }
                set {
                    if ((this.MontoDecretoLeyAnulacionField.Equals(value) != true)) {
                        this.MontoDecretoLeyAnulacionField = value;
                        this.RaisePropertyChanged("MontoDecretoLeyAnulacion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoDecretoLeyReversoAnulacion {
                get {
                    return this.MontoDecretoLeyReversoAnulacionField;
                }
                set {
                    if ((this.MontoDecretoLeyReversoAnulacionField.Equals(value) != true)) {
                        this.MontoDecretoLeyReversoAnulacionField = value;
                        this.RaisePropertyChanged("MontoDecretoLeyReversoAnulacion");
                    }
                }
            }
            
            /// <summary>
            /// Optional double, compared by value.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoPropinaAnulacion {
                get {
                    return this.MontoPropinaAnulacionField;
                }
                set {
                    if ((this.MontoPropinaAnulacionField.Equals(value) != true)) {
                        this.MontoPropinaAnulacionField = value;
                        this.RaisePropertyChanged("MontoPropinaAnulacion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoPropinaReversoAnulacion {
                get {
                    return this.MontoPropinaReversoAnulacionField;
                }
                set {
                    if ((this.MontoPropinaReversoAnulacionField.Equals(value) != true)) {
                        this.MontoPropinaReversoAnulacionField = value;
                        this.RaisePropertyChanged("MontoPropinaReversoAnulacion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoReversoAnulacion {
                get {
                    return this.MontoReversoAnulacionField;
                }
                set {
                    if ((this.MontoReversoAnulacionField.Equals(value) != true)) {
                        this.MontoReversoAnulacionField = value;
                        this.RaisePropertyChanged("MontoReversoAnulacion");
                    }
                }
            }
            
            /// <summary>
            /// This event fires only for changes on this Anulacion object.
            /// </summary>
            public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            
            /// <summary>
            /// The guarded helper is scoped to the Anulaciones type.
            /// </summary>
            protected void RaisePropertyChanged(string propertyName) {
                global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
                if ((propertyChanged != null)) {
                    propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
        }
        
        /// <summary>
        /// The joined Name and Namespace strings must stay exactly as they are.
        /// IDatosProductoMonedaPlanDecretosDevoluciones is the Devolucion child of a Decretos item.
        /// It mirrors the Anulaciones layout, with two int counts and eight double amounts, all
        /// optional and stored as received.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.SerializableAttribute()]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.ComponentModel.DesignerCategoryAttribute("code")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasCierre_400.RespuestaConsultarCierre.IDatosProductoMonedaPlanDecretos" +
            "Devoluciones", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4C" +
            "oncentrador")]
        public class IDatosProductoMonedaPlanDecretosDevoluciones : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
            
            /// <summary>
            /// Holds unknown elements for one Devolucion object.
            /// </summary>
            [global::System.NonSerializedAttribute()]
            private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
            
            /// <summary>
            /// Both int counts in this type read as 0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int CantDevolucionField;
            
            /// <summary>
            /// Optional int, 0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int CantReversoDevolucionField;
            
            /// <summary>
            /// The eight double amounts that start here read as 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoCashbackDevolucionField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoCashbackReversoDevolucionField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoDecretoLeyDevolucionField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoDecretoLeyReversoDevolucionField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoDevolucionField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoPropinaDevolucionField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoPropinaReversoDevolucionField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoReversoDevolucionField;
            
            /// <summary>
            /// The setter stores any value without comparison and raises nothing.
            /// </summary>
            public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }
            
            /// <summary>
            /// An int count with value-compared notification.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int CantDevolucion {
                get {
                    return this.CantDevolucionField;
                }
                set {
                    if ((this.CantDevolucionField.Equals(value) != true)) {
                        this.CantDevolucionField = value;
                        this.RaisePropertyChanged("CantDevolucion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int CantReversoDevolucion {
                get {
                    return this.CantReversoDevolucionField;
                }
                set {
                    if ((this.CantReversoDevolucionField.Equals(value) != true)) {
                        this.CantReversoDevolucionField = value;
                        this.RaisePropertyChanged("CantReversoDevolucion");
                    }
                }
            }
            
            /// <summary>
            /// A double amount. Equal values, including 0.0 against -0.0, raise nothing.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoCashbackDevolucion {
                get {
                    return this.MontoCashbackDevolucionField;
                }
                set {
                    if ((this.MontoCashbackDevolucionField.Equals(value) != true)) {
                        this.MontoCashbackDevolucionField = value;
                        this.RaisePropertyChanged("MontoCashbackDevolucion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoCashbackReversoDevolucion {
                get {
                    return this.MontoCashbackReversoDevolucionField;
                }
                set {
                    if ((this.MontoCashbackReversoDevolucionField.Equals(value) != true)) {
                        this.MontoCashbackReversoDevolucionField = value;
                        this.RaisePropertyChanged("MontoCashbackReversoDevolucion");
                    }
                }
            }
            
            /// <summary>
            /// Optional double, compared by value.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoDecretoLeyDevolucion {
                get {
                    return this.MontoDecretoLeyDevolucionField;
                }
                set {
                    if ((this.MontoDecretoLeyDevolucionField.Equals(value) != true)) {
                        this.MontoDecretoLeyDevolucionField = value;
                        this.RaisePropertyChanged("MontoDecretoLeyDevolucion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoDecretoLeyReversoDevolucion {
                get {
                    return this.MontoDecretoLeyReversoDevolucionField;
                }
                set {
                    if ((this.MontoDecretoLeyReversoDevolucionField.Equals(value) != true)) {
                        this.MontoDecretoLeyReversoDevolucionField = value;
                        this.RaisePropertyChanged("MontoDecretoLeyReversoDevolucion");
                    }
                }
            }
            
            /// <summary>
            /// Optional double, compared by value.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoDevolucion {
                get {
                    return this.MontoDevolucionField;
                }
                set {
                    if ((this.MontoDevolucionField.Equals(value) != true)) {
                        this.MontoDevolucionField = value;
                        this.RaisePropertyChanged("MontoDevolucion");
                    }
                }
            }
            
            /// <summary>
            /// Optional double, compared by value.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoPropinaDevolucion {
                get {
                    return this.MontoPropinaDevolucionField;
                }
                set {
                    if ((this.MontoPropinaDevolucionField.Equals(value) != true)) {
                        this.MontoPropinaDevolucionField = value;
                        this.RaisePropertyChanged("MontoPropinaDevolucion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoPropinaReversoDevolucion {
                get {
                    return this.MontoPropinaReversoDevolucionField;
                }
                set {
                    if ((this.MontoPropinaReversoDevolucionField.Equals(value) != true)) {
                        this.MontoPropinaReversoDevolucionField = value;
                        this.RaisePropertyChanged("MontoPropinaReversoDevolucion");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoReversoDevolucion {
                get {
                    return this.MontoReversoDevolucionField;
                }
                set {
                    if ((this.MontoReversoDevolucionField.Equals(value) != true)) {
                        this.MontoReversoDevolucionField = value;
                        this.RaisePropertyChanged("MontoReversoDevolucion");
                    }
                }
            }
            
            /// <summary>
            /// This event fires only for changes on this Devolucion object.
            /// </summary>
            public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            
            /// <summary>
            /// The guarded helper is scoped to the Devoluciones type.
            /// </summary>
            protected void RaisePropertyChanged(string propertyName) {
                global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
                if ((propertyChanged != null)) {
                    propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
        }
        
        /// <summary>
        /// The joined Name and Namespace strings must match the other types' spelling exactly.
        /// IDatosProductoMonedaPlanDecretosVentas is the Venta child of a Decretos item. It holds
        /// two int counts and eight double amounts in the same plain and Reverso pattern as its
        /// siblings, and nothing here enforces any relation between them.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.SerializableAttribute()]
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.ComponentModel.DesignerCategoryAttribute("code")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="ITarjetasCierre_400.RespuestaConsultarCierre.IDatosProductoMonedaPlanDecretos" +
            "Ventas", Namespace="http://schemas.datacontract.org/2004/07/TransActV4ConcentradorWS.TransActV4Conce" +
            "ntrador")]
        public class IDatosProductoMonedaPlanDecretosVentas : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
            
            /// <summary>
            /// Holds unknown elements for one Venta object.
            /// </summary>
            [global::System.NonSerializedAttribute()]
            private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
            
            /// <summary>
            /// Both int counts read as 0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int CantReversoVentaField;
            
            /// <summary>
            /// Optional int, 0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private int CantVentaField;
            
            /// <summary>
            /// The eight double amounts from here on read as 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoCashbackReversoVentaField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoCashbackVentaField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoDecretoLeyReversoVentaField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoDecretoLeyVentaField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoPropinaReversoVentaField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoPropinaVentaField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoReversoVentaField;
            
            /// <summary>
            /// Optional double, 0.0 when absent.
            /// </summary>
            [global::System.Runtime.Serialization.OptionalFieldAttribute()]
            private double MontoVentaField;
            
            /// <summary>
            /// The setter stores any value without notification.
            /// </summary>
            public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }
            
            /// <summary>
            /// An int count. Assigning the value already held is silent.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int CantReversoVenta {
                get {
                    return this.CantReversoVentaField;
                }
                set {
                    if ((this.CantReversoVentaField.Equals(value) != true)) {
                        this.CantReversoVentaField = value;
                        this.RaisePropertyChanged("CantReversoVenta");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public int CantVenta {
                get {
                    return this.CantVentaField;
                }
                set {
                    if ((this.CantVentaField.Equals(value) != true)) {
                        this.CantVentaField = value;
                        this.RaisePropertyChanged("CantVenta");
                    }
                }
            }
            
            /// <summary>
            /// A double amount compared with double.Equals.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoCashbackReversoVenta {
                get {
                    return this.MontoCashbackReversoVentaField;
                }
                set {
                    if ((this.MontoCashbackReversoVentaField.Equals(value) != true)) {
                        this.MontoCashbackReversoVentaField = value;
                        this.RaisePropertyChanged("MontoCashbackReversoVenta");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoCashbackVenta {
                get {
                    return this.MontoCashbackVentaField;
                }
                set {
                    if ((this.MontoCashbackVentaField.Equals(value) != true)) {
                        this.MontoCashbackVentaField = value;
                        this.RaisePropertyChanged("MontoCashbackVenta");
                    }
                }
            }
            
            /// <summary>
            /// Optional double, compared by value.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoDecretoLeyReversoVenta {
                get {
                    return this.MontoDecretoLeyReversoVentaField;
                }
                set {
                    if ((this.MontoDecretoLeyReversoVentaField.Equals(value) != true)) {
                        this.MontoDecretoLeyReversoVentaField = value;
                        this.RaisePropertyChanged("MontoDecretoLeyReversoVenta");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoDecretoLeyVenta {
                get {
                    return this.MontoDecretoLeyVentaField;
                }
                set {
                    if ((this.MontoDecretoLeyVentaField.Equals(value) != true)) {
                        this.MontoDecretoLeyVentaField = value;
                        this.RaisePropertyChanged("MontoDecretoLeyVenta");
                    }
                }
            }
            
            /// <summary>
            /// Optional double, compared by value.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoPropinaReversoVenta {
                get {
                    return this.MontoPropinaReversoVentaField;
                }
                set {
                    if ((this.MontoPropinaReversoVentaField.Equals(value) != true)) {
                        this.MontoPropinaReversoVentaField = value;
                        this.RaisePropertyChanged("MontoPropinaReversoVenta");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoPropinaVenta {
                get {
                    return this.MontoPropinaVentaField;
                }
                set {
                    if ((this.MontoPropinaVentaField.Equals(value) != true)) {
                        this.MontoPropinaVentaField = value;
                        this.RaisePropertyChanged("MontoPropinaVenta");
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoReversoVenta {
                get {
                    return this.MontoReversoVentaField;
                }
                set {
                    if ((this.MontoReversoVentaField.Equals(value) != true)) {
                        this.MontoReversoVentaField = value;
                        this.RaisePropertyChanged("MontoReversoVenta");
                    }
                }
            }
            
            /// <summary>
            /// A double amount. Assigning 0.0 to a fresh object raises nothing.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute()]
            public double MontoVenta {
                get {
                    return this.MontoVentaField;
                }
                set {
                    // For example, 150.5 over 150.5 is silent, and 150.5 over 0.0 fires
                    // "MontoVenta" once.
                    if ((this.MontoVentaField.Equals(value) != true)) {
                        this.MontoVentaField = value;
                        this.RaisePropertyChanged("MontoVenta");
                    }
                }
            }
            
            /// <summary>
            /// This event fires only for changes on this Venta object, the deepest level of the
            /// tree.
            /// </summary>
            public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            
            /// <summary>
            /// The guarded helper is scoped to the Ventas type and works like the one in every
            /// other type here.
            /// </summary>
            protected void RaisePropertyChanged(string propertyName) {
                global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
                if ((propertyChanged != null)) {
                    // Handlers run synchronously. An exception from one escapes the setter after
                    // the field has already changed.
                    propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }
}
