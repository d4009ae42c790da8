/*
 * Defines an enum with two values, Response and ResponseElement.
 */
namespace  Fenberel.Wrapper.Negocio.WSH
{
    public enum SelectSingleNodeTypeEnum
    {
        Response,
        ResponseElement
    }
}
