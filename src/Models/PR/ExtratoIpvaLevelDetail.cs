/*
 * IPVA extract reply: a list of SdtDetranCrlv charge items plus a total as text, built by FromJson
 * with Json.NET.
 */
using Newtonsoft.Json;

namespace velreZo.CheckPlaca.App.Models.PR
{
    // GET rest/sdExtratoIpva_Level_Detail?Nrenavan=…&gxid=11&fmt=json
    public class ExtratoIpvaLevelDetail
    {
        public SdtDetranCrlv[] SdtDetranCrlv { get; set; }
        public string Total { get; set; }

        public static ExtratoIpvaLevelDetail FromJson(string json) => JsonConvert.DeserializeObject<ExtratoIpvaLevelDetail>(json);
    }
}
