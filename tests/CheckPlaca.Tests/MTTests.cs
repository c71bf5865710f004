using Xunit;

namespace CheckPlaca.Tests
{
    public class MTTests
    {
        [Fact]
        public void ConsultaMostraOVeiculoEOsDebitosEReabreDosFavoritos()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("RBQ2G84", "MATO GROSSO");
            app.Executar("type Renavam 02602827201", "tap CONSULTAR");
            Assert.Contains("ROUBO/FURTO | SIM", app.Tela);
            Assert.Contains("RESTRIÇÃO ADMINISTRATIVA | BLOQUEIO ADMINISTRATIVO - VEÍCULO COM QUEIXA", app.Tela);
            Assert.Contains("RESTRIÇÃO FINANCEIRA | NADA CONSTA", app.Tela);
            // The pattern skips any non-digit prefix and accepts a dot or a comma as the decimal
            // mark. "LICENCIAMENTO | R$ 171,35" and "LICENCIAMENTO | 171.35" both match.
            Assert.Matches(@"LICENCIAMENTO \| \D*171[.,]35", app.Tela);

            app.Executar("toggle 1", "menu", "tap Favoritos");
            Assert.Contains("RBQ-2G84", app.Tela);
            app.Executar("tap RBQ-2G84", "tap CONSULTAR");
            Assert.Contains("MUNICÍPIO | CUIABÁ", app.Tela);
        }

        [Theory]
        [InlineData("", "Renavam não informado.")]
        [InlineData("38727741532", "Veículo não encontrado.")]
        public void RenavamErradoMostraOAviso(string renavam, string aviso)
        {
            using var app = new Aplicativo();
            app.AbrirEstado("RBQ2G84", "MATO GROSSO");
            app.Executar($"type Renavam {renavam}", "tap CONSULTAR");
            Assert.Contains(aviso, app.Plataforma.LastAlert);
        }
    }
}
