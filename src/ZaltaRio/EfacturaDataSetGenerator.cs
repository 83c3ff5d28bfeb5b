/*
 * Builds the electronic invoice data set (IxdeNix_DataSet) for one document: CreateDataSet picks a
 * concrete generator from the document's runtime type, copies the issuer settings into its
 * protected fields and calls CreateMainDataSet. CreateMainDataSet fills the shared header row,
 * then calls the subclass hooks AddCabezalCustomData, AddLineasDetalle and GenerarAdenda in that
 * order. Between those hooks it adds reference rows for returned invoices and for receipts. The
 * header row is added to its table near the end, and the firmador flag is set last.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Linq;

namespace ZaltaRio
{
    /// <summary>
    /// Creador de un Data Set de factura electronica de acuerdo con los 
    /// parametros aportados
    /// </summary>
    internal abstract class EfacturaDataSetGenerator
    {
        // Parametros básicos que no me interesa retornar
        protected int IDEmpresaFE;
        /// <summary>
        /// Every document gets these fixed city and department values in the header; nothing in
        /// this code changes them.
        /// </summary>
        protected string ciudad = "Montevideo";
        protected string departamento = "Montevideo";
        /// <summary>
        /// These settings, like IDEmpresaFE, are only assigned by CreateDataSet before
        /// CreateMainDataSet runs. A generator created any other way keeps the type defaults.
        /// </summary>
        protected string MailEmisor;
        protected short CodSucursalDGI;
        protected string ConnectionString;
        protected string PathFirmador;
        protected string PathInstalador;
        protected string RUTEmpresa;
        protected bool UsarDemonioFirmador;
        protected bool EnviarLineasResumidas;
        protected bool EnviarRedondeoConIVA;

        // ivas
        protected decimal IVA_BASICO = 22;
        protected decimal IVA_MINIMO = 10;

        protected string CODIGO_NO_FACTURABLE = "NO_FACTURABLE";

        /// <summary>
        /// Called after all reference rows are built; the returned text is stored as the header's
        /// FEAdenda.
        /// </summary>
        protected abstract string GenerarAdenda(IDocumentoSelectionData documento);

        /// <summary>
        /// Factory entry point. A null document throws ArgumentNullException. A document that is
        /// not a factura, remito or recibo selection throws ErrorDeProgramacionException.
        /// </summary>
        public static IxdeNix_DataSet CreateDataSet(
            int IDEmpresaFE, string MailEmisor, short CodSucursalDGI, string ConnectionString, string PathFirmador, string PathInstalador,
            string RUTEmpresa, bool UsarDemonioFirmador, bool EnviarLineasResumidas, bool EnviarRedondeoConIVA, IDocumentoSelectionData documento)
        {
            EfacturaDataSetGenerator EfacturaDataSetGenerator = null;
            if (documento == null)
                throw new ArgumentNullException("documento");

            if (documento is MileLio.Entities.FacturaSelectionData)
                EfacturaDataSetGenerator = new FacturaDataSetGenerator();

            if (documento is MileLio.Entities.RemitoSelectionData)
                EfacturaDataSetGenerator = new RemitoDataSetGenerator();

            if (documento is MileLio.Entities.ReciboSelectionData)
                EfacturaDataSetGenerator = new ReciboDataSetGenerator();

            // Reached when none of the three type checks matched, so there is no generator to
            // configure.
            if (EfacturaDataSetGenerator == null)
                throw new ErrorDeProgramacionException(string.Format("No existe el Generador de Data Set para {0}", documento.GetType()));

            EfacturaDataSetGenerator.IDEmpresaFE = IDEmpresaFE;
            EfacturaDataSetGenerator.MailEmisor = MailEmisor;
            EfacturaDataSetGenerator.CodSucursalDGI = CodSucursalDGI;
            EfacturaDataSetGenerator.ConnectionString = ConnectionString;
            EfacturaDataSetGenerator.PathFirmador = PathFirmador;
            EfacturaDataSetGenerator.PathInstalador = PathInstalador;
            EfacturaDataSetGenerator.RUTEmpresa = RUTEmpresa;
            EfacturaDataSetGenerator.UsarDemonioFirmador = UsarDemonioFirmador;
            EfacturaDataSetGenerator.EnviarLineasResumidas = EnviarLineasResumidas;
            EfacturaDataSetGenerator.EnviarRedondeoConIVA = EnviarRedondeoConIVA;

            return EfacturaDataSetGenerator.CreateMainDataSet(documento);
        }

        /// <summary>
        /// Devuelve la cantidad de líneas del detalle
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="documento"></param>
        /// <param name="FECabId"></param>
        /// <param name="FEFechaAlta"></param>
        /// <param name="EmpresaId"></param>
        /// <returns></returns>
        protected abstract short AddLineasDetalle(IxdeNix_DataSet ds,
            IDocumentoSelectionData documento, long FECabId, DateTime FEFechaAlta, int EmpresaId);

        /// <summary>
        /// Runs after the shared header fields are filled and before the detail lines. Values it
        /// writes replace those assigned above it, but not FETOTCantLinDet, FEAdenda, the manual
        /// serie and number, or FEFinInterfase, which are set later.
        /// </summary>
        protected abstract void AddCabezalCustomData(IxdeNix_DataSet.FEFacturaRow FEcabezal,
            IDocumentoSelectionData documento);

        /// <summary>
        /// Fills one header row and any reference rows. Detail rows come from AddLineasDetalle, and
        /// their count is stored in FETOTCantLinDet.
        /// </summary>
        private IxdeNix_DataSet CreateMainDataSet(IDocumentoSelectionData documento)
        {
            if (documento == null)
                throw new ArgumentNullException("documento");

            IxdeNix_DataSet ds = new IxdeNix_DataSet();

            // The row stays detached until AddFEFacturaRow near the end, so every field is filled
            // first.
            IxdeNix_DataSet.FEFacturaRow dr = ds.FEFactura.NewFEFacturaRow();

            // FEFechaAlta comes from FechaDocumento through the same GetDateFloor call used for
            // FEIDDocFchEmis, so both dates match.
            dr.FEFechaAlta = GetFechaAlta(documento);
            dr.EmpresaId = IDEmpresaFE;
            dr.FECabId = documento.ID;
            // Example: document ID 42 gives "R2B#42".
            dr.FEFacturaIdUnico = GetIdUnico(documento.ID);

            dr.FEFinInterfase = "N";
            dr.FEFacturaSincronizada = 0;
            // Facturas externas
            dr.FEFacturaEsExterna = 0;
            dr.FEIDDocTipoCFE = IxdeNix.GetTipoCFE(documento is MileLio.Entities.RemitoSelectionData,
                documento.TipoDocumentoModo, documento.TipoDocumentoEsDevolucion, documento.ClienteRUT, documento);
            try
            {
                // Any parse failure, including null, bad format or overflow, is rethrown as a
                // WARNING BusinessException with the original message appended.
                dr.FEEMIRUCEmisor = decimal.Parse(documento.NroRegImpositivoSucursal);
            }
            catch (Exception ex)
            {
                throw new BusinessException(
                    StringUtils.FormatString("No es posible convertir el RUT {0} a Número. Verifique que no tenga espacios. Configuración en: mileLioManager --> Empresas\n{1}",
                    documento.NroRegImpositivoSucursal,
                    ex.Message),
                    ExceptionType.WARNING);
            }

            dr.FEIDDocFchEmis = DateTimeUtil.GetDateFloor(documento.FechaDocumento);
            // Escape characters are stripped first, then every apostrophe is removed.
            dr.FEEMIRznSoc = StringUtils.RemoveEscapeCharacters(documento.EmpresaNombre).Replace("'", "");

            dr.FEEMICorreoEmisor = MailEmisor;
            dr.FEEMICdgDGISucur = CodSucursalDGI;
            // Branch name and fiscal address are limited to 20 and 70 characters through
            // LimitMaxLength.
            dr.FEEMIEmiSucursal = StringUtils.LimitMaxLength(documento.SucursalNombre, 20, true);
            dr.FEEMIDomFiscal = StringUtils.LimitMaxLength(documento.SucursalDireccion, 70, true);

            dr.FEEMICiudad = ciudad;
            dr.FEEMIDepartamento = departamento;

            dr.FERECInfoAdicional = "";
            dr.FERECLugarDestEnt = "";

            // DETERMINA AQUI CADA CASO
            AddCabezalCustomData(dr, documento);

            // Agrego las líneas del detalle
            dr.FETOTCantLinDet = AddLineasDetalle(ds, documento, (long)dr.FECabId, dr.FEFechaAlta, (int)dr.EmpresaId);

            // Only returned invoices get a reference here. Returned remitos and recibos are
            // skipped by the cast below.
            if (documento.TipoDocumentoEsDevolucion)
            {
                MileLio.Entities.FacturaSelectionData FacturaSeleccionada = documento as MileLio.Entities.FacturaSelectionData;
                if (FacturaSeleccionada != null)
                {
                    IxdeNix_DataSet.FEReferenciaRow refe_dr = ds.FEReferencia.NewFEReferenciaRow();

                    refe_dr.FECabId = dr.FECabId;
                    refe_dr.FEFechaAlta = dr.FEFechaAlta;
                    refe_dr.EmpresaId = dr.EmpresaId;
                    refe_dr.REFNroLinRef = 1;

                    bool HayReferencias = false;

                    if (FacturaSeleccionada.FacturaAnulacion != null)
                    {
                        short TipoDocCFE = (short)FacturaSeleccionada.FacturaAnulacion.TipoDocCFE;
                        // A linked annulled invoice with TipoDocCFE 0 is treated as having no
                        // reference and falls through to the global indicator below.
                        if (TipoDocCFE != 0)
                        {
                            refe_dr.REFTpoDocRef = TipoDocCFE;
                            refe_dr.REFFechaCFEref = DateTimeUtil.GetDateFloor(FacturaSeleccionada.FacturaAnulacion.FechaDocumento);
                            refe_dr.REFSerie = FacturaSeleccionada.FacturaAnulacion.SerieInterna;
                            refe_dr.REFNroCFERef = (int)FacturaSeleccionada.FacturaAnulacion.NumeroInterno;
                            HayReferencias = true;
                        }
                    }
                    if (!HayReferencias)
                    {
                        // With no usable specific reference, the row is marked global and carries
                        // a fixed reason text instead of type, date, serie and number.
                        refe_dr.REFIndGlobal = 1;
                        refe_dr.REFRazonRef = "No se dispone de referencias en los documentos. Lo realiza administración posteriormente.";
                    }
                    ds.FEReferencia.AddFEReferenciaRow(refe_dr);
                }
            }

            if (documento is MileLio.Entities.ReciboSelectionData)
            {
                MileLio.Entities.ReciboSelectionData ReciboDataSelected = documento as MileLio.Entities.ReciboSelectionData;
                short NroLinRef = 1;
                // From 1 to 39 payments, each one gets its own reference row. With none, or with
                // 40 or more, a single global row is written instead.
                if (ReciboDataSelected.DocumentosPagos.Any() && ReciboDataSelected.DocumentosPagos.Count < 40)
                {
                    foreach (MileLio.Entities.ReciboSelectionData.ReciboDocumentoPagoSelectionData DocumentoPago in ReciboDataSelected.DocumentosPagos)
                    {
                        IxdeNix_DataSet.FEReferenciaRow refe_dr = ds.FEReferencia.NewFEReferenciaRow();

                        refe_dr.FECabId = dr.FECabId;
                        refe_dr.FEFechaAlta = dr.FEFechaAlta;
                        refe_dr.EmpresaId = dr.EmpresaId;
                        // Line numbers start at 1 and go up per payment. For example, three
                        // payments give rows 1, 2 and 3.
                        refe_dr.REFNroLinRef = NroLinRef;

                        // Tipo Doc
                        // SOLO PUEDO INDICAR una barbaridad en referencias por 111
                        // EN REALIDAD SI EXISTE UN DATO HISTORICO el tipo de documento en el que se registra el pago, puedo hacer 102
                        if (DocumentoPago.MontoTotal >= 0)
                        {
                            refe_dr.REFTpoDocRef = StringUtils.IsNullOrEmpty(ReciboDataSelected.ClienteRUT) ? (short)101 : (short)111;
                        }
                        else
                        {
                            refe_dr.REFTpoDocRef = StringUtils.IsNullOrEmpty(ReciboDataSelected.ClienteRUT) ? (short)102 : (short)112;
                        }
                        // FechaDocumento.Value throws InvalidOperationException when the payment
                        // has no date.
                        refe_dr.REFFechaCFEref = DateTimeUtil.GetDateFloor(DocumentoPago.FechaDocumento.Value);
                        // Only the first character of SerieInterna is kept. An empty serie makes
                        // Substring throw.
                        refe_dr.REFSerie = DocumentoPago.SerieInterna.Substring(0, 1);
                        refe_dr.REFNroCFERef = (int)DocumentoPago.NumeroInterno;
                        ds.FEReferencia.AddFEReferenciaRow(refe_dr);
                        NroLinRef++;
                    }

                }
                else
                {
                    // Sin pagos o 40 o más pagos / facturas
                    IxdeNix_DataSet.FEReferenciaRow refe_dr = ds.FEReferencia.NewFEReferenciaRow();

                    refe_dr.FECabId = dr.FECabId;
                    refe_dr.FEFechaAlta = dr.FEFechaAlta;
                    refe_dr.EmpresaId = dr.EmpresaId;
                    refe_dr.REFNroLinRef = 1;
                    refe_dr.REFIndGlobal = 1;
                    refe_dr.REFRazonRef = "Referencia de recibo";

                    ds.FEReferencia.AddFEReferenciaRow(refe_dr);
                }
            }

            // Generación de adenda
            dr.FEAdenda = GenerarAdenda(documento);


            // ESTO ES JUSTO PARA EL CASO QUE UN USUARIO SE LE OCURRE MARCAR UN DOCUMENTO MANUAL COMO DGI, NO DEBERIA MARCARLO COMO DGI
            if (documento.TipoDocumentoEsManual)
            {
                // Manual documents carry their own serie and number. The serie is uppercased, and
                // the number is also stored as an int through Convert.ToInt32, which throws if the
                // number does not fit.
                dr.FEIDDocSerie = documento.SerieInterna.ToUpper();
                dr.FEIDDocNro = documento.NumeroInterno;
                dr.FEIDDocNro1 = Convert.ToInt32(documento.NumeroInterno);
            }

            // The reference rows were already added to FEReferencia; the header row joins
            // FEFactura only now.
            ds.FEFactura.AddFEFacturaRow(dr);

            // El siguiente dato -lo puedo calcular- indica que va a aplicar los métodos para finalizar la factura.
            if (UsarDemonioFirmador)
            {
                // This is set after the row is added to the table. Because dr is the same row
                // object, the table still sees "S".
                dr.FEFinInterfase = "S";
            }

            // retorno inmediato
            return ds;
        }

        /// <summary>
        /// Shared with other code that needs the same date key as FEFechaAlta.
        /// </summary>
        internal static DateTime GetFechaAlta(IDocumentoSelectionData documento)
        {
            return DateTimeUtil.GetDateFloor(documento.FechaDocumento);
        }

        /// <summary>
        /// Prefixes a fixed text to the decimal form of the ID, so different IDs always give
        /// different results.
        /// </summary>
        internal static string GetIdUnico(long idDocumento)
        {
            return "R2B#" + idDocumento.ToString();
        }
    }
}
