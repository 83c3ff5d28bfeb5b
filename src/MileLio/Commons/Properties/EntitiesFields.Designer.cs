namespace MileLio.Commons.Properties {
    // Strongly-typed access to EntitiesFields.resx (as the StronglyTypedResourceBuilder writes it).
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class EntitiesFields {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal EntitiesFields() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("MileLio.Commons.Properties.EntitiesFields", typeof(EntitiesFields).Assembly);
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string Entity_Temporada {
            get { return ResourceManager.GetString("Entity_Temporada", resourceCulture); }
        }

        public static string Factura_ExpoClausulaVenta {
            get { return ResourceManager.GetString("Factura_ExpoClausulaVenta", resourceCulture); }
        }

        public static string Factura_ExpoModoVenta {
            get { return ResourceManager.GetString("Factura_ExpoModoVenta", resourceCulture); }
        }

        public static string Factura_ExpoViaTransporte {
            get { return ResourceManager.GetString("Factura_ExpoViaTransporte", resourceCulture); }
        }

        public static string Factura_MedioPagoCombinado {
            get { return ResourceManager.GetString("Factura_MedioPagoCombinado", resourceCulture); }
        }

        public static string Factura_MedioPagoCombinadoVale {
            get { return ResourceManager.GetString("Factura_MedioPagoCombinadoVale", resourceCulture); }
        }

        public static string Facturacion_FacturaEstadoFinalizada {
            get { return ResourceManager.GetString("Facturacion_FacturaEstadoFinalizada", resourceCulture); }
        }

        public static string Facturacion_FacturaEstadoNoFinalizada {
            get { return ResourceManager.GetString("Facturacion_FacturaEstadoNoFinalizada", resourceCulture); }
        }

        public static string Facturacion_FacturaEstadoSuspendida {
            get { return ResourceManager.GetString("Facturacion_FacturaEstadoSuspendida", resourceCulture); }
        }

        public static string Producto_Basico {
            get { return ResourceManager.GetString("Producto_Basico", resourceCulture); }
        }

        public static string Property_Calidad {
            get { return ResourceManager.GetString("Property_Calidad", resourceCulture); }
        }

        public static string Property_CodigoProducto {
            get { return ResourceManager.GetString("Property_CodigoProducto", resourceCulture); }
        }

        public static string Property_Cuota {
            get { return ResourceManager.GetString("Property_Cuota", resourceCulture); }
        }

        public static string Property_Cuotas {
            get { return ResourceManager.GetString("Property_Cuotas", resourceCulture); }
        }

        public static string Property_Manual {
            get { return ResourceManager.GetString("Property_Manual", resourceCulture); }
        }

        public static string Property_ReferenciaShort {
            get { return ResourceManager.GetString("Property_ReferenciaShort", resourceCulture); }
        }

        public static string Property_Talle {
            get { return ResourceManager.GetString("Property_Talle", resourceCulture); }
        }

        public static string Temporada_Activa {
            get { return ResourceManager.GetString("Temporada_Activa", resourceCulture); }
        }

        public static string Temporada_Inactiva {
            get { return ResourceManager.GetString("Temporada_Inactiva", resourceCulture); }
        }

        public static string Vale_AutoGenerado_Nombre {
            get { return ResourceManager.GetString("Vale_AutoGenerado_Nombre", resourceCulture); }
        }

        public static string Vale_MedioPago_Cancelacion {
            get { return ResourceManager.GetString("Vale_MedioPago_Cancelacion", resourceCulture); }
        }
    }
}
