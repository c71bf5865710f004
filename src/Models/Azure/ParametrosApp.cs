/*
 * Holds app settings read from JSON whose keys are the numeric codes on each property rather than
 * the property names, so a property can be renamed without touching the JSON, but changing a code
 * stops existing data from mapping.
 */
using Newtonsoft.Json;

namespace velreZo.CheckPlaca.App.Models.Azure
{
    public class ParametrosApp
    {
        // Sinesp
        [JsonProperty("001")] public bool Sinesp_UsarSinesp { get; set; }
        [JsonProperty("002")] public string Sinesp_TokenPlaca { get; set; }
        [JsonProperty("003")] public string Sinesp_VersaoApp { get; set; }
        [JsonProperty("004")] public string Sinesp_TokenVersao { get; set; }
        [JsonProperty("005")] public string Sinesp_Host { get; set; }
        [JsonProperty("006")] public string Sinesp_Url { get; set; }

        [JsonProperty("102")] public string VersaoDisponivelPraTodosEstados { get; set; }

        [JsonProperty("103")] public string VersaoResetRateApp { get; set; }
    }
}
