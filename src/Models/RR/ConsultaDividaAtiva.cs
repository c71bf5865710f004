/*
 * Typed view of a vehicle debit JSON block. Debitos carries the overall totals and one Exercicio
 * per tax year, and each year holds three charges that all use the Ipva shape. Json.NET fills the
 * tree by the hyphenated keys in the JsonProperty attributes. Nothing here computes anything:
 * money, years and dates stay as the raw strings the service sent.
 */
using Newtonsoft.Json;

using velreZo.CheckPlaca.App.Converters.Json;

namespace velreZo.CheckPlaca.App.Models.RR
{
    public class Debitos
    {
        [JsonProperty("debito-veiculo-totais")]
        public DebitoVeiculoTotais DebitoVeiculoTotais { get; set; }

        /// <summary>
        /// Each element is one tax year. A missing key leaves the array null rather than empty.
        /// </summary>
        [JsonProperty("exercicio")]
        public Exercicio[] Exercicio { get; set; }
    }

    public class Exercicio
    {
        [JsonProperty("exercicio")]
        public string Ano { get; set; }

        [JsonProperty("ipva")]
        public Ipva Ipva { get; set; }

        [JsonProperty("licenciamento")]
        public Ipva Licenciamento { get; set; }

        /// <summary>
        /// StringToBooleanConverter reads this token into the bool. When the key is absent the
        /// converter is not called and the property stays false; the same holds for the other
        /// flags.
        /// </summary>
        [JsonProperty("possui-ipva")]
        [JsonConverter(typeof(StringToBooleanConverter))]
        public bool PossuiIpva { get; set; }

        [JsonProperty("possui-licenciamento")]
        [JsonConverter(typeof(StringToBooleanConverter))]
        public bool PossuiLicenciamento { get; set; }

        [JsonProperty("possui-seguro")]
        [JsonConverter(typeof(StringToBooleanConverter))]
        public bool PossuiSeguro { get; set; }

        [JsonProperty("seguro-obrigatorio")]
        public Ipva SeguroObrigatorio { get; set; }

        [JsonProperty("total-debitos")]
        public string TotalDebitos { get; set; }
    }

    public class Ipva
    {
        [JsonProperty("ano-exercicio")]
        public string AnoExercicio { get; set; }

        [JsonProperty("data-vencimento")]
        public string DataVencimento { get; set; }

        [JsonProperty("parcelavel")]
        [JsonConverter(typeof(StringToBooleanConverter))]
        public bool Parcelavel { get; set; }

        [JsonProperty("valor-devido")]
        public string ValorDevido { get; set; }

        [JsonProperty("valor-lancado")]
        public string ValorLancado { get; set; }

        [JsonProperty("valor-pago")]
        public string ValorPago { get; set; }
    }

    public class DebitoVeiculoTotais
    {
        [JsonProperty("ipva")]
        public string Ipva { get; set; }

        [JsonProperty("licenciamento")]
        public string Licenciamento { get; set; }

        [JsonProperty("seguro-obrigatorio")]
        public string SeguroObrigatorio { get; set; }

        [JsonProperty("total")]
        public string Total { get; set; }
    }
}
