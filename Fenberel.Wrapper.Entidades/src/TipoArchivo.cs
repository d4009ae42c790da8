/// <summary>
/// File kinds coded 1 to 3; the default value 0 matches no member.
/// </summary>
public enum TipoArchivo
{
    pdf = 1,
    xls = 2,
    jpeg= 3
}
