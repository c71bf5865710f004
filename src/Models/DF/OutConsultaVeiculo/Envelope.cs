/*
 * Incoming SOAP envelope of the DF lookup. DF reads the vehicle from
 * Body.ConsultarVeiculoResponse.Return, and S only receives the reply's namespace prefix
 * declaration.
 */
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.DF.OutConsultaVeiculo
{
    [XmlRoot(ElementName = "Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
    public class Envelope
    {
        [XmlElement(ElementName = "Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public Body Body { get; set; }
        [XmlAttribute(AttributeName = "S", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string S { get; set; }
    }
}
