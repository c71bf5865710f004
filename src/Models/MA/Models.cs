/*
 * Holds a vehicle record with its taxes and fines, where Tributo and Multa add ready-to-show text
 * for dates and money values.
 */
using System;

namespace velreZo.CheckPlaca.App.Models.MA
{
	public class DetranMA
	{
		public string Placa { get; set; }
		public string Renavam { get; set; }
		public string Marca { get; set; }
		public string Cor { get; set; }
		public string Proprietario { get; set; }
		public string Municipio { get; set; }
		public string Restricoes { get; set; }
		public string RouboFurto { get; set; }
		/// <summary>
		/// Nullable, so a count or total that is never set stays null instead of 0.
		/// </summary>
		public int? NumeroDeMultas { get; set; }
		public float? ValorTotalEmMultas { get; set; }

		public Tributo[] Tributos { get; set; }
		public Multa[] Multas { get; set; }
		public object[] Documentos { get; set; }

	}

	public class Tributo
    {
		public long RENAVAM { get; set; }
		public int EXERCICIO { get; set; }
		public DateTime DATA_VENCIMENTO { get; set; }
		public float VALOR_TRIBUTO { get; set; }
		public string DESC_TRIBUTO { get; set; }
		public string SITUACAO { get; set; }

		public string Vencimento => DATA_VENCIMENTO.ToString("dd/MM/yyyy");
		/// <summary>
		/// "C2" formats with the current culture's currency symbol and two decimals, so the output
		/// changes with the device culture.
		/// </summary>
		public string ValorFormatado => VALOR_TRIBUTO.ToString("C2");

	}

	public class Multa
	{
		public DateTime Data { get; set; }
		public string Hora { get; set; }
		public string Local { get; set; }
		public float Valor { get; set; }
		public string Auto { get; set; }
		public string Infracao { get; set; }
		public string Orgao_Autuador { get; set; }
		public string Situacao { get; set; }
		public string Tipo { get; set; }

        public string ValorFormatado => Valor.ToString("C2");
        /// <summary>
        /// Joins the date part of Data with the separate Hora text; any time stored in Data itself
        /// is not shown.
        /// </summary>
        public string Horario => Data.ToString("dd/MM/yyyy") + " " + Hora;
    }
}
