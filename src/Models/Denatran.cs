/*
 * Holds one vehicle lookup: the plate whole and split into letters and digits, descriptive and
 * location data, annotations, theft and status text, and the inputs and timestamps of the search.
 * Computed properties marked JsonIgnore build display text from the stored fields and are never
 * written to or read from JSON. ParaConsulta decides whether a new lookup updates this instance or
 * starts from a fresh one that carries only the plate. CopyToDenatranComAnotacoes projects the
 * descriptive fields into a record tagged with a device id.
 */
using System;
using velreZo.CheckPlaca.App.Models.Azure;

namespace velreZo.CheckPlaca.App.Models
{
    public class Denatran
    {
        public String Placa { get; set; }

        public String PlacaLetras { get; set; }

        public String PlacaNumeros { get; set; }

        public String MarcaModelo { get; set; }

        public String AnoFabricacaoModelo { get; set; }

        public String Cor { get; set; }

        public String Chassi { get; set; }

        public String Municipio { get; set; }

        public String Estado { get; set; }

        public String Anotacoes { get; set; }

        public String Situacao { get; set; }

        public String FurtoRoubo { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public String PossuiAnotacao
        {
            get
            {
                // Null, empty or whitespace-only Anotacoes gives "NÃO"; any other text, even a
                // single character, gives "SIM".
                if (string.IsNullOrWhiteSpace(Anotacoes)) return "NÃO";
                return "SIM";
            }
        }
        
		public string TipoPesquisaSelecionado { get; set; }
        public string Renavam { get; set; }
        public string ChassiCompleto { get; set; }
        public string CdSeguranca { get; set; }
        public string CPFCNPJ { get; set; }
        public string TargetType { get; set; }
        public DateTime DataHoraConsulta { get; set; }
        public DateTime UltimaTentativa { get; set; }
        public string IdPesquisa { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public String PlacaFormatada
        {
            get
            {
                // The null-conditional leaves a null PlacaLetras as null, and string concatenation
                // treats null as empty, so letters "abc" and digits "1234" give "ABC-1234", while
                // null letters give "-1234".
                return this.PlacaLetras?.ToUpper() + "-" + this.PlacaNumeros;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public String MunicipioFormatado
		{
            get
            {
                // With Municipio "X" and Estado "SP" this returns "X - SP"; a blank city returns
                // Estado alone, which may itself be null.
                if (!string.IsNullOrWhiteSpace(Municipio))
                    return Municipio + " - " + Estado;
                else
                    return Estado;
            }
        }

        // O veículo que uma consulta guarda: um novo, só com a placa, se este ainda não foi consultado (sem município); senão este, para ser atualizado.
        public Denatran ParaConsulta()
        {
            // Only null counts as not yet consulted here, so an empty Municipio still returns this
            // instance, unlike the whitespace check in MunicipioFormatado.
            if (Municipio != null)
                return this;

            return new Denatran { Placa = Placa, PlacaLetras = PlacaLetras, PlacaNumeros = PlacaNumeros };
        }

        public DenatranComAnotacoes CopyToDenatranComAnotacoes(String deviceId)
        {
            // Situacao, FurtoRoubo and the search inputs such as Renavam are not copied. The
            // timestamp is split, so 14:30 on a given day becomes that day at midnight plus a
            // TimeOfDay of 14:30:00.
            return new DenatranComAnotacoes()
            {
                DeviceId = deviceId,
                Placa = this.Placa,
                PlacaLetras = this.PlacaLetras,
                PlacaNumeros = this.PlacaNumeros,
                MarcaModelo = this.MarcaModelo,
                AnoFabricacaoModelo = this.AnoFabricacaoModelo,
                Anotacoes = this.Anotacoes,
                Estado = this.Estado,
                Municipio = this.Municipio,
                Chassi = this.Chassi,
                Cor = this.Cor,
                DataConsulta = this.DataHoraConsulta.Date,
                HoraConsulta = this.DataHoraConsulta.TimeOfDay
            };
        }
    }
}
