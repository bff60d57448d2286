/*
 * Runs DataOT.CargarInfoExcel end to end and checks the report it writes. Each test gets a fresh
 * temporary directory with a Recursos folder, which the constructor makes current and which
 * Dispose deletes after restoring the old directory. Input workbooks are written there with
 * ClosedXML, and Recursos/Reporte.xlsx is then read back. A Fila maps a 1-based column number to a
 * cell value; CrearLibro writes such rows under a header row, and LeerReporte turns the Datos
 * sheet into dictionaries keyed by header text.
 */
using System.Globalization;
using ClosedXML.Excel;
using Xunit;
using Fila = System.Collections.Generic.Dictionary<int, ClosedXML.Excel.XLCellValue>;


namespace RPTOT.Tests
{
    // Both tests change the current directory; xUnit runs the tests of one class one at a time.
    public class DataOTTests : IDisposable
    {
        /// <summary>
        /// Read during field initialization, which runs before the constructor changes directory,
        /// so Dispose can go back to it.
        /// </summary>
        private readonly string DirectorioAnterior = Directory.GetCurrentDirectory();
        private readonly string Directorio = Directory.CreateTempSubdirectory().FullName;
        private readonly string Recursos;

        public DataOTTests()
        {
            Recursos = Path.Combine(Directorio, "Recursos");
            Directory.CreateDirectory(Recursos);
            // The second test checks that the load's messages name paths inside this directory's
            // Recursos folder.
            Directory.SetCurrentDirectory(Directorio);
            // Makes number text such as "50.00" independent of the machine's decimal separator.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(DirectorioAnterior);
            Directory.Delete(Directorio, true);
        }

        [Fact]
        public void CargarInfoExcel_UneLasCuatroFuentesEnElReporte()
        {
            // Only 5001, 5002 and 5005 are expected in the report. The repeated 5001 row appears
            // once; 5003 carries class 102 where the kept rows carry 101; and 5004 carries PEP
            // P-999, which no PEP row has.
            CrearLibro("ZMM_COMPRA.xlsx", 67,
                Compra("4500", "10", "5001", "101", "P-001", "PR-1"),
                Compra("4500", "10", "5001", "101", "P-001", "PR-1"),
                Compra("4500", "10", "5002", "101", "P-001", "PR-1"),
                Compra("4500", "10", "5003", "102", "P-001", "PR-1"),
                Compra("4500", "10", "5004", "101", "P-999", "PR-1"),
                Compra("4600", "20", "5005", "101", "P-003", "PR-2"));
            CrearLibro("HIS_PEDIDO.xlsx", 78, new Fila { [13] = "4500", [14] = "10", [28] = 12.5, [36] = "6100" });
            CrearLibro("CONPR.xlsx", 21, new Fila { [1] = "PR-1", [2] = "OT-9" });
            CrearLibro("PEP.xlsx", 115,
                new Fila { [1] = "P-001", [2] = "P-001", [3] = "Obra uno" },
                new Fila { [1] = "INT-003", [2] = "P-003", [3] = "Obra tres" });

            new DataOT().CargarInfoExcel();

            var filas = LeerReporte();
            Assert.Equal(new[] { "5001", "5002", "5005" }, filas.Select(f => f["EntradaDeMercancía"]));
            // 50.00 is the 4 from purchase column 22 times the price 12.5, and 860.00 below is 50
            // times the 17.2 from purchase column 44.
            Assert.Equal("50.00", filas[0]["ValorNetoDePedido"]);
            Assert.Equal("860.00", filas[0]["ValorNetoDelPedidoEnMXN"]);
            Assert.Equal("6100", filas[0]["CuentaDeMayor"]);
            Assert.Equal("OT-9", filas[0]["OrdenTrabajo"]);
            Assert.Equal("Obra uno", filas[0]["DescripciónPEP"]);
            // Both are expected verbatim from purchase columns 36 and 37.
            Assert.Equal("5105000001", filas[0]["VerificaciónDeFactura"]);
            Assert.Equal("2026-01-05", filas[0]["FeContabilización"]);
            Assert.Equal("Obra tres", filas[2]["DescripciónPEP"]);
            Assert.Equal("", filas[2]["ValorNetoDePedido"]);
            Assert.Equal("", filas[2]["ValorNetoDelPedidoEnMXN"]);
            Assert.Equal("", filas[2]["CuentaDeMayor"]);
            Assert.Equal("", filas[2]["OrdenTrabajo"]);
        }

        [Fact]
        public void CargarInfoExcel_SinArchivosAvisaYDejaSoloEncabezados()
        {
            // Console output is captured to check the missing-file warnings, and the finally block
            // restores it even if the load throws.
            var salida = new StringWriter();
            var consola = Console.Out;
            Console.SetOut(salida);
            try
            {
                new DataOT().CargarInfoExcel();
            }
            finally
            {
                Console.SetOut(consola);
            }

            foreach (var archivo in new[] { "ZMM_COMPRA.xlsx", "CONPR.xlsx", "HIS_PEDIDO.xlsx", "PEP.xlsx" })
                Assert.Contains("El archivo no fue encontrado en: " + Path.Combine(Recursos, archivo), salida.ToString());
            using (var libro = new XLWorkbook(Path.Combine(Recursos, "Reporte.xlsx")))
            {
                var hoja = libro.Worksheet(1);
                // Even with no inputs the report is written, holding just a 45-column header row.
                Assert.Equal(1, hoja.LastRowUsed().RowNumber());
                Assert.Equal(45, hoja.LastColumnUsed().ColumnNumber());
            }
        }

        private static Fila Compra(string documento, string posicion, string entrada, string clase, string pep, string necesidad)
        {
            return new Fila
            {
                [4] = necesidad, [6] = documento, [7] = posicion, [9] = pep, [22] = 4,
                [33] = entrada, [35] = clase, [36] = "5105000001", [37] = "2026-01-05", [44] = 17.2
            };
        }

        // The first row holds a header in every column, so that column positions start at 1.
        private void CrearLibro(string archivo, int columnas, params Fila[] filas)
        {
            using (var libro = new XLWorkbook())
            {
                var hoja = libro.Worksheets.Add("Sheet1");
                for (int c = 1; c <= columnas; c++)
                    hoja.Cell(1, c).Value = "Columna" + c;
                for (int f = 0; f < filas.Length; f++)
                    foreach (var celda in filas[f])
                        hoja.Cell(f + 2, celda.Key).Value = celda.Value;
                libro.SaveAs(Path.Combine(Recursos, archivo));
            }
        }

        private List<Dictionary<string, string>> LeerReporte()
        {
            using (var libro = new XLWorkbook(Path.Combine(Recursos, "Reporte.xlsx")))
            {
                var filas = libro.Worksheet("Datos").RangeUsed().Rows().ToList();
                var encabezados = filas[0].Cells().Select(c => c.GetString()).ToList();
                return filas.Skip(1)
                    .Select(f => encabezados.Select((e, i) => (e, f.Cell(i + 1).GetString())).ToDictionary(p => p.e, p => p.Item2))
                    .ToList();
            }
        }
    }
}
