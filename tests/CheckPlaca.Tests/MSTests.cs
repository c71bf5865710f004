using Xunit;

namespace CheckPlaca.Tests
{
    public class MSTests
    {
        [Fact]
        public void ConsultaMostraOVeiculoEAsMultasEReabreDosFavoritos()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("NRX4419", "MATO GROSSO DO SUL");
            app.Executar("type Renavam 14512044112", "tap CONSULTAR");
            Assert.Contains("CHASSI | 9BGTTEA3TGP016179", app.Tela);
            Assert.Contains("NENHUM DÉBITO ENCONTRADO", app.Tela);
            Assert.Contains("NÚM AUTO | M336672727", app.Tela);
            Assert.Contains("PONTOS | 5", app.Tela);

            app.Executar("toggle 1", "menu", "tap Favoritos");
            Assert.Contains("NRX-4419", app.Tela);
            // No Renavam is typed before CONSULTAR, so the saved favourite has to supply it.
            app.Executar("tap NRX-4419", "tap CONSULTAR");
            // This screen writes the label as "MARCA / MODELO" with spaces, so the assertion must
            // keep them.
            Assert.Contains("MARCA / MODELO | CHEV/S10 LT DD4A", app.Tela);
        }

        [Fact]
        public void VeiculoComRestricaoEIpvaVencidoMostraObservacoesEDebitos()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("RWF5D62", "MATO GROSSO DO SUL");
            app.Executar("type Renavam 80776476520", "tap CONSULTAR");
            Assert.Contains("ALIENAÇÃO FIDUCIÁRIA - BANCO EXEMPLO S.A.", app.Tela);
            Assert.Contains("IPVA 2026 VENCIDO EM 15/03/2026", app.Tela);
            Assert.Contains("IPVA 2026 - COTA ÚNICA\nVALOR | R$ 958,03", app.Tela);
            Assert.Contains("NENHUMA MULTA ENCONTRADA", app.Tela);
        }

        [Theory]
        [InlineData("", "Renavam não informado.")]
        [InlineData("14512044112", "Veículo não encontrado.")]
        public void RenavamErradoMostraOAviso(string renavam, string aviso)
        {
            using var app = new Aplicativo();
            app.AbrirEstado("RWF5D62", "MATO GROSSO DO SUL");
            app.Executar($"type Renavam {renavam}", "tap CONSULTAR");
            Assert.Contains(aviso, app.Plataforma.LastAlert);
        }
    }
}
