/// <summary>
/// Document codes; unassigned members continue after Fus, so TERMINOS_CONDICIONES is 1112.
/// </summary>
public enum TipoDocumental
{
    TerminosYCondiciones = 1034,
    Contrato = 1413,
    SmsToken = 1382,
    Fus = 1111,
    TERMINOS_CONDICIONES,
    TERMINOS_Y_CONDICIONES,
    RESPALDO_SMS,
    SOLICITUD,
    RESOLUCION_SOLICITUD,
    Camino_de_regreso_Fuleteado

}
