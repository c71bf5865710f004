/*
 * Holds one vehicle lookup result with its annotations and the device that made it, adds
 * display-only text built from the plate and location, and converts itself into a Denatran object.
 */
using System;
using Newtonsoft.Json;

namespace velreZo.CheckPlaca.App.Models.Azure
{
	public class DenatranComAnotacoes
    {
        public string DeviceId { get; set; }

		#region Veiculo Field

		public string Placa { get; set; }
		public string PlacaLetras { get; set; }
		public string PlacaNumeros { get; set; }
		public string MarcaModelo { get; set; }
		public string AnoFabricacaoModelo { get; set; }
		public string Cor { get; set; }
		public string Chassi { get; set; }
		public string Municipio { get; set; }
		public string Estado { get; set; }

		#endregion

		public string Anotacoes { get; set; }

		public DateTime DataConsulta { get; set; }
        public TimeSpan HoraConsulta { get; set; }

        /// <summary>
        /// Ignored in JSON; letters "abc" and numbers "1234" give "ABC-1234", and null letters give
        /// "-1234".
        /// </summary>
        [JsonIgnore]
        public string PlacaFormatada => PlacaLetras?.ToUpper() + "-" + PlacaNumeros;

		/// <summary>
		/// Ignored in JSON; municipality "X" and state "BA" give "X - BA", while a blank or
		/// whitespace municipality gives the state alone.
		/// </summary>
		[JsonIgnore]
        public string MunicipioFormatado
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(Municipio))
                {
                    return Municipio + " - " + Estado;
                }
                return Estado;
            }
        }

        public Denatran CopyToDenatran()
        {
            var o = new Denatran
            {
                Placa = Placa,
                PlacaLetras = PlacaLetras,
                PlacaNumeros = PlacaNumeros,
                MarcaModelo = MarcaModelo,
                AnoFabricacaoModelo = AnoFabricacaoModelo,
                Cor = Cor,
                Chassi = Chassi,
                Municipio = Municipio,
                Estado = Estado,
                Anotacoes = Anotacoes,
            };

            // Date and time are stored apart here but joined in the copy: a midnight date plus a
            // 14:30 time span gives that date at 14:30; any time already on DataConsulta is added
            // to, not replaced.
            o.DataHoraConsulta = DataConsulta.AddTicks(HoraConsulta.Ticks);

            return o;
        }
	}
}
