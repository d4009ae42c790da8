/// <summary>
/// The order of the members sets their implicit values, from 0 to 5, so new members should go at
/// the end.
/// </summary>
public enum OrigenExterno
{
    POM,
    BUS,
    NVSM,
    YPRM,
    WSH,
    CRM
}
