/*
 * Pairs a purchasing document and position with a decimal net price, the only non-text field.
 */
namespace RPTOT.Entidades
{
    public class Pedidos
    {
        public string DocumentoCompras { get; set; }
        public string Posición { get; set; }
        public decimal PrecioNeto { get; set; }
    }
}
