/*
 * Shapes one loan entry with its current installment; TenenciaPrestamo reads a list of these from
 * the dataPrestamos section.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Prestamos
{
    public class CurrentInstallment
    {
        public int? number { get; set; }
        public string due_date { get; set; }
        /// <summary>
        /// Typed dynamic, so member access on it is bound at runtime instead of being checked at
        /// compile time.
        /// </summary>
        public dynamic amount { get; set; }
        public double? amount_uva { get; set; }
    }

    public class DatumPrestamos
    {
        public DatumPrestamos()
        {
            // Created up front, so current_installment is not null on a new instance.
            current_installment = new CurrentInstallment();
        }

        public string loan_id { get; set; }
        public string type { get; set; }
        public string purpose { get; set; }
        public dynamic description { get; set; }
        public string sub_type { get; set; }
        public string status { get; set; }
        public bool? collect_salaries { get; set; }
        public double? total_amount { get; set; }
        public double? total_uva { get; set; }
        public string currency { get; set; }
        /// <summary>
        /// A plain decimal, unlike the nullable numbers around it, so an unset value reads as 0
        /// rather than null.
        /// </summary>
        public decimal progress_percentage { get; set; }
        public CurrentInstallment current_installment { get; set; }
    }
}
