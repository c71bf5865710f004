/*
 * Operation element inside the request Body. A maps to an unqualified element named a, and N0 maps
 * to the xmlns:n0 declaration slot.
 */
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.Sinesp.In
{
    [XmlRoot(ElementName = "getStatus", Namespace = "http://soap.ws.placa.service.sinesp.serpro.gov.br/")]
    public class GetStatus
    {
        [XmlElement(ElementName = "a", Namespace = "")]
        public string A { get; set; }
        [XmlAttribute(AttributeName = "n0", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string N0 { get; set; }
    }
}
