/*
 * Drives the app through the Distrito Federal query by typing a Renavam and tapping CONSULTAR. It
 * then checks the rendered screen text for a vehicle that is found, and the exact alert text for
 * each rejected input.
 */
using Xunit;

namespace CheckPlaca.Tests
{
    public class DFTests
    {
        [Fact]
        public void ConsultaMostraOVeiculoOsDebitosEAsRestricoes()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("RTE9F12", "DISTRITO FEDERAL");
            app.Executar("type Renavam 36921177683", "tap CONSULTAR");
            Assert.Contains("Dados Básicos\nPLACA | RTE9F12", app.Tela);
            Assert.Contains("MARCA/MODELO | CHEV/ONIX 1.0MT LT", app.Tela);
            Assert.Contains("IPVA | 1.132,75", app.Tela);
            Assert.Contains("NENHUMA MULTA ENCONTRADA", app.Tela);
            Assert.Contains("RESTRIÇÕES\nFINANCEIRA - ALIENAÇÃO FIDUCIÁRIA - BANCO EXEMPLO S.A.", app.Tela);
        }

        /// <summary>
        /// Each row pairs a Renavam with the exact alert expected. The empty row sends "type
        /// Renavam " with nothing after it, which the app answers as a missing Renavam.
        /// </summary>
        [Theory]
        [InlineData("12345678901", "RENAVAM inválido.")]
        [InlineData("12345678900", "Veículo não encontrado para o RENAVAM informado.")]
        [InlineData("", "Renavam não informado.")]
        public void ErroMostraOAviso(string renavam, string aviso)
        {
            using var app = new Aplicativo();
            app.AbrirEstado("RTE9F12", "DISTRITO FEDERAL");
            app.Executar($"type Renavam {renavam}", "tap CONSULTAR");
            Assert.Equal("Ooops!\n" + aviso, app.Plataforma.LastAlert);
        }
    }
}
