/*
 * SOAP operation element of the DF vehicle request. Its renavam child is written with no
 * namespace, unlike the operation element itself.
 */
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.DF.InConsultaVeiculo
{
    [XmlRoot(ElementName = "consultarVeiculo", Namespace = "http://ws.veiculo.site.servicos.getran.searchtecnologia.com.br/")]
    public class ConsultarVeiculo
    {
        [XmlElement(ElementName = "renavam", Namespace = "")]
        public string Renavam { get; set; }
    }
}
