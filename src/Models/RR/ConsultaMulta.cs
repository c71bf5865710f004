/*
 * Root of the vehicle debit lookup response. FromJson turns the whole JSON text into a
 * ConsultarDebitosVeiculo in one call with the shared Converter.Settings. Its Debitos branch is
 * the tax-year model, and its Multas branch summarizes fines and lists the overdue ones. Json.NET
 * matches each class's fields by the hyphenated keys in their JsonProperty attributes. Counts,
 * amounts and dates are all kept as strings, so callers parse them themselves.
 */
using Newtonsoft.Json;
using velreZo.CheckPlaca.App.Converters.Json;

namespace velreZo.CheckPlaca.App.Models.RR
{
    public class ConsultarDebitosVeiculo
    {
        [JsonProperty("debitos")]
        public Debitos Debitos { get; set; }

        [JsonProperty("multas")]
        public Multas Multas { get; set; }

        /// <summary>
        /// Malformed text makes Json.NET throw a JsonReaderException. The JSON literal null yields
        /// a null result, so callers check for null before reading Debitos or Multas.
        /// </summary>
        public static ConsultarDebitosVeiculo FromJson(string json) => JsonConvert.DeserializeObject<ConsultarDebitosVeiculo>(json, Converter.Settings);
    }

    /// <summary>
    /// Figures come in pairs: a qtd- count as text and the matching valor-total- amount, some with
    /// a -desconto variant. These totals are read as sent, and nothing here checks them against the
    /// Vencidas list.
    /// </summary>
    public class Multas
    {
        [JsonProperty("qtd-multas-nao-vencidas")]
        public string QtdMultasNaoVencidas { get; set; }

        [JsonProperty("qtd-multas-notificadas")]
        public string QtdMultasNotificadas { get; set; }

        [JsonProperty("qtd-multas-parceladas")]
        public string QtdMultasParceladas { get; set; }

        [JsonProperty("qtd-multas-sob-judice")]
        public string QtdMultasSobJudice { get; set; }

        [JsonProperty("qtd-multas-vencidas")]
        public string QtdMultasVencidas { get; set; }

        [JsonProperty("qtd-total")]
        public string QtdTotal { get; set; }

        [JsonProperty("valor-total")]
        public string ValorTotal { get; set; }

        [JsonProperty("valor-total-desconto")]
        public string ValorTotalDesconto { get; set; }

        [JsonProperty("valor-total-nao-vencidas")]
        public string ValorTotalNaoVencidas { get; set; }

        [JsonProperty("valor-total-nao-vencidas-desconto")]
        public string ValorTotalNaoVencidasDesconto { get; set; }

        [JsonProperty("valor-total-notificadas")]
        public string ValorTotalNotificadas { get; set; }

        [JsonProperty("valor-total-notificadas-desconto")]
        public string ValorTotalNotificadasDesconto { get; set; }

        [JsonProperty("valor-total-parceladas")]
        public string ValorTotalParceladas { get; set; }

        [JsonProperty("valor-total-sob-judice")]
        public string ValorTotalSobJudice { get; set; }

        [JsonProperty("valor-total-vencidas")]
        public string ValorTotalVencidas { get; set; }

        /// <summary>
        /// The overdue fines sit one level down, as {"vencidas": {"vencida": [...]}}. The list is
        /// therefore reached through Vencidas.Vencida, and either level may be null when its key is
        /// absent.
        /// </summary>
        [JsonProperty("vencidas")]
        public Vencidas Vencidas { get; set; }
    }

    public class Vencidas
    {
        [JsonProperty("vencida")]
        public Vencida[] Vencida { get; set; }
    }

    /// <summary>
    /// One overdue fine notice. Every field is a raw string except the four typed as object.
    /// </summary>
    public class Vencida
    {
        [JsonProperty("auto-infracao")]
        public string AutoInfracao { get; set; }

        [JsonProperty("cod-orgao-autuador")]
        public string CodOrgaoAutuador { get; set; }

        [JsonProperty("codigo-infracao")]
        public string CodigoInfracao { get; set; }

        [JsonProperty("data-exigibilidade")]
        public string DataExigibilidade { get; set; }

        [JsonProperty("data-infracao")]
        public string DataInfracao { get; set; }

        [JsonProperty("data-limite-defesa-previa")]
        public string DataLimiteDefesaPrevia { get; set; }

        [JsonProperty("data-notificacao")]
        public string DataNotificacao { get; set; }

        [JsonProperty("data-notificacao-autuacao")]
        public string DataNotificacaoAutuacao { get; set; }

        /// <summary>
        /// Typed as object, so Json.NET stores whatever token arrives. A primitive becomes a boxed
        /// value such as a string or long, an object or array becomes a JToken, and null stays
        /// null. The same holds for Emitir, IndiceOk and Nao130.
        /// </summary>
        [JsonProperty("data-validade")]
        public object DataValidade { get; set; }

        [JsonProperty("data-vencimento")]
        public string DataVencimento { get; set; }

        [JsonProperty("desc-infracao")]
        public string DescInfracao { get; set; }

        [JsonProperty("descricao-calculo")]
        public string DescricaoCalculo { get; set; }

        [JsonProperty("emitir")]
        public object Emitir { get; set; }

        [JsonProperty("grupo-infracao")]
        public string GrupoInfracao { get; set; }

        [JsonProperty("hora-infracao")]
        public string HoraInfracao { get; set; }

        [JsonProperty("indice")]
        public string Indice { get; set; }

        [JsonProperty("indice-ok")]
        public object IndiceOk { get; set; }

        [JsonProperty("local")]
        public string Local { get; set; }

        [JsonProperty("municipio-local")]
        public string MunicipioLocal { get; set; }

        [JsonProperty("nao-130")]
        public object Nao130 { get; set; }

        [JsonProperty("observacao")]
        public string Observacao { get; set; }

        [JsonProperty("orgao-autuador")]
        public string OrgaoAutuador { get; set; }

        [JsonProperty("pontos-infracao")]
        public string PontosInfracao { get; set; }

        [JsonProperty("regulamento")]
        public string Regulamento { get; set; }

        [JsonProperty("responsavel")]
        public string Responsavel { get; set; }

        [JsonProperty("resumo-desc-infracao")]
        public string ResumoDescInfracao { get; set; }

        [JsonProperty("seq-auto-infracao")]
        public string SeqAutoInfracao { get; set; }

        [JsonProperty("sigla-orgao-autuador")]
        public string SiglaOrgaoAutuador { get; set; }

        [JsonProperty("tipo-infracao")]
        public string TipoInfracao { get; set; }

        [JsonProperty("uf-local")]
        public string UfLocal { get; set; }

        /// <summary>
        /// Valor, ValorJuros and ValorSemCorrecao are separate strings; nothing here adds them or
        /// derives one from another.
        /// </summary>
        [JsonProperty("valor")]
        public string Valor { get; set; }

        [JsonProperty("valor-juros")]
        public string ValorJuros { get; set; }

        [JsonProperty("valor-sem-correcao")]
        public string ValorSemCorrecao { get; set; }
    }
}
