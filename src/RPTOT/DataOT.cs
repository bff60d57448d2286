/*
 * Builds a purchase-order report by joining four Excel exports read with ClosedXML and writing the
 * joined rows to a new workbook. CargarInfoExcel runs everything in order. It resolves fixed file
 * names under a Recursos folder in the working directory and calls one loader per file, and each
 * loader turns the rows of a sheet named Sheet1 into a list of entity objects. It then filters and
 * deduplicates the purchase rows and looks up matching history, requisition and PEP rows through
 * string keys built in the loaders. Rows with a PEP match become Reporte objects; GenerarExcel
 * writes them through reflection, and AbrirArchivo opens the saved file with the operating
 * system's default handler. The loaders share no state, and each returns an empty list when its
 * file is missing.
 */
using ClosedXML.Excel;
using RPTOT.Entidades;


namespace RPTOT
{
    /// <summary>
    /// Declares no fields, so all working data lives in locals of CargarInfoExcel; each call
    /// rereads the files from disk and an instance carries nothing between runs. GenerarExcel and
    /// AbrirArchivo are static and need no instance.
    /// </summary>
    public class DataOT
    {
        /// <summary>
        /// Loads all four sources before the join loop starts, because every purchase row needs all
        /// three lookup lists. A missing input file does not stop the run: its loader logs the path
        /// and returns an empty list. A missing PEP.xlsx therefore sends every purchase row to the
        /// else branch and yields a report with only a header row. Exceptions from unreadable
        /// workbooks or unparsable numbers are not caught here and end the run.
        /// </summary>
        public void CargarInfoExcel()
        {
            // Input paths are based on the process working directory, not on the executable's
            // folder, so the program has to be started from the directory that contains Recursos.
            string Directorio = Directory.GetCurrentDirectory();
            // Path.DirectorySeparatorChar gives "Recursos\" on Windows and "Recursos/" elsewhere.
            // The trailing separator lets file names be appended by plain string concatenation,
            // both here and in the output path.
            string ruta_Carpeta = "Recursos" + Path.DirectorySeparatorChar;
            // Input file names are fixed and must match exactly, including letter case on
            // case-sensitive file systems, or the loader reports the file as not found.
            string ZMM_COMPRA = "ZMM_COMPRA.xlsx";
            string CONPR = "CONPR.xlsx";
            string HIS_PEDIDO = "HIS_PEDIDO.xlsx";
            string PEP = "PEP.xlsx";



            // Receives the joined rows; this is the list passed to GenerarExcel.
            List<Reporte> reportes = new List<Reporte>();
            // Receives purchase rows whose PEP element has no match, in their original ZMM_Compra
            // form.
            List<ZMM_Compra> actualizaciones = new List<ZMM_Compra>();
            // These empty lists are replaced by the loaders' results below, so their initial
            // instances are never read.
            List<ConPR> datosCONPR = new List<ConPR>();
            List<His_Pedido> datosHIS_PEDIDO = new List<His_Pedido>();
      
            List<PEP> dataPep = new List<PEP>();
            // With working directory /app this yields /app/Recursos/ZMM_COMPRA.xlsx; the other
            // three paths differ only in the file name.
            string rutaZMMCompra = Path.Combine(Directorio, ruta_Carpeta + ZMM_COMPRA);
            string rutaCONPR = Path.Combine(Directorio, ruta_Carpeta + CONPR);
            string rutaHIS_PEDIDO = Path.Combine(Directorio, ruta_Carpeta + HIS_PEDIDO);
            string rutaPEP = Path.Combine(Directorio, ruta_Carpeta + PEP);

            Console.WriteLine("Cargando ZMM_COMPRA");
            // The ZMM rows drive the join, while the other three lists serve only as lookup
            // tables. The loaders are independent, so their call order has no effect on the
            // result.
            var dataZMM_Compra = ObtenerDatosZMM(rutaZMMCompra);
            Console.WriteLine("Cargando CONPR");
            datosCONPR = ObtenerDatosConPr(rutaCONPR);
            Console.WriteLine("Cargando HIS_PEDIDO");
            datosHIS_PEDIDO = ObtenerDatosHis(rutaHIS_PEDIDO);
            Console.WriteLine("Cargando PEP");
            dataPep = ObtenerDatosPep(rutaPEP);

            Console.WriteLine("Procesando la información");
            // The movement class is compared as text, so only a cell that reads exactly "102" is
            // dropped. Filtering runs before grouping: in a group whose rows are 102 then 101, the
            // 101 row survives as First. The key idUnico is document, position and goods-receipt
            // document, so rows sharing all three collapse to the first one in sheet order.
            // GroupBy yields groups in order of first appearance, so the surviving rows keep the
            // sheet's order.
            var datosFiltrados = dataZMM_Compra.Where(x => x.ClaseDeMovimiento != "102")
                .GroupBy(c => c.idUnico)              // Agrupar por idUnico
                .Select(g => g.First())               // Tomar el primer elemento de cada grupo
                .ToList();


            // Each of the three lookups below scans its whole list for every purchase row, so run
            // time grows with the product of the row counts.
            foreach (var item in datosFiltrados)
            {
                // The join uses idReferencia (document plus position) and ignores the
                // goods-receipt document. For example, idUnico "4500001234105000000001" and
                // "4500001234105000000002" both look up "450000123410" and get the same history
                // row. FirstOrDefault keeps the first matching history row and gives null when
                // none matches.
                var dataHIS_PEDIDO = datosHIS_PEDIDO.Where(x => x.idUnico == item.idReferencia).FirstOrDefault();
                // Matches the raw requisition number, before the report replaces hyphens, so the
                // CONPR key must equal the ZMM cell text exactly. With no match, OrdenTrabajo is
                // written as an empty string.
                var dataCONPR = datosCONPR.Where(x => x.AribaRequisitionNumber == item.NumeroDeNecesidad).FirstOrDefault();
                // The key is the second PEP column (ElementoPEP2), not the first; only the first
                // PEP row with that value is used.
                var dataPEP = dataPep.Where(x => x.ElementoPEP2 == item.ElementoPEP).FirstOrDefault();

                // A PEP match is the only mandatory lookup. A missing history or CONPR row still
                // produces a report row, with the fields taken from those sources left as empty
                // strings.
                if (dataPEP != null)
                {
                    // Net value is the history unit price times the quantity of this purchase
                    // line. The value in local currency multiplies that by this line's exchange
                    // rate. For example, price 12.50, quantity 4 and rate 17.2 give 50.00 and
                    // 860.00. Convert.ToDecimal parses with the current culture, and an empty or
                    // non-numeric cell throws, which aborts the run.
                    var reporte = new Reporte
                    {
                        Sociedad = item.Sociedad,
                        Centro = item.Centro,
                        RazónSocial = item.NombreEmpresa,
                        NúmeroDeNecesidad = item.NumeroDeNecesidad.Replace('-', ' ').Trim(),
                        Solicitante = item.Solicitante,
                        DocumentoCompras = item.DocumentoCompras,
                        PosiciónDeDocCompras = item.Posición,
                        OrdenTrabajo = dataCONPR != null ? dataCONPR.OrdenTrabajo : "",
                        ElementoPEP = item.ElementoPEP,
                        DescripciónPEP = dataPEP.Denominación,
                        CreadoEl = item.PedCreadoEl,
                        SolicitudDePedido = item.SolicitudDePedido,
                        PosSolicitudPedido = item.PosSolicitudPedido,
                        FechaDeSolicitud = item.FechaDeSolicitud,
                        Material = item.Material,
                        TextoBreveMaterial = item.TextoBreve,
                        UnidadMedidaPedido = item.UnidadMedidaPedido,
                        TipoDeImputación = item.TipoDeImputación,
                        IndicadorImpuestos = item.IndicadorImpuestos,
                        PrecioNetoPedido = item.PrecioNetoUnitario,
                        Moneda = item.Moneda,
                        CantidadDePedido = item.CantidadDePedido,
                        ValorNetoDePedido = dataHIS_PEDIDO != null ? (Convert.ToDecimal(dataHIS_PEDIDO.PrecioNetoPedido) * Convert.ToDecimal(item.CantidadDePedido)).ToString("0.00") : "",
                        ValorNetoDelPedidoEnMXN = dataHIS_PEDIDO != null ? (Convert.ToDecimal(dataHIS_PEDIDO.PrecioNetoPedido) * Convert.ToDecimal(item.CantidadDePedido) * Convert.ToDecimal(item.TipoCambioMoneda)).ToString("0.00") : "",
                        CuentaDeMayor = dataHIS_PEDIDO != null ? dataHIS_PEDIDO.CuentaDeMayor : "",
                        DescripciónCuentaDeMayor = dataHIS_PEDIDO != null ? dataHIS_PEDIDO.TextoBreve2 : "",
                        PosiciónFinanciera = dataHIS_PEDIDO != null ? dataHIS_PEDIDO.PosPresupuestaria : "",
                        DescripciónPosiciónFinanciera = dataHIS_PEDIDO != null ? dataHIS_PEDIDO.Descripción : "",
                        CentroDeCoste = item.CentroDeCoste,
                        NombreCentroDeCoste = item.TextoBreveCeCo,
                        Proveedor = item.Proveedor,
                        RazónSocialProveedor = item.Nombre1,
                        CondicionesDePago = item.CondicionesDePago,
                        NombreCondicionDePago = item.DenominaciónCondiciónDePago,
                        EntradaDeMercancía = item.DocEM,
                        FeContabilizaciónEM = item.FechaContableEM,
                        ClaseDeMovimiento = item.ClaseDeMovimiento,
                        VerificaciónDeFactura = item.DocMIRO,
                        FeContabilización = item.FeContabMIRO,
                        NúmeroDeLaFactura = item.NumeroDeLaFactura,
                        CuentaPorPagar = item.DocumentoFinancieroFI,
                        FechaCxP = item.FechaDeDocumentoFI,
                        FolioDePago = item.DocumentoDePago,
                        FechaPago = item.FechaDocumentoPago,
                        VíaDePago = item.VíaDePago
                    };
                    // Rows are appended in the order of datosFiltrados, so the report follows
                    // first appearance in the ZMM sheet.
                    reportes.Add(reporte);

                }
                else
                {
                    // Rows sent here are not included in the generated workbook.
                    actualizaciones.Add(item);
                }
            }

            Console.WriteLine("Creando Archivo");
            // The output path is relative, so it resolves against the working directory and lands
            // in the same Recursos folder as the inputs. Passing List<Reporte> makes T Reporte, so
            // the columns come from Reporte's properties. An empty list still produces a workbook
            // with the header row.
            GenerarExcel(reportes, ruta_Carpeta + "Reporte.xlsx");
            // Printed even when opening the file fails, because AbrirArchivo logs launch errors
            // instead of throwing them.
            Console.WriteLine("Archivo Listo");


        }
        /// <summary>
        /// Maps 115 columns, in sheet order, onto PEP properties; the join then reads only
        /// ElementoPEP2 and Denominación. Returns an empty list when the file does not exist.
        /// </summary>
        private List<PEP> ObtenerDatosPep(string dataPEP)
        {
            List<PEP> datosPEP = new List<PEP>();
            // A missing file skips the workbook entirely; the else branch logs the path and the
            // method returns the empty list without throwing.
            if (File.Exists(dataPEP))
            {
                // Errors while opening, such as a locked file or one that is not a valid xlsx,
                // propagate to the caller. The using block disposes the workbook once the rows are
                // copied.
                using (var Recurso = new XLWorkbook(dataPEP))
                {
                    // The sheet must be named exactly Sheet1; ClosedXML throws when the workbook
                    // has no sheet with that name.
                    var hoja = Recurso.Worksheet("Sheet1");

                    // Iterar por las filas y almacenar los datos en la lista
                    var filas = hoja.RangeUsed().RowsUsed().Skip(1); // Omitir la cabecera

                    // Skip(1) drops the first used row, treated as the header, even if it is not
                    // row 1. Cell numbers on a used-range row count from the first used column, so
                    // an empty column A shifts every mapping one place left. A sheet with no used
                    // cells makes RangeUsed return null and the chain throws.
                    foreach (var fila in filas)
                    {
                        // Every cell is read through Value.ToString(), so numbers and dates become
                        // text formatted for the current culture, and blank cells become empty
                        // strings. Equality joins against these strings work only when both files
                        // render the value identically.
                        var data = new PEP
                        {
                            ElementoPEP1 = fila.Cell(1).Value.ToString(),
                            ElementoPEP2 = fila.Cell(2).Value.ToString(),
                            Denominación = fila.Cell(3).Value.ToString(),
                            NObjeto = fila.Cell(4).Value.ToString(),
                            NumeroActualInternoDelProyecto = fila.Cell(5).Value.ToString(),
                            IDBreveElemPEP = fila.Cell(6).Value.ToString(),
                            CreadoPor = fila.Cell(7).Value.ToString(),
                            CreadoEl = fila.Cell(8).Value.ToString(),
                            ModificadoPor = fila.Cell(9).Value.ToString(),
                            FechaÚltimaModificación = fila.Cell(10).Value.ToString(),
                            Responsable = fila.Cell(11).Value.ToString(),
                            ResponsableNombre = fila.Cell(12).Value.ToString(),
                            Solicitante1 = fila.Cell(13).Value.ToString(),
                            Solicitante2 = fila.Cell(14).Value.ToString(),
                            Sociedad = fila.Cell(15).Value.ToString(),
                            División = fila.Cell(16).Value.ToString(),
                            SociedadCO = fila.Cell(17).Value.ToString(),
                            CentroDeBeneficio = fila.Cell(18).Value.ToString(),
                            ClaseDeProyecto = fila.Cell(19).Value.ToString(),
                            Nivel = fila.Cell(20).Value.ToString(),
                            ElementoPlanif = fila.Cell(21).Value.ToString(),
                            ElementoImputación = fila.Cell(22).Value.ToString(),
                            ElementoFacturación = fila.Cell(23).Value.ToString(),
                            RelaciónGrafoOrdenDeProducción = fila.Cell(24).Value.ToString(),
                            AsignaciónDelGrafo = fila.Cell(25).Value.ToString(),
                            FechaDeOperación = fila.Cell(26).Value.ToString(),
                            Utilización = fila.Cell(27).Value.ToString(),
                            Aplicación = fila.Cell(28).Value.ToString(),
                            EsquemaCalcCoste = fila.Cell(29).Value.ToString(),
                            ClaveDeRecargo = fila.Cell(30).Value.ToString(),
                            ClvPeriodificación = fila.Cell(31).Value.ToString(),
                            SocCOCeCoSolicit = fila.Cell(32).Value.ToString(),
                            CeCoSolicitante = fila.Cell(33).Value.ToString(),
                            SocCOCeCoRespons = fila.Cell(34).Value.ToString(),
                            CeCoResponsable = fila.Cell(35).Value.ToString(),
                            CalendarioFábrica = fila.Cell(36).Value.ToString(),
                            Prioridad = fila.Cell(37).Value.ToString(),
                            Equipo = fila.Cell(38).Value.ToString(),
                            UbicaciónTécnica = fila.Cell(39).Value.ToString(),
                            Moneda = fila.Cell(40).Value.ToString(),
                            Centro = fila.Cell(41).Value.ToString(),
                            ClaveDeIdioma = fila.Cell(42).Value.ToString(),
                            ClaveDeCampo = fila.Cell(43).Value.ToString(),
                            CampoUsuario1ElementoPEP = fila.Cell(44).Value.ToString(),
                            CampoUsuario2ElementoPEP = fila.Cell(45).Value.ToString(),
                            CampoUsuario3ElementoPEP = fila.Cell(46).Value.ToString(),
                            CampoUsuario4ElementoPEP = fila.Cell(47).Value.ToString(),
                            CampoUsuarioCantidad1ElementoPEP = fila.Cell(48).Value.ToString(),
                            CampoUsuarioUnidad1ElementoPEP = fila.Cell(49).Value.ToString(),
                            CampoUsuarioCantidad2ElementoPEP = fila.Cell(50).Value.ToString(),
                            CampoUsuarioUnidad2ElementoPEP = fila.Cell(51).Value.ToString(),
                            CampoUsuarioValor1ElementoPEP = fila.Cell(52).Value.ToString(),
                            CampoDeUsuarioValor1ElementoPEP = fila.Cell(53).Value.ToString(),
                            CampoUsuarioValor2ElementoPEP = fila.Cell(54).Value.ToString(),
                            CampoDeUsuarioValor2ElementoPEP = fila.Cell(55).Value.ToString(),
                            CampoUsuarioFecha1ElementoPEP = fila.Cell(56).Value.ToString(),
                            CampoUsuarioFecha2ElementoPEP = fila.Cell(57).Value.ToString(),
                            CampoUsuarioIndicador1ElementoPEP = fila.Cell(58).Value.ToString(),
                            CampoUsuarioIndicador2ElementoPEP = fila.Cell(59).Value.ToString(),
                            CeCoRealmContabil = fila.Cell(60).Value.ToString(),
                            ObjetoDeCoste = fila.Cell(61).Value.ToString(),
                            AutorizDatosMaes = fila.Cell(62).Value.ToString(),
                            AutorizaciónFechas = fila.Cell(63).Value.ToString(),
                            AutorCstIngresos = fila.Cell(64).Value.ToString(),
                            AutorizaciónPresup = fila.Cell(65).Value.ToString(),
                            IntegraciónProyecto = fila.Cell(66).Value.ToString(),
                            ElementoPEPEstánd = fila.Cell(67).Value.ToString(),
                            ClaseDeObjeto = fila.Cell(68).Value.ToString(),
                            Estadística = fila.Cell(69).Value.ToString(),
                            DomicilioFiscal = fila.Cell(70).Value.ToString(),
                            EsquemaDeIntereses = fila.Cell(71).Value.ToString(),
                            PerfilDeInversión = fila.Cell(72).Value.ToString(),
                            PesoGradTerm = fila.Cell(73).Value.ToString(),
                            NúmeroModificación = fila.Cell(74).Value.ToString(),
                            Subproyecto = fila.Cell(75).Value.ToString(),
                            Denominación2 = fila.Cell(76).Value.ToString(),
                            IntegraciónPlan = fila.Cell(77).Value.ToString(),
                            IndicadorDeBorrado = fila.Cell(78).Value.ToString(),
                            ValStockEspecial = fila.Cell(79).Value.ToString(),
                            NPlanDeFacturación = fila.Cell(80).Value.ToString(),
                            CierreTécnico = fila.Cell(81).Value.ToString(),
                            DestinoInversión = fila.Cell(82).Value.ToString(),
                            Escala = fila.Cell(83).Value.ToString(),
                            InvProtMedioAmb = fila.Cell(84).Value.ToString(),
                            SociedadSolicitante = fila.Cell(85).Value.ToString(),
                            ElemPEPPlanifNec = fila.Cell(86).Value.ToString(),
                            PerfilDistribución = fila.Cell(87).Value.ToString(),
                            SistemaLógico1 = fila.Cell(88).Value.ToString(),
                            CampoNumérico8 = fila.Cell(89).Value.ToString(),
                            Emplaz = fila.Cell(90).Value.ToString(),
                            ÁreaFuncional = fila.Cell(91).Value.ToString(),
                            VarianteCalcCoste = fila.Cell(92).Value.ToString(),
                            NúmeroCC = fila.Cell(93).Value.ToString(),
                            ElementoPEP3 = fila.Cell(94).Value.ToString(),
                            IndLoteProducción = fila.Cell(95).Value.ToString(),
                            Material = fila.Cell(96).Value.ToString(),
                            ModeloElementoPEP = fila.Cell(97).Value.ToString(),
                            IndModeloPEP = fila.Cell(98).Value.ToString(),
                            ConceptoClasific1 = fila.Cell(99).Value.ToString(),
                            ConceptoClasific2 = fila.Cell(100).Value.ToString(),
                            ConceptoClasific3 = fila.Cell(101).Value.ToString(),
                            JointVenture = fila.Cell(102).Value.ToString(),
                            TipoDeCoste = fila.Cell(103).Value.ToString(),
                            ClaseParticipación = fila.Cell(104).Value.ToString(),
                            TipoObjetoJointVenture = fila.Cell(105).Value.ToString(),
                            ClaseJIBJIBE = fila.Cell(106).Value.ToString(),
                            SubclAJIBJIBE = fila.Cell(107).Value.ToString(),
                            CGPLGUID = fila.Cell(108).Value.ToString(),
                            SistemaLógico2 = fila.Cell(109).Value.ToString(),
                            TipoObjeto = fila.Cell(110).Value.ToString(),
                            ElementoReferPMPM = fila.Cell(111).Value.ToString(),
                            CampoReferencia = fila.Cell(112).Value.ToString(),
                            FunciónFicticiaDeLong1 = fila.Cell(113).Value.ToString(),
                            Cronomarcador = fila.Cell(114).Value.ToString(),
                            RegulatoryIndicator = fila.Cell(115).Value.ToString(),


                        };

                        // Agregar el objeto a la lista
                        datosPEP.Add(data);
                    }
                }

            }
            else
                Console.WriteLine("El archivo no fue encontrado en: " + dataPEP);
            // Rows keep sheet order, which decides which match FirstOrDefault picks when several
            // rows share an ElementoPEP2.
            return datosPEP;




        }
        /// <summary>
        /// Reads three columns into Pedidos. Unlike the other loaders, it parses column 3 with
        /// decimal.Parse using the current culture, so a blank or non-numeric price throws
        /// FormatException and aborts the whole load, not just that row.
        /// </summary>
        private List<Pedidos> ObtenerDatosPedidos(string dataPEDIDOS)
        {
            List<Pedidos> datosPEDIDOS = new List<Pedidos>();
            // Same missing-file handling as the other loaders: logged and returned as an empty
            // list.
            if (File.Exists(dataPEDIDOS))
            {
                using (var Recurso = new XLWorkbook(dataPEDIDOS))
                {
                    var hoja = Recurso.Worksheet("Sheet1");

                    // Iterar por las filas y almacenar los datos en la lista
                    var filas = hoja.RangeUsed().RowsUsed().Skip(1); // Omitir la cabecera

                    // Header skipping, relative cell numbering and the Sheet1 requirement match
                    // those of the PEP loader.
                    foreach (var fila in filas)
                    {
                        var data = new Pedidos
                        {
                            DocumentoCompras = fila.Cell(1).Value.ToString(),
                            Posición = fila.Cell(2).Value.ToString(),
                            PrecioNeto = decimal.Parse(fila.Cell(3).Value.ToString()),

                        };

                        // Agregar el objeto a la lista
                        datosPEDIDOS.Add(data);
                    }
                }

            }
            else
                Console.WriteLine("El archivo no fue encontrado en: " + dataPEDIDOS);
            // Returns the rows in sheet order.
            return datosPEDIDOS;




        }
        /// <summary>
        /// Maps 78 columns of the order history onto His_Pedido and adds a derived join key. The
        /// join reads idUnico, PrecioNetoPedido, CuentaDeMayor, TextoBreve2, PosPresupuestaria and
        /// Descripción.
        /// </summary>
        private List<His_Pedido> ObtenerDatosHis(string dataHIS_PEDIDO)
        {
            List<His_Pedido> datosHIS_PEDIDO = new List<His_Pedido>();
            // A missing history file gives an empty list, and every report row then has empty
            // value and account fields.
            if (File.Exists(dataHIS_PEDIDO))
            {

                using (var Recurso = new XLWorkbook(dataHIS_PEDIDO))
                {
                    var hoja = Recurso.Worksheet("Sheet1");

                    // Iterar por las filas y almacenar los datos en la lista
                    var filas = hoja.RangeUsed().RowsUsed().Skip(1); // Omitir la cabecera

                    foreach (var fila in filas)
                    {
                        // idUnico joins columns 13 and 14 (document and position) with no
                        // separator, the same shape as the ZMM idReferencia built from that file's
                        // columns 6 and 7. For example, "4500001234" and "10" give "450000123410".
                        // Both exports must render the position the same way, or no row matches.
                        var data = new His_Pedido
                        {
                            idUnico = fila.Cell(13).Value.ToString()+fila.Cell(14).Value.ToString(),
                            Sociedad = fila.Cell(1).Value.ToString(),
                            Centro= fila.Cell(2).Value.ToString(),
                            Almacén= fila.Cell(3).Value.ToString(),
                            NombreDeEmpresa= fila.Cell(4).Value.ToString(),
                            EntidadCP= fila.Cell(5).Value.ToString(),
                            PlanDeCuentas= fila.Cell(6).Value.ToString(),
                            NúmeroDeNecesidad= fila.Cell(7).Value.ToString(),
                            NúmeroMaterProveedor= fila.Cell(8).Value.ToString(),
                            CreadoPor= fila.Cell(9).Value.ToString(),
                            Solicitante= fila.Cell(10).Value.ToString(),
                            NombreEmplCand= fila.Cell(11).Value.ToString(),
                            ClDocumentoCompras= fila.Cell(12).Value.ToString(),
                            DocumentoCompras= fila.Cell(13).Value.ToString(),
                            Posición= fila.Cell(14).Value.ToString(),
                            CreadoEl= fila.Cell(15).Value.ToString(),
                            IndicadorDeBorrado= fila.Cell(16).Value.ToString(),
                            SolicitudDePedido= fila.Cell(17).Value.ToString(),
                            PosSolicitudPedido= fila.Cell(18).Value.ToString(),
                            FechaDeSolicitud= fila.Cell(19).Value.ToString(),
                            GrupoDeCompras= fila.Cell(20).Value.ToString(),
                            DenominaciónGrpComp= fila.Cell(21).Value.ToString(),
                            GrupoDeArtículos = fila.Cell(22).Value.ToString(),
                            NuestraReferencia= fila.Cell(23).Value.ToString(),
                            TextoCabDocumento= fila.Cell(24).Value.ToString(),
                            Material= fila.Cell(25).Value.ToString(),
                            TextoBreve= fila.Cell(26).Value.ToString(),
                            PuestoDescarga= fila.Cell(27).Value.ToString(),
                            PrecioNetoPedido= fila.Cell(28).Value.ToString(),
                            Moneda= fila.Cell(29).Value.ToString(),
                            ValorNetoDelPedidoEnMXN= fila.Cell(30).Value.ToString(),
                            CantidadDePedido= fila.Cell(31).Value.ToString(),
                            ValorNetoDePedido= fila.Cell(32).Value.ToString(),
                            UnidadMedidaPedido= fila.Cell(33).Value.ToString(),
                            TipoDeImputación= fila.Cell(34).Value.ToString(),
                            IndicadorImpuestos= fila.Cell(35).Value.ToString(),
                            CuentaDeMayor= fila.Cell(36).Value.ToString(),
                            TextoBreve2= fila.Cell(37).Value.ToString(),
                            CuentaDeMayor2= fila.Cell(38).Value.ToString(),
                            PosPresupuestaria= fila.Cell(39).Value.ToString(),
                            ElementoPEP= fila.Cell(40).Value.ToString(),
                            Denominación= fila.Cell(41).Value.ToString(),
                            Descripción= fila.Cell(42).Value.ToString(),
                            Orden= fila.Cell(43).Value.ToString(),
                            TextoBreveOrden= fila.Cell(44).Value.ToString(),
                            Fondos= fila.Cell(45).Value.ToString(),
                            DescripciónFondos= fila.Cell(46).Value.ToString(),
                            CentroDeCoste= fila.Cell(47).Value.ToString(),
                            DescripciónBreveTipoIncompleto= fila.Cell(48).Value.ToString(),
                            TextoBreveCeCo= fila.Cell(49).Value.ToString(),
                            Proveedor= fila.Cell(50).Value.ToString(),
                            NombreProveedor= fila.Cell(51).Value.ToString(),
                            CondicionesDePago= fila.Cell(52).Value.ToString(),
                            AclaraciónPropia= fila.Cell(53).Value.ToString(),
                            TipoCambioMoneda= fila.Cell(54).Value.ToString(),
                            MonedaTipoCambio= fila.Cell(55).Value.ToString(),
                            Incompleto= fila.Cell(56).Value.ToString(),
                            DatosIncompletos= fila.Cell(57).Value.ToString(),
                            DocumentoMaterial = fila.Cell(58).Value.ToString(),
                            EjercDocumentoMat = fila.Cell(59).Value.ToString(),
                            PosiciónDocMat = fila.Cell(60).Value.ToString(),
                            FeContabilización = fila.Cell(61).Value.ToString(),
                            CreadoPorDocMaterial = fila.Cell(62).Value.ToString(),
                            Cantidad = fila.Cell(63).Value.ToString(),
                            ClaseDeMovimiento = fila.Cell(64).Value.ToString(),
                            DíasDeGarantía = fila.Cell(65).Value.ToString(),
                            ClaveInicioDeGarantía = fila.Cell(66).Value.ToString(),
                            PosiciónDocTxMIRO = fila.Cell(67).Value.ToString(),
                            FeContabilizaciónMIRO = fila.Cell(68).Value.ToString(),
                            ClaseDeDocumento = fila.Cell(69).Value.ToString(),
                            DenominaciónClaseDoc = fila.Cell(70).Value.ToString(),
                            NúmeroDeLaFactura = fila.Cell(71).Value.ToString(),
                            NúmeroCompensación = fila.Cell(72).Value.ToString(),
                            FechaCompensación = fila.Cell(73).Value.ToString(),
                            DocumentoCxP = fila.Cell(74).Value.ToString(),
                            DocCompensación = fila.Cell(75).Value.ToString(),
                            FolioDePago = fila.Cell(76).Value.ToString(),
                            FechaDeDocumento = fila.Cell(77).Value.ToString(),
                            VíaDePago = fila.Cell(78).Value.ToString()

                        };

                        // Agregar el objeto a la lista
                        datosHIS_PEDIDO.Add(data);
                    }
                }




            }
            else
                Console.WriteLine("El archivo no fue encontrado en: " + dataHIS_PEDIDO);
            // Duplicate idUnico values are kept; the join takes whichever comes first in sheet
            // order.
            return datosHIS_PEDIDO;


        }
        /// <summary>
        /// Maps 21 requisition columns onto ConPR. Column 1 is the key compared with the ZMM
        /// NumeroDeNecesidad, and column 2 supplies OrdenTrabajo for the report.
        /// </summary>
        private List<ConPR> ObtenerDatosConPr(string dataCONPR)
        {
            List<ConPR> dataCONPr = new List<ConPR>();
            // Missing file means an empty list and an empty OrdenTrabajo on every report row.
            if (File.Exists(dataCONPR))
            {
                using (var Recurso = new XLWorkbook(dataCONPR))
                {
                    var hoja = Recurso.Worksheet("Sheet1");

                    // Iterar por las filas y almacenar los datos en la lista
                    var filas = hoja.RangeUsed().RowsUsed().Skip(1); // Omitir la cabecera

                    foreach (var fila in filas)
                    {
                        var data = new ConPR
                        {
                            AribaRequisitionNumber = fila.Cell(1).Value.ToString(),
                            OrdenTrabajo = fila.Cell(2).Value.ToString(),
                            CreadoEl = fila.Cell(3).Value.ToString(),
                            Proveedor = fila.Cell(4).Value.ToString(),
                            Nombre = fila.Cell(5).Value.ToString(),
                            ElementoPEP = fila.Cell(6).Value.ToString(),
                            ImpteMonLocal = fila.Cell(7).Value.ToString(),
                            IdEspecialidad = fila.Cell(8).Value.ToString(),
                            DEspecialidad = fila.Cell(9).Value.ToString(),
                            LiderProyecto = fila.Cell(10).Value.ToString(),
                            FSolicitud = fila.Cell(11).Value.ToString(),
                            FInicio = fila.Cell(12).Value.ToString(),
                            FechaDeEntrega = fila.Cell(13).Value.ToString(),
                            TipoDeSitio = fila.Cell(14).Value.ToString(),
                            Orden = fila.Cell(15).Value.ToString(),
                            CeCoResponsable = fila.Cell(16).Value.ToString(),
                            NumEcon = fila.Cell(17).Value.ToString(),
                            Usuario = fila.Cell(18).Value.ToString(),
                            NomAliasPDenomUsuario = fila.Cell(19).Value.ToString(),
                            CreadoEl1 = fila.Cell(20).Value.ToString(),
                            Hora = fila.Cell(21).Value.ToString()


                        };

                        // Agregar el objeto a la lista
                        dataCONPr.Add(data);
                    }
                }



            }
            else
                Console.WriteLine("El archivo no fue encontrado en: " + dataCONPR);
            // Returned in sheet order; FirstOrDefault in the join picks the earliest row for a
            // repeated requisition number.
            return dataCONPr;
        }
        /// <summary>
        /// Maps 67 columns of the purchase export onto ZMM_Compra and derives the two keys that
        /// drive deduplication and the history join.
        /// </summary>
        private List<ZMM_Compra> ObtenerDatosZMM(string datZMM_COMPRA)
        {
            List<ZMM_Compra> datZMM = new List<ZMM_Compra>();

            // Verificar si el archivo existe
            if (File.Exists(datZMM_COMPRA))
            {
                using (var Recurso = new XLWorkbook(datZMM_COMPRA))
                {
                    var hoja = Recurso.Worksheet("Sheet1");

                    // Iterar por las filas y almacenar los datos en la lista
                    var filas = hoja.RangeUsed().RowsUsed().Skip(1); // Omitir la cabecera

                    foreach (var fila in filas)
                    {
                        // idUnico concatenates columns 6, 7 and 33 (document, position,
                        // goods-receipt document), and idReferencia uses only 6 and 7. For
                        // example, "4500001234", "10" and "5000000001" give
                        // "4500001234105000000001" and "450000123410". A row with a blank column
                        // 33 gets an idUnico equal to its idReferencia, so all such rows of one
                        // line collapse into a single group.
                        var data = new ZMM_Compra
                        {
                            Sociedad = fila.Cell(1).Value.ToString(),
                            Centro = fila.Cell(2).Value.ToString(),
                            NombreEmpresa = fila.Cell(3).Value.ToString(),
                            NumeroDeNecesidad = fila.Cell(4).Value.ToString(),
                            Solicitante = fila.Cell(5).Value.ToString(),
                            DocumentoCompras = fila.Cell(6).Value.ToString(),
                            Posición = fila.Cell(7).Value.ToString(),
                            Orden = fila.Cell(8).Value.ToString(),
                            ElementoPEP = fila.Cell(9).Value.ToString(),
                            DescripciónDeLaDenominación = fila.Cell(10).Value.ToString(),
                            PedCreadoEl = fila.Cell(11).Value.ToString(),
                            SolicitudDePedido = fila.Cell(12).Value.ToString(),
                            PosSolicitudPedido = fila.Cell(13).Value.ToString(),
                            FechaDeSolicitud = fila.Cell(14).Value.ToString(),
                            Material = fila.Cell(15).Value.ToString(),
                            TextoBreve = fila.Cell(16).Value.ToString(),
                            UnidadMedidaPedido = fila.Cell(17).Value.ToString(),
                            TipoDeImputación = fila.Cell(18).Value.ToString(),
                            IndicadorImpuestos = fila.Cell(19).Value.ToString(),
                            ValorNetoDePedido = fila.Cell(20).Value.ToString(),
                            Moneda = fila.Cell(21).Value.ToString(),
                            CantidadDePedido = fila.Cell(22).Value.ToString(),
                            SeHaCanceladoLaPosición = fila.Cell(23).Value.ToString(),
                            ValorNetoPedMonLocal = fila.Cell(24).Value.ToString(),
                            CuentaDeMayor = fila.Cell(25).Value.ToString(),
                            PosPresupuestaria = fila.Cell(26).Value.ToString(),
                            CentroDeCoste = fila.Cell(27).Value.ToString(),
                            TextoBreveCeCo = fila.Cell(28).Value.ToString(),
                            Proveedor = fila.Cell(29).Value.ToString(),
                            Nombre1 = fila.Cell(30).Value.ToString(),
                            CondicionesDePago = fila.Cell(31).Value.ToString(),
                            DenominaciónCondiciónDePago = fila.Cell(32).Value.ToString(),
                            DocEM = fila.Cell(33).Value.ToString(),
                            FechaContableEM = fila.Cell(34).Value.ToString(),
                            ClaseDeMovimiento = fila.Cell(35).Value.ToString(),
                            DocMIRO = fila.Cell(36).Value.ToString(),
                            FeContabMIRO = fila.Cell(37).Value.ToString(),
                            NumeroDeLaFactura = fila.Cell(38).Value.ToString(),
                            DocumentoFinancieroFI = fila.Cell(39).Value.ToString(),
                            FechaDeDocumentoFI = fila.Cell(40).Value.ToString(),
                            DocumentoDePago = fila.Cell(41).Value.ToString(),
                            FechaDocumentoPago = fila.Cell(42).Value.ToString(),
                            VíaDePago = fila.Cell(43).Value.ToString(),
                            TipoCambioMoneda = fila.Cell(44).Value.ToString(),
                            Fondos = fila.Cell(45).Value.ToString(),
                            Almacén = fila.Cell(46).Value.ToString(),
                            NMatProveedor = fila.Cell(47).Value.ToString(),
                            IndBorrSolPed = fila.Cell(48).Value.ToString(),
                            CreadoPor = fila.Cell(49).Value.ToString(),
                            NombreDelSolicitante = fila.Cell(50).Value.ToString(),
                            IndBorrPedido = fila.Cell(51).Value.ToString(),
                            ClaseDePedido = fila.Cell(52).Value.ToString(),
                            EmisorDeFactura = fila.Cell(53).Value.ToString(),
                            GrupoDeCompras = fila.Cell(54).Value.ToString(),
                            DenominaciónGrpComp = fila.Cell(55).Value.ToString(),
                            PrecioNetoUnitario = fila.Cell(56).Value.ToString(),
                            ActivoFijo = fila.Cell(57).Value.ToString(),
                            ClaveDeReferencia = fila.Cell(58).Value.ToString(),
                            EjercDocumentoMat = fila.Cell(59).Value.ToString(),
                            PosiciónDocEM = fila.Cell(60).Value.ToString(),                       
                            EMCreadoPor = fila.Cell(61).Value.ToString(),
                            CantidadEntrada = fila.Cell(62).Value.ToString(),
                            DocFinEM = fila.Cell(63).Value.ToString(),
                            PosDocMIRO = fila.Cell(64).Value.ToString(),
                            ClaseDocMIRO = fila.Cell(65).Value.ToString(),
                            IndicadorDeAnuladoMIRO = fila.Cell(66).Value.ToString(),
                            Estatus = fila.Cell(67).Value.ToString(),
                            idUnico = fila.Cell(6).Value.ToString()+ fila.Cell(7).Value.ToString() + fila.Cell(33).Value.ToString(),
                            idReferencia = fila.Cell(6).Value.ToString()+ fila.Cell(7).Value.ToString()


                        };

                        // Agregar el objeto a la lista
                        datZMM.Add(data);
                    }
                }



            }
            else
                Console.WriteLine("El archivo no fue encontrado en: " + datZMM_COMPRA);

            // An empty list, whether from a missing file or a header-only sheet, leaves the join
            // loop with nothing to do and produces a header-only report.
            return datZMM;
        }

