using velreZo.CheckPlaca.App.Helpers;
using Xunit;

namespace CheckPlaca.Tests
{
    public class PRTests
    {
        [Fact]
        public void ConsultaMostraOVeiculoEAsMultas()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("AVX6245", "PARANÁ");
            app.Executar("type Renavam 58887529145", "tap CONSULTAR");
            Assert.Contains("PLACA | AVX-6245", app.Tela);
            Assert.Contains("PROPRIETÁRIO | LUCIANA FERREIRA GOMES", app.Tela);
            Assert.Contains("LICENCIAMENTO\nNENHUM DÉBITO ENCONTRADO", app.Tela);
            Assert.Contains("NÚMERO | R281933673\nSITUAÇÃO | A VENCER\nVALOR | R$ 195,23\nTOTAL | R$ 195,23", app.Tela);
            Assert.Equal("CURITIBA", Settings.ConsultaSinesp.Municipio);
        }

        [Fact]
        public void DebitoDeLicenciamentoMostraOTotal()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("BEZ4K19", "PARANÁ");
            app.Executar("type Renavam 58196622397", "tap CONSULTAR");
            Assert.Contains("LICENCIAMENTO 2026\nVENCIMENTO | 30/04/2026\nVALOR | R$ 111,10\nTOTAL | R$ 111,10", app.Tela);
        }

        [Theory]
        [InlineData("", "Renavam não informado.")]
        [InlineData("12345678901", "Veículo não encontrado para o RENAVAM informado.")]
        [InlineData("58196622397", "Renavam não pertence a placa informada.")]
        public void ErroMostraOAviso(string renavam, string aviso)
        {
            using var app = new Aplicativo();
            app.AbrirEstado("AVX6245", "PARANÁ");
            app.Executar($"type Renavam {renavam}", "tap CONSULTAR");
            Assert.Contains(aviso, app.Plataforma.LastAlert);
        }
    }
}
