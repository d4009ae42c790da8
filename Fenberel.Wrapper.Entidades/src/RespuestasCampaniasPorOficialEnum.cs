/// <summary>
/// Three response scopes with implicit values 0, 1 and 2 in order.
/// </summary>
public enum RespuestasCampaniasPorOficialEnum
{
    Oficial,
    MiEquipo,
    IntemPresupuesto
}