        /// <summary>
        /// Writes any list as a table: one column per public instance property of T, in the order
        /// GetProperties returns them, with property names as headers. The styled header row,
        /// adjusted column widths, the save and the call to AbrirArchivo all happen inside one
        /// method.
        /// </summary>
        public static void GenerarExcel<T>(List<T> items, string rutaArchivo)
        {
            // The workbook is disposed only after it is saved and the open request has been
            // issued.
            using (var workbook = new XLWorkbook())
            {
                var worksheet = workbook.Worksheets.Add("Datos");

                // Escribir encabezados
                var properties = typeof(T).GetProperties().ToList();

                // ClosedXML addresses cells from 1, hence i + 1; the headers fill row 1.
                for (int i = 0; i < properties.Count; i++)
                {
                    worksheet.Cell(1, i + 1).Value = properties[i].Name;
                }

                // Escribir datos
                for (int row = 0; row < items.Count; row++)
                {
                    // Data starts at row 2, so item index 0 is written to row 2 and index n to row
                    // n + 2.
                    for (int col = 0; col < properties.Count; col++)
                    {
                        var value = properties[col].GetValue(items[row], null);
                        // Values are stored via ToString, so numeric fields such as
                        // ValorNetoDePedido land as text cells rather than numbers, and null
                        // properties become empty cells.
                        worksheet.Cell(row + 2, col + 1).Value = value != null ? value.ToString() : string.Empty;
                    }
                }

                // Aplicar color a la fila de encabezados
                var headerRange = worksheet.RangeUsed().FirstRowUsed();
                // The header range is the first used row, which is row 1 whenever T has at least
                // one property. Styling touches only that row and leaves the data rows
                // unformatted.
                headerRange.Style.Font.SetBold(true);
                // Sets a fixed light-blue fill, given as an HTML hex color, behind the header
                // cells.
                headerRange.Style.Fill.BackgroundColor = XLColor.FromHtml("#cbdef2");

                // Alinear contenido horizontal y verticalmente
                headerRange.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center; // Centrado horizontal
                headerRange.Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;  // Centrado vertical

                // Modificar estilo de bordes
                headerRange.Style.Border.OutsideBorder = XLBorderStyleValues.Thin; // Estilo de los bordes externos
                headerRange.Style.Border.InsideBorder = XLBorderStyleValues.Thin;  // Estilo de los bordes internos

                // Ajustar altura de la fila de encabezados
                worksheet.Row(headerRange.RowNumber()).Height = 40; // Ajustar tamaño de la fila (puedes cambiar el valor)

                // Ajustar automáticamente el ancho de las columnas después de todos los cambios
                worksheet.Columns().AdjustToContents();

                // Guardar el archivo
                workbook.SaveAs(rutaArchivo);

                // Abrir el archivo automáticamente
                AbrirArchivo(rutaArchivo);
            }
        }


