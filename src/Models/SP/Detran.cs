/*
 * Flat JSON model of a vehicle record in which every value, years and counts included, is a
 * string, so any parsing is left to the code that reads it. Newtonsoft matches JSON keys to these
 * property names without regard to case when deserializing.
 */
using Newtonsoft.Json;

namespace velreZo.CheckPlaca.App.Models.SP
{
    /// <summary>
    /// The attribute only gives the contract the id "Rootobject" and does not change how the
    /// properties are mapped.
    /// </summary>
    [JsonObject("Rootobject")]
    public class Detran
    {
        /// <summary>
        /// The error code and message sit beside the vehicle fields, so error and data replies
        /// deserialize into the same type, and any field missing from a reply stays null.
        /// </summary>
        public string codErro { get; set; }
        public string mensagem { get; set; }

        public string anoFabricacao { get; set; }
        public string anoLicenciamento { get; set; }
        public string anoModelo { get; set; }
        public string bloqueioFurto { get; set; }
        public string categoria { get; set; }
        public string codMunicipio { get; set; }
        public string combustivel { get; set; }
        public string cor { get; set; }
        public string descMunicipio { get; set; }
        public string IPVA { get; set; }
        public string inspecaoVeicular { get; set; }
        public string marca { get; set; }
        public string multasCETESB { get; set; }
        public string multasDER { get; set; }
        public string multasDERSA { get; set; }
        public string multasDETRAN { get; set; }
        public string multasMUNIC { get; set; }
        public string multasPRF { get; set; }
        public string numRenavam { get; set; }
        public string obs { get; set; }
        public string placa { get; set; }
        public string registroGuincho { get; set; }
        public string restricaoADM { get; set; }
        public string restricaoFinanceira { get; set; }
        public string restricaoJudiciaria { get; set; }
        public string restricaoTributaria { get; set; }
        public string tipo { get; set; }
        public string DividaAtivaMensagem { get; set; }
    }
}
