// Placeholder: replaced by the CE consult.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Models;

namespace velreZo.CheckPlaca.App.Services.Consultas
{
    public static class CE
    {
        public class DadosVeiculo
        {
            public string Placa { get; set; }
            public string MarcaModelo { get; set; }
            public string Pintura { get; set; }
            public string Municipio { get; set; }
            public string UF { get; set; }
        }

        public static string URL => throw new NotImplementedException();

        public static Task<byte[]> CarregaCaptchaAsync() { throw new NotImplementedException(); }

        // tup.Item2..Item6: "Situação do Veículo", "Multas - Tramitação Indevida", "Notificações de Multas a Vencer",
        // "Notificações de Multas Vencidas", "Outras Multas".
        public static Task<(Tuple<List<Campo>, List<Campo>, List<Campo>, List<Campo>, List<Campo>, List<Campo>> tup, DadosVeiculo vei, string msg)> DadosDeConsultaAsync(string renavam, string captcha) { throw new NotImplementedException(); }
    }
}
