/*
 * SOAP Body of the service reply. XmlSerializer fills GetStatusResponse from the getStatusResponse
 * element in the service namespace.
 */
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.Sinesp.Out
{
    [XmlRoot(ElementName = "Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
    public class Body
    {
        [XmlElement(ElementName = "getStatusResponse", Namespace = "http://soap.ws.placa.service.sinesp.serpro.gov.br/")]
        public GetStatusResponse GetStatusResponse { get; set; }
    }
}
