/*
 * Rate figures are nullable doubles, so an unset value stays null rather than becoming 0. The
 * constructor creates precancelation, so it starts non-null.
 */
namespace Fenberel.Wrapper.Entidades.InfoRelevante.Genericas
{
    public class Rate
    {
        public Rate()
        {
            precancelation = new Precancelation();
        }
        public double? maximum { get; set; }
        public double? minimum { get; set; }
        public double? average { get; set; }
        public Precancelation precancelation { get; set; }
        public double? maximum_amount_rate { get; set; }
        public double? minimum_amount_operation { get; set; }
        public string rate_type_code { get; set; }
    }
}