        /// <summary>
        /// Opens the file with the system's default application. The first check excludes macOS
        /// because .NET reports PlatformID.Unix there too, which would otherwise send Macs to
        /// xdg-open.
        /// </summary>
        public static void AbrirArchivo(string ruta)
        {
            // Launch failures are kept out of the caller; by this point the workbook is already
            // saved, so only opening it is at stake.
            try
            {
                // Verificar el sistema operativo y usar el comando adecuado
                if (Environment.OSVersion.Platform == PlatformID.Unix && !OperatingSystem.IsMacOS())
                {
                    // Needs xdg-open to be installed and a desktop session to act on it; if the
                    // command cannot be started, Process.Start throws into the catch below.
                    System.Diagnostics.Process.Start("xdg-open", ruta);
                }
                else if (OperatingSystem.IsMacOS())
                {
                    // The macOS open command hands the file to the application registered for
                    // .xlsx files.
                    System.Diagnostics.Process.Start("open", ruta);
                }
                else
                {
                    // On .NET, UseShellExecute defaults to false, and a document path cannot be
                    // started as a program; setting it true lets the shell resolve the file
                    // association. A relative path resolves against the working directory.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(ruta) { UseShellExecute = true });
                }
            }
            catch (Exception ex)
            {
                // Only the message is printed; the exception is not rethrown, so a run on a
                // machine without a spreadsheet application still finishes normally with the
                // report saved.
                Console.WriteLine($"Error al abrir el archivo: {ex.Message}");
            }
        }


    }
}
