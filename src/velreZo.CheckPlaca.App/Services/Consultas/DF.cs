// Placeholder: replaced by the DF consult.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Models;

namespace velreZo.CheckPlaca.App.Services.Consultas
{
    public static class DF
    {
        public class DadosVeiculo
        {
            public string Placa { get; set; }
            public string MarcaModelo { get; set; }
            public string Pintura { get; set; }
            public string Municipio { get; set; }
        }

        public static string URL => throw new NotImplementedException();

        public static Task<(IEnumerable<Campo> campos, DadosVeiculo veiculo)> DadosDeConsultaAsync(string renavam) { throw new NotImplementedException(); }
    }
}
