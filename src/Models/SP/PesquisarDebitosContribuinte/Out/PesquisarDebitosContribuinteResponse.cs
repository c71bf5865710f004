/*
 * XML mapping for the debits search reply. The root element in the service namespace holds
 * retorno, which carries the return code, the description, the taxpayer's document and name, and
 * the repeated debito entries. Each Retorno class lives in its own namespace, so the identical
 * names across replies do not clash.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.SP.PesquisarDebitosContribuinte.Out
{
    [XmlRoot(ElementName = "debito", Namespace = "")]
    public class Debito
    {
        /// <summary>
        /// Only the first three properties have XmlElement names. The rest are matched by their
        /// property names as written, for example "Cda", and XML compares element names
        /// case-sensitively. They mirror the fields of the debit-information reply.
        /// </summary>
        [XmlElement(ElementName = "idDebito", Namespace = "")]
        public string IdDebito { get; set; }
        [XmlElement(ElementName = "tipoDebito", Namespace = "")]
        public string TipoDebito { get; set; }
        [XmlElement(ElementName = "valorDebito", Namespace = "")]
        public string ValorDebito { get; set; }
        public string Cda { get; set; }
        public string CpfCnpjContribuinte { get; set; }
        public string DataInscricao { get; set; }
        public string DataSolicitacaoParcelamento { get; set; }
        public string Ie { get; set; }
        public string NomeRazaoSocial { get; set; }
        public string Situacao { get; set; }
        public string SituacaoParcelamento { get; set; }
        public string TipoParcelamento { get; set; }
    }

    [XmlRoot(ElementName = "pesquisarDebitosContribuinteResponse", Namespace = "http://webservice.contribuinte.sda.prodesp.sp.gov.br/")]
    public class PesquisarDebitosContribuinteResponse
    {
        [XmlElement(ElementName = "retorno", Namespace = "")]
        public Retorno Retorno { get; set; }
        /// <summary>
        /// This maps the xmlns:ns2 declaration through the xmlns namespace.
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
        /// The taxpayer's document number and name appear once on retorno and are not repeated
        /// inside each debit.
        /// </summary>
        [XmlElement(ElementName = "cpfCnpj", Namespace = "")]
        public string CpfCnpj { get; set; }
        /// <summary>
        /// XmlElement on a list means each debito element sits directly under retorno with no
        /// wrapper element.
        /// </summary>
        [XmlElement(ElementName = "debito", Namespace = "")]
        public List<Debito> Debito { get; set; }
        [XmlElement(ElementName = "nomeRazaoSocial", Namespace = "")]
        public string NomeRazaoSocial { get; set; }
    }
}
