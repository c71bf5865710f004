using Xunit;

namespace CheckPlaca.Tests
{
    public class RSTests
    {
        [Fact]
        public void ConsultaMostraOVeiculoEOLicenciamentoEReabreDosFavoritos()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("IPL2871", "RIO GRANDE DO SUL");
            app.Executar("type Renavam 10227465870", "tap CONSULTAR");
            Assert.Contains("MARCA/MODELO | FIAT/UNO MILLE WAY ECON", app.Tela);
            Assert.Contains("VALIDADE | 30/04/2026", app.Tela);
            Assert.Contains("DATA LIMITE P/ PAGTO | 30/04/2026", app.Tela);
            // Any currency prefix and either decimal mark are accepted, for example "VALOR | R$
            // 136,40".
            Assert.Matches(@"VALOR \| \D*136[.,]40", app.Tela);

            app.Executar("toggle 1", "menu", "tap Favoritos");
            Assert.Contains("IPL-2871", app.Tela);
            app.Executar("tap IPL-2871", "tap CONSULTAR");
            Assert.Contains("MUNICÍPIO | PORTO ALEGRE", app.Tela);
        }

        [Theory]
        [InlineData("IPL2871", "", "Renavam não informado.")]
        [InlineData("IPL2871", "36203982542", "PLACA E RENAVAM INFORMADOS NÃO PERTENCEM AO MESMO VEÍCULO.")]
        [InlineData("IPL2871", "10227465871", "RENAVAM NÃO CADASTRADO NO DETRAN/RS.")]
        [InlineData("ABC1234", "10227465870", "PLACA NÃO CADASTRADA NO DETRAN/RS.")]
        public void DadoErradoMostraOAvisoDoDetran(string placa, string renavam, string aviso)
        {
            using var app = new Aplicativo();
            app.AbrirEstado(placa, "RIO GRANDE DO SUL");
            app.Executar($"type Renavam {renavam}", "tap CONSULTAR");
            Assert.Contains(aviso, app.Plataforma.LastAlert);
        }
    }
}
