/*
 * Maps the SOAP response of the consultarVeiculo operation for XmlSerializer: Body holds
 * ConsultarVeiculoResponse, which holds one Return with the vehicle data, and Return holds
 * repeated processos and restricoes entries. The outer two elements live in the service namespace,
 * while return and everything under it use the empty namespace. Every attribute names the exact
 * element, so the spelling must match the XML character for character. All leaf values are
 * strings, so any number, date or money amount is parsed by whoever reads them.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.DF.OutConsultaVeiculo
{
    /// <summary>
    /// Each string member takes the element's text as is; an element that is absent leaves its
    /// property null.
    /// </summary>
    [XmlRoot(ElementName = "return", Namespace = "")]
	public class Return
	{
		[XmlElement(ElementName = "anoFabricacaoModelo", Namespace = "")]
		public string AnoFabricacaoModelo { get; set; }
		[XmlElement(ElementName = "anoUltimoLicenciamento", Namespace = "")]
		public string AnoUltimoLicenciamento { get; set; }
		/// <summary>
		/// Element names match case-sensitively, so this spelling is what the incoming XML must
		/// use.
		/// </summary>
		[XmlElement(ElementName = "capacidadePasageiros", Namespace = "")]
		public string CapacidadePasageiros { get; set; }
		[XmlElement(ElementName = "categoria", Namespace = "")]
		public string Categoria { get; set; }
		[XmlElement(ElementName = "chassi", Namespace = "")]
		public string Chassi { get; set; }
		[XmlElement(ElementName = "combustivel", Namespace = "")]
		public string Combustivel { get; set; }
		[XmlElement(ElementName = "cor", Namespace = "")]
		public string Cor { get; set; }
		[XmlElement(ElementName = "especie", Namespace = "")]
		public string Especie { get; set; }
		[XmlElement(ElementName = "ipva", Namespace = "")]
		public string Ipva { get; set; }
		[XmlElement(ElementName = "licenciamento", Namespace = "")]
		public string Licenciamento { get; set; }
		[XmlElement(ElementName = "marcaModelo", Namespace = "")]
		public string MarcaModelo { get; set; }
		[XmlElement(ElementName = "multa", Namespace = "")]
		public string Multa { get; set; }
		[XmlElement(ElementName = "multasCobranca", Namespace = "")]
		public string MultasCobranca { get; set; }
		[XmlElement(ElementName = "multasDividaAtiva", Namespace = "")]
		public string MultasDividaAtiva { get; set; }
		[XmlElement(ElementName = "multasNaoVencidas", Namespace = "")]
		public string MultasNaoVencidas { get; set; }
		[XmlElement(ElementName = "multasNotificadas", Namespace = "")]
		public string MultasNotificadas { get; set; }
		[XmlElement(ElementName = "multasParceladas", Namespace = "")]
		public string MultasParceladas { get; set; }
		[XmlElement(ElementName = "multasSobJudice", Namespace = "")]
		public string MultasSobJudice { get; set; }
		[XmlElement(ElementName = "multasTotal", Namespace = "")]
		public string MultasTotal { get; set; }
		[XmlElement(ElementName = "multasVencidas", Namespace = "")]
		public string MultasVencidas { get; set; }
		[XmlElement(ElementName = "municipio", Namespace = "")]
		public string Municipio { get; set; }
		[XmlElement(ElementName = "nacionalidade", Namespace = "")]
		public string Nacionalidade { get; set; }
		[XmlElement(ElementName = "placa", Namespace = "")]
		public string Placa { get; set; }
		[XmlElement(ElementName = "potenciaCilindradas", Namespace = "")]
		public string PotenciaCilindradas { get; set; }
		/// <summary>
		/// XmlElement on a list, with no XmlArray wrapper, means each processos element sitting
		/// directly inside return becomes one list item.
		/// </summary>
		[XmlElement(ElementName = "processos", Namespace = "")]
		public List<Processos> Processos { get; set; }
		[XmlElement(ElementName = "renavam", Namespace = "")]
		public string Renavam { get; set; }
		/// <summary>
		/// Same pattern as Processos: each restricoes element directly inside return adds one item.
		/// </summary>
		[XmlElement(ElementName = "restricoes", Namespace = "")]
		public List<Restricoes> Restricoes { get; set; }
		[XmlElement(ElementName = "rouboFurto", Namespace = "")]
		public string RouboFurto { get; set; }
		[XmlElement(ElementName = "seguro", Namespace = "")]
		public string Seguro { get; set; }
		[XmlElement(ElementName = "servico", Namespace = "")]
		public string Servico { get; set; }
		[XmlElement(ElementName = "situacaoVeiculo", Namespace = "")]
		public string SituacaoVeiculo { get; set; }
		[XmlElement(ElementName = "tipo", Namespace = "")]
		public string Tipo { get; set; }
		[XmlElement(ElementName = "valorMultasCobranca", Namespace = "")]
		public string ValorMultasCobranca { get; set; }
		[XmlElement(ElementName = "valorMultasDescontoTotal", Namespace = "")]
		public string ValorMultasDescontoTotal { get; set; }
		[XmlElement(ElementName = "valorMultasDividaAtiva", Namespace = "")]
		public string ValorMultasDividaAtiva { get; set; }
		[XmlElement(ElementName = "valorMultasNaoVencidas", Namespace = "")]
		public string ValorMultasNaoVencidas { get; set; }
		[XmlElement(ElementName = "valorMultasNaoVencidasDesconto", Namespace = "")]
		public string ValorMultasNaoVencidasDesconto { get; set; }
		[XmlElement(ElementName = "valorMultasNotificadas", Namespace = "")]
		public string ValorMultasNotificadas { get; set; }
		[XmlElement(ElementName = "valorMultasNotificadasDesconto", Namespace = "")]
		public string ValorMultasNotificadasDesconto { get; set; }
		[XmlElement(ElementName = "valorMultasParceladas", Namespace = "")]
		public string ValorMultasParceladas { get; set; }
		[XmlElement(ElementName = "valorMultasSobJudice", Namespace = "")]
		public string ValorMultasSobJudice { get; set; }
		[XmlElement(ElementName = "valorMultasTotal", Namespace = "")]
		public string ValorMultasTotal { get; set; }
		[XmlElement(ElementName = "valorMultasVencidas", Namespace = "")]
		public string ValorMultasVencidas { get; set; }
	}

	/// <summary>
	/// XmlRoot applies only when this type is the document root; nested inside Return, the element
	/// name comes from the XmlElement on the Processos property.
	/// </summary>
	[XmlRoot(ElementName = "processos", Namespace = "")]
	public class Processos
	{
		[XmlElement(ElementName = "dataAbertura", Namespace = "")]
		public string DataAbertura { get; set; }
		[XmlElement(ElementName = "processo", Namespace = "")]
		public string Processo { get; set; }
		[XmlElement(ElementName = "situacao", Namespace = "")]
		public string Situacao { get; set; }
		[XmlElement(ElementName = "tipo", Namespace = "")]
		public string Tipo { get; set; }
	}

	[XmlRoot(ElementName = "restricoes", Namespace = "")]
	public class Restricoes
	{
		/// <summary>
		/// Each restricoes entry carries one restricao text.
		/// </summary>
		[XmlElement(ElementName = "restricao", Namespace = "")]
		public string Restricao { get; set; }
	}

	/// <summary>
	/// The root is in the service namespace, but its return child is matched in the empty
	/// namespace, so a return element in the service namespace would not be read.
	/// </summary>
	[XmlRoot(ElementName = "consultarVeiculoResponse", Namespace = "http://ws.veiculo.site.servicos.getran.searchtecnologia.com.br/")]
	public class ConsultarVeiculoResponse
	{
		[XmlElement(ElementName = "return", Namespace = "")]
		public Return Return { get; set; }
		/// <summary>
		/// Declared as an attribute named ns2 in the namespace reserved for xmlns declarations, so
		/// it stands for the xmlns:ns2 declaration on this element.
		/// </summary>
		[XmlAttribute(AttributeName = "ns2", Namespace = "http://www.w3.org/2000/xmlns/")]
		public string Ns2 { get; set; }
	}

	/// <summary>
	/// Outermost type for reading a response; it shares its root element name with the request-side
	/// Body but is a separate type in another namespace.
	/// </summary>
	[XmlRoot(ElementName = "Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
	public class Body
	{
		[XmlElement(ElementName = "consultarVeiculoResponse", Namespace = "http://ws.veiculo.site.servicos.getran.searchtecnologia.com.br/")]
		public ConsultarVeiculoResponse ConsultarVeiculoResponse { get; set; }
	}

}
