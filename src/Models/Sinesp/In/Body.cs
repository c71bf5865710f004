/*
 * SOAP Body of the outgoing request, carrying one getStatus element in the service's own
 * namespace.
 */
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.Sinesp.In
{
    [XmlRoot(ElementName = "Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
    public class Body
    {
        [XmlElement(ElementName = "getStatus", Namespace = "http://soap.ws.placa.service.sinesp.serpro.gov.br/")]
        public GetStatus GetStatus { get; set; }
    }
}
