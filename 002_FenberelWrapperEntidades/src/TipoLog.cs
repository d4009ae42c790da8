/// <summary>
/// Explicit values from 0 to 9. Metodo is the default value.
/// </summary>
public enum TipoLog 
{
    Metodo = 0,
    Servicio = 1,
    ServicioToken = 2,
    RequestToken = 3,
    ResponseToken = 4,
    Request = 5,
    Response = 6,
    Error = 7,
    ConfiguracionAmbiente = 8,
    Informacion = 9
}
