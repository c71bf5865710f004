using Xunit;

namespace CheckPlaca.Tests
{
    public class SPTests
    {
        [Fact]
        public void ConsultaMostraOVeiculoEADividaAtiva()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("GBT7C54", "SÃO PAULO");
            app.Executar("type Renavam 57430553831", "tap CONSULTAR");
            Assert.Contains("MARCA/MODELO | CHEV/ONIX 1.0MT LT", app.Tela);
            Assert.Contains("RESTRIÇÃO FINANCEIRA | ALIENAÇÃO FIDUCIÁRIA", app.Tela);
            Assert.Contains("IPVA 2026 - COTA ÚNICA", app.Tela);
            Assert.Contains("CDA | 2026.0553831.01", app.Tela);
            Assert.Contains("VALOR | R$ 1.100,39", app.Tela);
        }

        [Fact]
        public void SemDividaAtivaEDeNovoPelosFavoritos()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("FQX3391", "SÃO PAULO");
            app.Executar("type Renavam 26584629188", "tap CONSULTAR");
            Assert.Contains("NADA CONSTA EM DÍVIDA ATIVA", app.Tela);
            // When there is no active debt, no CDA line may appear anywhere on the screen.
            Assert.DoesNotContain("CDA", app.Tela);

            // One Executar call makes the whole round trip. It marks the favourite, leaves the
            // result, opens the menu, picks the plate and queries again without typing the
            // Renavam.
            app.Executar("toggle 1", "back", "menu", "tap Favoritos", "tap FQX-3391", "tap CONSULTAR");
            Assert.Contains("MULTAS PRF | R$ 88,38", app.Tela);
            Assert.Contains("Switch: on", app.Tela);
        }

        [Theory]
        [InlineData("", "Renavam não informado.")]
        [InlineData("123456789", "Veículo não encontrado. Verifique o Renavam informado.")]
        public void RenavamErradoMostraOAviso(string renavam, string aviso)
        {
            using var app = new Aplicativo();
            app.AbrirEstado("ABC1234", "SÃO PAULO");
            app.Executar($"type Renavam {renavam}", "tap CONSULTAR");
            Assert.Contains(aviso, app.Plataforma.LastAlert);
        }
    }
}
