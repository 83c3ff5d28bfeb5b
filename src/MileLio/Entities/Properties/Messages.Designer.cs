namespace MileLio.Entities.Properties {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Messages {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Messages() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("MileLio.Entities.Properties.Messages", typeof(Messages).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string Cliente {
            get { return ResourceManager.GetString("Cliente", resourceCulture); }
        }

        public static string Estado {
            get { return ResourceManager.GetString("Estado", resourceCulture); }
        }

        public static string FechaDocumento {
            get { return ResourceManager.GetString("FechaDocumento", resourceCulture); }
        }

        public static string FechaEstimadaArribo {
            get { return ResourceManager.GetString("FechaEstimadaArribo", resourceCulture); }
        }

        public static string ImporteTotal {
            get { return ResourceManager.GetString("ImporteTotal", resourceCulture); }
        }

        public static string Nro_Documento_Pro {
            get { return ResourceManager.GetString("Nro_Documento_Pro", resourceCulture); }
        }

        public static string OrdenEntregaParcialSKU_FieldCaption_CantEstimada {
            get { return ResourceManager.GetString("OrdenEntregaParcialSKU_FieldCaption_CantEstimada", resourceCulture); }
        }

        public static string OrdenEntregaParcialSelection_FieldCaption_FechaRecepcion {
            get { return ResourceManager.GetString("OrdenEntregaParcialSelection_FieldCaption_FechaRecepcion", resourceCulture); }
        }

        public static string OrdenLineas_FieldCaption_Sucursal {
            get { return ResourceManager.GetString("OrdenLineas_FieldCaption_Sucursal", resourceCulture); }
        }

        public static string OrdenSelectionDataExtract_FieldCaption_Entregado {
            get { return ResourceManager.GetString("OrdenSelectionDataExtract_FieldCaption_Entregado", resourceCulture); }
        }

        public static string OrdenSelectionDataExtract_FieldCaption_Fac {
            get { return ResourceManager.GetString("OrdenSelectionDataExtract_FieldCaption_Fac", resourceCulture); }
        }

        public static string OrdenSelectionDataExtract_FieldCaption_Pendiente {
            get { return ResourceManager.GetString("OrdenSelectionDataExtract_FieldCaption_Pendiente", resourceCulture); }
        }

        public static string OrdenSelectionDataExtract_FieldCaption_Rec {
            get { return ResourceManager.GetString("OrdenSelectionDataExtract_FieldCaption_Rec", resourceCulture); }
        }

        public static string OrdenSelectionData_FieldCaption_FechaEstim {
            get { return ResourceManager.GetString("OrdenSelectionData_FieldCaption_FechaEstim", resourceCulture); }
        }

        public static string OrdenSelectionData_FieldCaption_NroOrdenProveedor {
            get { return ResourceManager.GetString("OrdenSelectionData_FieldCaption_NroOrdenProveedor", resourceCulture); }
        }

        public static string Origen {
            get { return ResourceManager.GetString("Origen", resourceCulture); }
        }

        public static string RemitoNumero {
            get { return ResourceManager.GetString("RemitoNumero", resourceCulture); }
        }

        public static string RemitoSerie {
            get { return ResourceManager.GetString("RemitoSerie", resourceCulture); }
        }

        public static string SelSKUsARecibir_FieldCaption_FechaEntrega {
            get { return ResourceManager.GetString("SelSKUsARecibir_FieldCaption_FechaEntrega", resourceCulture); }
        }

        public static string SelSKUsARecibir_FieldCaption_FechaSalida {
            get { return ResourceManager.GetString("SelSKUsARecibir_FieldCaption_FechaSalida", resourceCulture); }
        }

        public static string SelSKUsARecibir_FieldCaption_TiempoDeTransito {
            get { return ResourceManager.GetString("SelSKUsARecibir_FieldCaption_TiempoDeTransito", resourceCulture); }
        }

        public static string Tipo {
            get { return ResourceManager.GetString("Tipo", resourceCulture); }
        }
    }
}
