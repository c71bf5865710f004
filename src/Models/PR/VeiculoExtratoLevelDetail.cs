/*
 * Vehicle extract reply with plate, RENAVAM, chassis, model, model year and situation as text.
 * FromJson builds it with Json.NET and yields null for a JSON null.
 */
using Newtonsoft.Json;

namespace velreZo.CheckPlaca.App.Models.PR
{
    // GET rest/sdVeiculoExtrato_Level_Detail?Chk_servico=30&In_renavan=…&gxid=8&fmt=json
    public class VeiculoExtratoLevelDetail
    {
        public string Placa { get; set; }
        public string Renavam { get; set; }
        public string ChassiStl { get; set; }
        public string Modelo { get; set; }
        public string AnomodeloStc { get; set; }
        public string Situacao { get; set; }

        public static VeiculoExtratoLevelDetail FromJson(string json) => JsonConvert.DeserializeObject<VeiculoExtratoLevelDetail>(json);
    }
}
