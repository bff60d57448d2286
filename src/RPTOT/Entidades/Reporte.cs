/*
 * Holds one output line of the report, with every field as a string. The tests expect the report
 * sheet to have 45 header columns, which matches the 45 properties here. They also look cells up
 * by header names equal to these property names, such as EntradaDeMercancía and CuentaDeMayor.
 */
namespace RPTOT.Entidades
{
    public class Reporte
    {
        public string Sociedad { get; set; }
        public string Centro { get; set; }
        public string RazónSocial { get; set; }
        public string NúmeroDeNecesidad { get; set; }
        public string Solicitante { get; set; }
        public string DocumentoCompras { get; set; }
        public string PosiciónDeDocCompras { get; set; }
        /// <summary>
        /// The tests expect an empty string here when the line's need number has no row in the
        /// CONPR input.
        /// </summary>
        public string OrdenTrabajo { get; set; }
        public string ElementoPEP { get; set; }
        /// <summary>
        /// The tests expect this to be matched on the second column of the PEP input, not the
        /// first: P-003 finds "Obra tres" although that row's first column holds INT-003.
        /// </summary>
        public string DescripciónPEP { get; set; }
        public string CreadoEl { get; set; }
        public string SolicitudDePedido { get; set; }
        public string PosSolicitudPedido { get; set; }
        public string FechaDeSolicitud { get; set; }
        public string Material { get; set; }
        public string TextoBreveMaterial { get; set; }
        public string UnidadMedidaPedido { get; set; }
        public string TipoDeImputación { get; set; }
        public string IndicadorImpuestos { get; set; }
        public string PrecioNetoPedido { get; set; }
        public string Moneda { get; set; }
        public string CantidadDePedido { get; set; }
        /// <summary>
        /// Stored as already formatted text. The tests expect two decimals, such as "50.00", and an
        /// empty string when the purchase line has no matching order row.
        /// </summary>
        public string ValorNetoDePedido { get; set; }
        public string ValorNetoDelPedidoEnMXN { get; set; }
        public string CuentaDeMayor { get; set; }
        public string DescripciónCuentaDeMayor { get; set; }
        public string PosiciónFinanciera { get; set; }
        public string DescripciónPosiciónFinanciera { get; set; }
        public string CentroDeCoste { get; set; }
        public string NombreCentroDeCoste { get; set; }
        public string Proveedor { get; set; }
        public string RazónSocialProveedor { get; set; }
        public string CondicionesDePago { get; set; }
        public string NombreCondicionDePago { get; set; }
        public string EntradaDeMercancía { get; set; }
        public string FeContabilizaciónEM { get; set; }
        public string ClaseDeMovimiento { get; set; }
        public string VerificaciónDeFactura { get; set; }
        public string FeContabilización { get; set; }
        public string NúmeroDeLaFactura { get; set; }
        public string CuentaPorPagar { get; set; }
        public string FechaCxP { get; set; }
        public string FolioDePago { get; set; }
        public string FechaPago { get; set; }
        public string VíaDePago { get; set; }
    }
}
