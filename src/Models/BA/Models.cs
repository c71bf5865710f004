/*
 * Describes one vehicle's data as three parts, licensing, fines and liens, each a nested class
 * held by one Detran property. All members are plain auto-properties with no logic.
 */
using System;

namespace velreZo.CheckPlaca.App.Models.BA
{
    public class Detran
    {
		public RootobjectLicenciamento Licenciamento { get; set; }
		public RootobjectMulta Multa { get; set; }
		public RootobjectGravame Gravame { get; set; }

		/// <summary>
		/// Licensing and payment summary for one vehicle, with up to three instalment values and
		/// dates plus a single-payment value.
		/// </summary>
		public class RootobjectLicenciamento
        {
			public int id { get; set; }
			public long renavam { get; set; }
			/// <summary>
			/// Typed as object, these members take whatever value the deserializer produces, with
			/// no conversion to a fixed type.
			/// </summary>
			public object userId { get; set; }
			public object tipoVeiculo { get; set; }
			public string proprietario { get; set; }
			public string placa { get; set; }
			public string modelo { get; set; }
			public object tipo { get; set; }
			public string chassi { get; set; }
			public float valorCota1 { get; set; }
			public float valorCota2 { get; set; }
			public float valorCota3 { get; set; }
			public float valorCotaUnica { get; set; }
			/// <summary>
			/// Non-nullable dates: a value that is never set leaves DateTime.MinValue rather than
			/// null.
			/// </summary>
			public DateTime dataCota1 { get; set; }
			public DateTime dataCota2 { get; set; }
			public DateTime dataCota3 { get; set; }
			public int anoLicenciamento { get; set; }
			public int anoLicenciado { get; set; }
			public float valorLicenciamentoAtual { get; set; }
			public float valorLicenciamentoAnterior { get; set; }
			public float valorSeguroObrigatorio { get; set; }
			public float valorSeguroAnterior { get; set; }
			public float valorMulta { get; set; }
			public float valorTotal { get; set; }
			public object proximoVencimento { get; set; }
			public object proximaCota { get; set; }
			public object numeroCRV { get; set; }
			/// <summary>
			/// Theft status appears twice, as an int and as a bool; nothing here keeps the two in
			/// step.
			/// </summary>
			public int roubo { get; set; }
			public bool flagRoubo { get; set; }
			public string restricao { get; set; }
			public bool restricaoFinanceira { get; set; }
			public bool restricaoAdministrativa { get; set; }
			public bool restricaoJuridica { get; set; }
			public bool comunicadoVenda { get; set; }

		}

		/// <summary>
		/// Fines for one vehicle: renavam and placa identify it, and multas holds one MultaClass
		/// per fine.
		/// </summary>
		public class RootobjectMulta
        {
			public long renavam { get; set; }
			public string placa { get; set; }
			public string modelo { get; set; }
			public MultaClass[] multas { get; set; }
		}

		/// <summary>
		/// One fine; pontuacao and orgao are ints, so a value that is never set leaves 0.
		/// </summary>
		public class MultaClass
        {
			public DateTime data { get; set; }
			public string descricaoInfracao { get; set; }
			public string situacao { get; set; }
			public string localInfracao { get; set; }
			public string municipioInfracao { get; set; }
			public float valorInfracao { get; set; }
			public int orgao { get; set; }
			public object iconeOrgao { get; set; }
			public string descricaoOrgao { get; set; }
			public int pontuacao { get; set; }
			public string proprietario { get; set; }
		}

		/// <summary>
		/// One lien contract record, keyed by chassi rather than by plate.
		/// </summary>
		public class RootobjectGravame
		{
			public string chassi { get; set; }
			public string descricaoOcorrencia { get; set; }
			public string numeroContrato { get; set; }
			public DateTime dataContrato { get; set; }
			public string cpfCnpjFinanceira { get; set; }
			public string nomeFinanceira { get; set; }
			public string cpfCnpjFinanciado { get; set; }
			public string nomeFinanciado { get; set; }
			public string situacao { get; set; }
		}
	}
}
