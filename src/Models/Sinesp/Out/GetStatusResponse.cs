/*
 * Response operation wrapper. Its single unqualified return element holds the vehicle data, and
 * Ns2 binds the xmlns:ns2 declaration slot.
 */
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.Sinesp.Out
{
    [XmlRoot(ElementName = "getStatusResponse", Namespace = "http://soap.ws.placa.service.sinesp.serpro.gov.br/")]
    public class GetStatusResponse
    {
        [XmlElement(ElementName = "return", Namespace = "")]
        public Return Return { get; set; }
        [XmlAttribute(AttributeName = "ns2", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Ns2 { get; set; }
    }
}
