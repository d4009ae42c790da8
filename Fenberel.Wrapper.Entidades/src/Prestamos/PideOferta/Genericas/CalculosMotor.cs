/*
 * Holds three double figures, IngresosInferidos, CuotaComprometida and CuotaMaxima. The
 * constructor sets them to 0, which is also the default for doubles.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas
{
    public class CalculosMotor
    {
        public double IngresosInferidos { get; set; }
        public double CuotaComprometida { get; set; }
        public double CuotaMaxima { get; set; }

        public CalculosMotor()
        {
            IngresosInferidos = 0;
            CuotaComprometida = 0;
            CuotaMaxima = 0;
        }
    }
}
