/*
 * Outgoing SOAP envelope, which XmlSerializer writes in the SOAP 1.1 namespace with Header and
 * Body as its two children.
 */
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.Sinesp.In
{
    [XmlRoot(ElementName = "Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
    public class Envelope
    {
        [XmlElement(ElementName = "Header", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public Header Header { get; set; }
        [XmlElement(ElementName = "Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public Body Body { get; set; }
        /// <summary>
        /// I, D, C and V map to attributes in the reserved xmlns namespace, which are the slots for
        /// the xmlns:i, xmlns:d, xmlns:c and xmlns:v declarations on the root.
        /// </summary>
        [XmlAttribute(AttributeName = "i", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string I { get; set; }
        [XmlAttribute(AttributeName = "d", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string D { get; set; }
        [XmlAttribute(AttributeName = "c", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string C { get; set; }
        [XmlAttribute(AttributeName = "v", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string V { get; set; }
    }
}
