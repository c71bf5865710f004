using Xunit;

namespace CheckPlaca.Tests
{
    public class PETests
    {
        [Fact]
        public void ConsultaAoAbrirMostraOVeiculoEAsMultasEDeNovoPelosFavoritos()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("QYT7H41", "PERNAMBUCO");
            Assert.Contains("MODELO | YAMAHA/FACTOR YBR125 ED", app.Tela);
            Assert.Contains("LICENCIAMENTO\nNADA CONSTA", app.Tela);
            Assert.Contains("AUTO | M546126839\nDATA INFRAÇÃO | 02/11/2026 10:59", app.Tela);
            Assert.Contains("VENCIMENTO | 27/01/2027\nVALOR | 293,47", app.Tela);

            // Back leaves the result before the menu is opened. Tapping the saved plate shows the
            // result again with the switch still on.
            app.Executar("toggle 1", "back", "menu", "tap Favoritos", "tap QYT-7H41");
            Assert.Contains("MODELO | YAMAHA/FACTOR YBR125 ED", app.Tela);
            Assert.Contains("Switch: on", app.Tela);
        }

        [Fact]
        public void PlacaDesconhecidaMostraAMensagemDoDetran()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("ABC1234", "PERNAMBUCO");
            Assert.Contains("Veículo não encontrado na base de dados do DETRAN-PE.", app.Plataforma.LastAlert);
        }
    }
}
