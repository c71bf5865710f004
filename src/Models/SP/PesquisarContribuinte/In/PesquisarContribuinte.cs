/*
 * XML request body for the contribuinte search, with the root element in the service namespace and
 * its requisicao child unqualified.
 */
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.SP.PesquisarContribuinte.In
{
    [XmlRoot(ElementName = "pesquisarContribuinte", Namespace = "http://webservice.contribuinte.sda.prodesp.sp.gov.br/")]
    public class PesquisarContribuinte
    {
        /// <summary>
        /// An empty Namespace stops this child from taking on the root element's namespace.
        /// </summary>
        [XmlElement(ElementName = "requisicao", Namespace = "")]
        public Requisicao Requisicao { get; set; }
    }
}
