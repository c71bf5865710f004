/*
 * XML request body asking for the details of a single debt, identified by the taxpayer document
 * and the debt id.
 */
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.SP.PesquisarInformacaoDebito.In
{
    [XmlRoot(ElementName = "pesquisarInformacaoDebito", Namespace = "http://webservice.contribuinte.sda.prodesp.sp.gov.br/")]
    public class PesquisarInformacaoDebito
    {
        [XmlElement(ElementName = "requisicao", Namespace = "")]
        public Requisicao Requisicao { get; set; }
    }

    [XmlRoot(ElementName = "requisicao", Namespace = "")]
    public class Requisicao
    {
        /// <summary>
        /// Both elements are explicitly unqualified, and a null value is left out of the serialized
        /// XML.
        /// </summary>
        [XmlElement(ElementName = "cpfCnpj", Namespace = "")]
        public string CpfCnpj { get; set; }
        [XmlElement(ElementName = "idDebito", Namespace = "")]
        public string IdDebito { get; set; }
    }

}
