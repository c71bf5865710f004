/*
 * Debit detail reply that shares the item type SdtDetranCrlv with the IPVA extract. FromJson
 * parses the text with Json.NET and gives null for a JSON null. Each item keeps its description,
 * due date and value as text.
 */
using Newtonsoft.Json;

namespace velreZo.CheckPlaca.App.Models.PR
{
    // GET rest/sdExtratosDebitosDetalhe_Level_Detail?Nrenavan=…&gxid=9&fmt=json
    public class ExtratosDebitosDetalheLevelDetail
    {
        public SdtDetranCrlv[] SdtDetranCrlv { get; set; }
        public string Total { get; set; }

        public static ExtratosDebitosDetalheLevelDetail FromJson(string json) => JsonConvert.DeserializeObject<ExtratosDebitosDetalheLevelDetail>(json);
    }

    // Item de débito (licenciamento e IPVA).
    public class SdtDetranCrlv
    {
        public string DescrConvenio { get; set; }
        public string DataVecto { get; set; }
        public string ValorConvenio { get; set; }
    }
}
