/*
 * Holds one vehicle lookup as two parts, its registration data and its debts, with DadosVeiculo
 * filled field by field from the camelCase names of a JSON body. All of its fields stay strings,
 * the years included, except the theft flag, which a custom converter turns into a bool.
 */
using Newtonsoft.Json;
using velreZo.CheckPlaca.App.Converters.Json;

namespace velreZo.CheckPlaca.App.Models.RR
{
    /// <summary>
    /// Its two members carry no JsonProperty, so Json.NET binds them by property name, matched
    /// case-insensitively.
    /// </summary>
    public class DetranRR
    {
        public DadosVeiculo DadosVeiculo { get; set; }

        public ConsultarDebitosVeiculo DebitosVeiculo { get; set; }
    }

    public class DadosVeiculo
    {
        [JsonProperty("placa")]
        public string Placa { get; set; }

        [JsonProperty("renavam")]
        public string Renavam { get; set; }

        [JsonProperty("chassi")]
        public string Chassi { get; set; }

        [JsonProperty("nomeProprietario")]
        public string NomeProprietario { get; set; }

        [JsonProperty("nomeMunicipio")]
        public string NomeMunicipio { get; set; }

        [JsonProperty("descricaoMarcaModelo")]
        public string DescricaoMarcaModelo { get; set; }

        [JsonProperty("anoFabricacao")]
        public string AnoFabricacao { get; set; }

        [JsonProperty("anoModelo")]
        public string AnoModelo { get; set; }

        [JsonProperty("descricaoCombustivel")]
        public string DescricaoCombustivel { get; set; }

        [JsonProperty("descricaoCategoria")]
        public string DescricaoCategoria { get; set; }

        [JsonProperty("descricaoCor")]
        public string DescricaoCor { get; set; }

        [JsonProperty("rouboFurtoSN")]
        [JsonConverter(typeof(StringToBooleanConverter))]
        public bool RouboFurtoSN { get; set; }

        [JsonProperty("descricaoSituacao")]
        public string DescricaoSituacao { get; set; }
    }
}
