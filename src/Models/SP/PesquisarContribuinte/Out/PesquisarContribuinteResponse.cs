/*
 * XML mapping for the contribuinte search reply. The root element sits in the service namespace
 * and holds an unqualified retorno element with a return code, a description and the matching
 * taxpayers. Each taxpayer carries a document number, a name and a total owed, all kept as text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.SP.PesquisarContribuinte.Out
{
    [XmlRoot(ElementName = "contribuinte", Namespace = "")]
    public class Contribuinte
    {
        [XmlElement(ElementName = "cpfCnpj", Namespace = "")]
        public string CpfCnpj { get; set; }
        [XmlElement(ElementName = "nomeRazaoSocial", Namespace = "")]
        public string NomeRazaoSocial { get; set; }
        /// <summary>
        /// The total owed stays a string, so the reader does the number parsing and any handling of
        /// the format.
        /// </summary>
        [XmlElement(ElementName = "valorTotalDevido", Namespace = "")]
        public string ValorTotalDevido { get; set; }
    }

    [XmlRoot(ElementName = "pesquisarContribuinteResponse", Namespace = "http://webservice.contribuinte.sda.prodesp.sp.gov.br/")]
    public class PesquisarContribuinteResponse
    {
        [XmlElement(ElementName = "retorno", Namespace = "")]
        public Retorno Retorno { get; set; }
        /// <summary>
        /// This maps the ns2 attribute in the namespace reserved for xmlns declarations, which is
        /// the xmlns:ns2 declaration on the root.
        /// </summary>
        [XmlAttribute(AttributeName = "ns2", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Ns2 { get; set; }
    }

    [XmlRoot(ElementName = "retorno", Namespace = "")]
    public class Retorno
    {
        [XmlElement(ElementName = "codigoRetorno", Namespace = "")]
        public string CodigoRetorno { get; set; }
        [XmlElement(ElementName = "descricao", Namespace = "")]
        public string Descricao { get; set; }
        /// <summary>
        /// Because XmlElement sits on a list, each contribuinte element appears directly under
        /// retorno with no wrapper element.
        /// </summary>
        [XmlElement(ElementName = "contribuinte", Namespace = "")]
        public List<Contribuinte> Contribuintes { get; set; }
    }
}
