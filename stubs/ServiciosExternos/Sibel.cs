// Stand-in for SIBEL's claim-number SOAP service: it reads the incident id (IncidentId) of the
// request and answers the claim number made from it, "RC-<incident id>", after a
// QUATEVOResultadoOperacion block with Codigo "00", the reply shape ObtenerNumeroReclamo checks.
using System.Security;
using System.Xml;

namespace ServiciosExternos
{
    public static class Sibel
    {
        public static Respuesta NumeroReclamo(string cuerpo)
        {
            XmlDocument pedido = new XmlDocument();
            pedido.LoadXml(cuerpo);
            XmlNode incidente = pedido.SelectSingleNode("//*[local-name()='IncidentId']");
            if (incidente == null || incidente.InnerText.Trim().Length == 0)
            {
                return new Respuesta(500, "text/xml; charset=utf-8",
                    "<SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\"><SOAP-ENV:Body><SOAP-ENV:Fault>"
                    + "<faultcode>SOAP-ENV:Client</faultcode><faultstring>Falta IncidentId</faultstring></SOAP-ENV:Fault></SOAP-ENV:Body></SOAP-ENV:Envelope>");
            }

            return new Respuesta(200, "text/xml; charset=utf-8",
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?>"
                + "<SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\"><SOAP-ENV:Body>"
                + "<rpc:BG_spcGeneracion_spcNro_spcOperacion_spcInbound_spcWF_1_Output xmlns:rpc=\"http://siebel.com/CustomUI\">"
                + "<rpc:Resultado xmlns:_01=\"http://ws.example/webservices/globales/bgbaheader/2_0_0\">"
                + "<_01:QUATEVOResultadoOperacion><_01:Severidad>OK</_01:Severidad><_01:Codigo>00</_01:Codigo>"
                + "<_01:Descripcion>Operacion exitosa</_01:Descripcion></_01:QUATEVOResultadoOperacion>"
                + "<rpc:NumeroReclamo>RC-" + SecurityElement.Escape(incidente.InnerText.Trim()) + "</rpc:NumeroReclamo>"
                + "</rpc:Resultado></rpc:BG_spcGeneracion_spcNro_spcOperacion_spcInbound_spcWF_1_Output>"
                + "</SOAP-ENV:Body></SOAP-ENV:Envelope>");
        }
    }
}
