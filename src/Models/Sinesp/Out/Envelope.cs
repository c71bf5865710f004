/*
 * Root for reading the SOAP reply. Only Body is mapped, so any Header in the reply is skipped, and
 * Soap binds the xmlns:soap declaration slot.
 */
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.Sinesp.Out
{
    [XmlRoot(ElementName = "Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
    public class Envelope
    {
        [XmlElement(ElementName = "Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public Body Body { get; set; }
        [XmlAttribute(AttributeName = "soap", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Soap { get; set; }
    }
}
