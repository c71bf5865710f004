// Placeholder: replaced by the SP consult.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Models.SP.PesquisarDebitosContribuinte.Out;

namespace velreZo.CheckPlaca.App.Services.Consultas
{
    public static class SP
    {
        public class RetornoConsulta
        {
            public DetalheVeiculo Detalhe { get; set; }
        }

        public class DetalheVeiculo
        {
            public string Renavam { get; set; }
            public string IdPesquisa { get; set; }
            public List<Debito> Debitos { get; set; }
            public string MarcaModelo { get; set; }
            public string Cor { get; set; }
            public string AnoFabricacaoModelo { get; set; }
            public string Municipio { get; set; }
            public string Chassi { get; set; }
        }

        public static Task<RetornoConsulta> ConsultarPlacaRenavamAsync(string renavam) { throw new NotImplementedException(); }

        public static Task<(string id, List<Debito> debitos)> ConsultarDebitosVeiculoAsync(string renavam) { throw new NotImplementedException(); }
    }
}
