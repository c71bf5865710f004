/*
 * XML request body for the debits search. The root is in the service namespace, and the requisicao
 * child carries the query keys as text elements.
 */
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.SP.PesquisarDebitosContribuinte.In
{
    [XmlRoot(ElementName = "pesquisarDebitosContribuinte", Namespace = "http://webservice.contribuinte.sda.prodesp.sp.gov.br/")]
    public class PesquisarDebitosContribuinte
    {
        [XmlElement(ElementName = "requisicao", Namespace = "")]
        public Requisicao Requisicao { get; set; }
    }

    /// <summary>
    /// The XmlSerializer leaves out null string properties when writing, so only the keys a caller
    /// fills are sent.
    /// </summary>
    [XmlRoot(ElementName = "requisicao", Namespace = "")]
    public class Requisicao
    {
        /// <summary>
        /// None of these element mappings sets a Namespace, unlike the other request classes, whose
        /// elements set it to empty.
        /// </summary>
        [XmlElement(ElementName = "cda")]
        public string Cda { get; set; }
        [XmlElement(ElementName = "cpfCnpj")]
        public string CpfCnpj { get; set; }
        [XmlElement(ElementName = "ie")]
        public string Ie { get; set; }
        [XmlElement(ElementName = "renavam")]
        public string Renavam { get; set; }
    }
}
