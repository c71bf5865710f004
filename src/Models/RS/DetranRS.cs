/*
 * Typed model of the RS vehicle lookup JSON. DetranRS is the root and groups several branches:
 * licensing with insurance charges, basic vehicle data, the per-year tax history with its debits,
 * the AlDat totals, the infraction list and an error string. Unlike the string-based RR models,
 * most amounts and years here are long or double and due dates are DateTimeOffset, so Json.NET
 * converts them while reading. Missing keys leave numbers at zero and objects null. Among numbers
 * and dates, only the three nullable Exercicio fields accept a JSON null without Json.NET
 * throwing.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using velreZo.CheckPlaca.App.Converters.Json;

namespace velreZo.CheckPlaca.App.Models.RS
{
    public class DetranRS
    {
        [JsonProperty("Licenciamento")]
        public Licenciamento Licenciamento { get; set; }
        [JsonProperty("Veiculo")]
        public Veiculo Veiculo { get; set; }
        [JsonProperty("Historico")]
        public Historico Historico { get; set; }
        [JsonProperty("AlDAT")]
        public AlDat AlDat { get; set; }
        [JsonProperty("AutoInfracao")]
        public AutoInfracao AutoInfracao { get; set; }
        [JsonProperty("ErroControle")]
        public string ErroControle { get; set; }
    }

    /// <summary>
    /// Both totals are stored as double, so a decimal amount such as 10.10 is held as the nearest
    /// binary value, not exactly.
    /// </summary>
    public class AlDat
    {
        [JsonProperty("vlrTotalQuitacao")]
        public double VlrTotalQuitacao { get; set; }

        [JsonProperty("vlrTotalParcela")]
        public double VlrTotalParcela { get; set; }
    }

    public class AutoInfracao
    {
        [JsonProperty("placa")]
        public string Placa { get; set; }

        /// <summary>
        /// Infractions sit one level down, as {"listaAuto": {"lista": [...]}}. Each Lista entry is
        /// reached through ListaAuto.Lista, and either level may be null.
        /// </summary>
        [JsonProperty("listaAuto")]
        public ListaAuto ListaAuto { get; set; }

        [JsonProperty("msg")]
        public string Msg { get; set; }
    }

    public class ListaAuto
    {
        [JsonProperty("lista")]
        public Lista[] Lista { get; set; }
    }

    /// <summary>
    /// One infraction. All fields, including date, time and value, are strings kept as sent, and
    /// Pagamento is null when its key is missing.
    /// </summary>
    public class Lista
    {
        [JsonProperty("orgaoFiscaliz")]
        public string OrgaoFiscaliz { get; set; }

        [JsonProperty("serie")]
        public string Serie { get; set; }

        [JsonProperty("data")]
        public string Data { get; set; }

        [JsonProperty("hora")]
        public string Hora { get; set; }

        [JsonProperty("codInfr")]
        public string CodInfr { get; set; }

        [JsonProperty("descrInfr")]
        public string DescrInfr { get; set; }

        [JsonProperty("local")]
        public string Local { get; set; }

        [JsonProperty("situacao")]
        public string Situacao { get; set; }

        [JsonProperty("valor")]
        public string Valor { get; set; }

        [JsonProperty("pagamento")]
        public Pagamento Pagamento { get; set; }
    }

    public class Pagamento
    {
        [JsonProperty("tipo")]
        public string Tipo { get; set; }

        [JsonProperty("data")]
        public string Data { get; set; }

        [JsonProperty("valor")]
        public string Valor { get; set; }

        [JsonProperty("banco")]
        public string Banco { get; set; }

        [JsonProperty("agencia")]
        public string Agencia { get; set; }
    }

    /// <summary>
    /// Ren is a long here, as in Veiculo. A JSON null for it makes Json.NET throw, while a missing
    /// key leaves zero.
    /// </summary>
    public class Historico
    {
        [JsonProperty("ren")]
        public long Ren { get; set; }

        [JsonProperty("placa")]
        public string Placa { get; set; }

        [JsonProperty("indDat")]
        public string IndDat { get; set; }

        [JsonProperty("exercicios")]
        public Exercicio[] Exercicios { get; set; }
    }

    public class Exercicio
    {
        [JsonProperty("exerc")]
        public long Exerc { get; set; }

        [JsonProperty("sit")]
        public string Sit { get; set; }

        /// <summary>
        /// The three nullable fields may be null or absent. Json.NET parses DtVencto into a
        /// DateTimeOffset, keeping any offset the text carries.
        /// </summary>
        [JsonProperty("dtVencto")]
        public DateTimeOffset? DtVencto { get; set; }

        [JsonProperty("aliq")]
        public long? Aliq { get; set; }

        [JsonProperty("vlrOrigIpva")]
        public double? VlrOrigIpva { get; set; }

        [JsonProperty("debitos")]
        public Debito[] Debitos { get; set; }
    }

    /// <summary>
    /// One charge within a tax year. Parts are split between long (the percentages, VlrDbm, VlrDbc,
    /// VlrJuros, VlrMulta) and double (VlrOrig, VlrDfa, VlrTot), and nothing here checks that they
    /// add up to VlrTot.
    /// </summary>
    public class Debito
    {
        [JsonProperty("vlrOrig")]
        public double VlrOrig { get; set; }

        [JsonProperty("percDBM")]
        public long PercDbm { get; set; }

        [JsonProperty("percDBC")]
        public long PercDbc { get; set; }

        [JsonProperty("percDFA")]
        public long PercDfa { get; set; }

        [JsonProperty("vlrDBM")]
        public long VlrDbm { get; set; }

        [JsonProperty("vlrDBC")]
        public long VlrDbc { get; set; }

        [JsonProperty("vlrDFA")]
        public double VlrDfa { get; set; }

        [JsonProperty("vlrJuros")]
        public long VlrJuros { get; set; }

        [JsonProperty("vlrMulta")]
        public long VlrMulta { get; set; }

        [JsonProperty("vlrTot")]
        public double VlrTot { get; set; }

        /// <summary>
        /// Not nullable, so a null dtLimPagto makes deserialization throw, and a missing one leaves
        /// DateTimeOffset.MinValue.
        /// </summary>
        [JsonProperty("dtLimPagto")]
        public DateTimeOffset DtLimPagto { get; set; }

        [JsonProperty("tex")]
        public string Tex { get; set; }
    }

    public class Licenciamento
    {
        [JsonProperty("ExercicioUltLic")]
        public long ExercicioUltLic { get; set; }

        /// <summary>
        /// DataUltLic and ValidadeUltLic are kept as plain longs; no conversion to a date happens
        /// here.
        /// </summary>
        [JsonProperty("DataUltLic")]
        public long DataUltLic { get; set; }

        [JsonProperty("ValidadeUltLic")]
        public long ValidadeUltLic { get; set; }

        [JsonProperty("Taxa")]
        public double Taxa { get; set; }

        [JsonProperty("MensagemExercicio")]
        public string MensagemExercicio { get; set; }

        [JsonProperty("MensagemErro")]
        public string MensagemErro { get; set; }

        [JsonProperty("ExercicioReferencia")]
        public long ExercicioReferencia { get; set; }

        /// <summary>
        /// Insurance charges per year. The array is null, not empty, when the key is missing.
        /// </summary>
        [JsonProperty("DPVATs")]
        public Dpvat[] Dpvats { get; set; }

        [JsonProperty("MensagensVeiculo")]
        public string[] MensagensVeiculo { get; set; }
    }

    public class Dpvat
    {
        [JsonProperty("Exercicio")]
        public long Exercicio { get; set; }

        [JsonProperty("Mensagem")]
        public string Mensagem { get; set; }

        [JsonProperty("Valor")]
        public double Valor { get; set; }
    }

    public class Veiculo
    {
        [JsonProperty("marca")]
        public string Marca { get; set; }

        [JsonProperty("anoFab")]
        public long AnoFab { get; set; }

        [JsonProperty("anoMod")]
        public long AnoMod { get; set; }

        [JsonProperty("munEmplac")]
        public string MunEmplac { get; set; }

        [JsonProperty("placa")]
        public string Placa { get; set; }

        [JsonProperty("ren")]
        public long Ren { get; set; }
    }
}
