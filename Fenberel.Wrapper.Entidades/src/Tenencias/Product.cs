namespace Fenberel.Wrapper.Entidades.Tenencias
{
    using System;

    /// <summary>
    /// Product identification codes shared by card holdings.
    /// </summary>
    public class Product
    {
        public String subsystem_code { get; set; }
        public String product_code { get; set; }
        public String subproduct_code { get; set; }
        public String modifier_code { get; set; }
        public String sector_code { get; set; }
        public String commercial_product_id { get; set; }
        public String commercial_product_descripcion { get; set; }
    }
}
