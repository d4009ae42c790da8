/// <summary>
/// External call origins with implicit values 0 to 21 in order, so inserting one shifts later
/// values.
/// </summary>
public enum OrigenExterno
{
    POM,
    BUS,
    NVSM,
    YPRM,
    WSH,
    CRM,
    API,
    APP,
    BGP,
    BUS_Modificacion,
    ControllerAPI,
    Desplegable,
    MS_AG_EstadoCuenta,
    MS_AG_EstadoCuenta_PDF,
    MS_AG_Tenencias_Cuentas,
    OTRO,
    ObtenerTablasStarWare,
    ObtenerTokenJourney,
    PROCESOS,
    SFDC,
    SIBEL,
    WebSite
}
