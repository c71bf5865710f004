/*
 * Maps the SOAP envelope Body that carries a consultarVeiculo request element in its service
 * namespace, for XML serialization.
 */
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.DF.InConsultaVeiculo
{
    [XmlRoot(ElementName = "Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
    public class Body
    {
        [XmlElement(ElementName = "consultarVeiculo", Namespace = "http://ws.veiculo.site.servicos.getran.searchtecnologia.com.br/")]
        public ConsultarVeiculo ConsultarVeiculo { get; set; }
    }
}
