/*
 * Carries one alert record: state, message text, a button-type byte, minimum app version and
 * last-change time in UTC.
 */
using System;

namespace velreZo.CheckPlaca.App.Models.Azure
{
    public class Alerta
    {
        public string Estado { get; set; }
        public string Mensagem { get; set; }
        public byte TipoBotoes { get; set; }
        public string MinAppVersion { get; set; }
        public DateTime DtUtcUltimaAlteracao { get; set; }
    }
}
