/*
 * SOAP Header of the outgoing request. Each property maps one-to-one to an unqualified
 * single-letter element, and XmlSerializer writes them in declaration order.
 */
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.Sinesp.In
{
    [XmlRoot(ElementName = "Header", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
    public class Header
    {
        /// <summary>
        /// All values are strings sent as given. A property left null is omitted rather than
        /// written empty, so an element appears only when its property is set.
        /// </summary>
        [XmlElement(ElementName = "b", Namespace = "")]
        public string B { get; set; }
        [XmlElement(ElementName = "c", Namespace = "")]
        public string C { get; set; }
        [XmlElement(ElementName = "d", Namespace = "")]
        public string D { get; set; }
        [XmlElement(ElementName = "e", Namespace = "")]
        public string E { get; set; }
        [XmlElement(ElementName = "f", Namespace = "")]
        public string F { get; set; }
        [XmlElement(ElementName = "g", Namespace = "")]
        public string G { get; set; }
        [XmlElement(ElementName = "h", Namespace = "")]
        public string H { get; set; }
        [XmlElement(ElementName = "i", Namespace = "")]
        public string I { get; set; }
        [XmlElement(ElementName = "k", Namespace = "")]
        public string K { get; set; }
        [XmlElement(ElementName = "l", Namespace = "")]
        public string L { get; set; }
        [XmlElement(ElementName = "m", Namespace = "")]
        public string M { get; set; }
        [XmlElement(ElementName = "n", Namespace = "")]
        public string N { get; set; }
    }
}
