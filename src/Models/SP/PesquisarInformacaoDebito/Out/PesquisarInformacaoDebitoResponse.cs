/*
 * XML mapping for the reply to a single-debt details request. All of the debt's details sit flat
 * on retorno beside the return code and description. Dates, amounts and statuses stay strings with
 * no parsing.
 */
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.SP.PesquisarInformacaoDebito.Out
{
    [XmlRoot(ElementName = "pesquisarInformacaoDebitoResponse", Namespace = "http://webservice.contribuinte.sda.prodesp.sp.gov.br/")]
    public class PesquisarInformacaoDebitoResponse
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
        /// These fields share their names with the unmapped extra properties of Debito in the
        /// debits reply.
        /// </summary>
        [XmlElement(ElementName = "cda", Namespace = "")]
        public string Cda { get; set; }
        [XmlElement(ElementName = "cpfCnpjContribuinte", Namespace = "")]
        public string CpfCnpjContribuinte { get; set; }
        [XmlElement(ElementName = "dataInscricao", Namespace = "")]
        public string DataInscricao { get; set; }
        [XmlElement(ElementName = "dataSolicitacaoParcelamento", Namespace = "")]
        public string DataSolicitacaoParcelamento { get; set; }
        [XmlElement(ElementName = "ie", Namespace = "")]
        public string Ie { get; set; }
        [XmlElement(ElementName = "nomeRazaoSocial", Namespace = "")]
        public string NomeRazaoSocial { get; set; }
        [XmlElement(ElementName = "situacao", Namespace = "")]
        public string Situacao { get; set; }
        [XmlElement(ElementName = "situacaoParcelamento", Namespace = "")]
        public string SituacaoParcelamento { get; set; }
        [XmlElement(ElementName = "tipoDebito", Namespace = "")]
        public string TipoDebito { get; set; }
        [XmlElement(ElementName = "tipoParcelamento", Namespace = "")]
        public string TipoParcelamento { get; set; }
        [XmlElement(ElementName = "valorDebito", Namespace = "")]
        public string ValorDebito { get; set; }
    }
}
