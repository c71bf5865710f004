/*
 * Outgoing SOAP 1.1 envelope for the DF vehicle lookup. DF sets Header to an empty string so that
 * an empty Header element is written, and it binds the soapenv and ws prefixes itself; the two
 * xmlns attribute properties stay unset there.
 */
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.DF.InConsultaVeiculo
{
    [XmlRoot(ElementName = "Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
    public class Envelope
    {
        [XmlElement(ElementName = "Header", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public string Header { get; set; }
        [XmlElement(ElementName = "Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public Body Body { get; set; }
        [XmlAttribute(AttributeName = "soapenv", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Soapenv { get; set; }
        [XmlAttribute(AttributeName = "ws", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Ws { get; set; }
    }
}
