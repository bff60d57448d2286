/*
 * Holds one row of fields as plain strings, including dates, times and amounts, so any parsing,
 * number formatting or date comparison is left to the code that reads these properties.
 */
namespace RPTOT.Entidades
{
    public class ConPR
    {
        public string AribaRequisitionNumber { get; set; }
        public string OrdenTrabajo { get; set; }
        public string CreadoEl { get; set; }
        public string Proveedor { get; set; }
        public string Nombre { get; set; }
        public string ElementoPEP { get; set; }
        /// <summary>
        /// An amount kept as text, so setting it involves no culture-dependent number parsing.
        /// </summary>
        public string ImpteMonLocal { get; set; }
        public string IdEspecialidad { get; set; }
        public string DEspecialidad { get; set; }
        public string LiderProyecto { get; set; }
        public string FSolicitud { get; set; }
        public string FInicio { get; set; }
        public string FechaDeEntrega { get; set; }
        public string TipoDeSitio { get; set; }
        public string Orden { get; set; }
        public string CeCoResponsable { get; set; }
        public string NumEcon { get; set; }
        public string Usuario { get; set; }
        public string NomAliasPDenomUsuario { get; set; }
        public string CreadoEl1 { get; set; }
        public string Hora { get; set; }
    }
}
