using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Views;
using Xunit;

namespace CheckPlaca.Tests
{
    public class AplicativoTests
    {
        [Fact]
        public void IniciaNaConsultaEOMenuTrocaAsPaginas()
        {
            // Navigation and plate entry never call a DETRAN, so no server is started.
            using var app = new Aplicativo(comServidor: false);
            Assert.Contains("SELECIONAR ESTADO", app.Tela);

            // Executar returns only this command's output, so this checks the menu itself.
            Assert.Contains("Fale Conosco", app.Executar("menu"));
            Assert.Contains("FAVORITOS", app.Executar("tap Favoritos"));
            Assert.Contains("TIPO DA MENSAGEM", app.Executar("menu", "tap Fale Conosco"));
            app.Executar("menu", "tap Consulta");
            Assert.Contains("SELECIONAR ESTADO", app.Tela);
        }

        [Fact]
        public void PlacaLevaAListaDeEstadosEAPaginaDoEstado()
        {
            using var app = new Aplicativo(comServidor: false);
            app.AbrirEstado("ABC1D23", "RIO GRANDE DO NORTE");
            Assert.Contains("ABC-1D23", app.Tela);
            Assert.Contains("Renavam", app.Tela);
        }

        [Fact]
        public void PlacaInvalidaEhRecusadaELimpa()
        {
            using var app = new Aplicativo(comServidor: false);
            // "1231234" puts digits in the three letter fields L1 to L3.
            app.AbrirEstado("1231234", "BAHIA");
            Assert.Contains("Placa inválida.", app.Plataforma.LastAlert);
            app.Executar("alert OK");
            // After the alert, the plate fields are emptied and the state list is not shown.
            Assert.Contains("Entry (L1): \"\"", app.Tela);
            Assert.DoesNotContain("AMAZONAS", app.Tela);
        }

        [Theory]
        [InlineData("AMAZONAS", "AM")]
        [InlineData("ESPÍRITO SANTO", "ES")]
        [InlineData("PARAÍBA", "PB")]
        [InlineData("RIO DE JANEIRO", "RJ")]
        public void EstadoComAplicativoProprioAbreALoja(string estado, string uf)
        {
            using var app = new Aplicativo(comServidor: false);
            app.AbrirEstado("ABC1234", estado);
            app.Executar("tap INSTALAR APLICATIVO");
            // Each of these states opens a store entry whose id ends in its UF.
            Assert.Contains($"market://details?id=velreZo.Veiculos{uf}", app.Saida);
        }

        [Fact]
        public void FavoritosListaExcluiComConfirmacaoEAbreOEstado()
        {
            using var app = new Aplicativo(comServidor: false);
            // Stored directly through Settings. The list then shows the plate with a hyphen after
            // the letters.
            Settings.AddFavorito(new Denatran { Placa = "MYP4521", PlacaLetras = "MYP", PlacaNumeros = "4521", Estado = "RN", Renavam = "71790740175", TargetType = typeof(RNConsultaPage).FullName });
            Assert.Contains("MYP-4521", app.Executar("menu", "tap Favoritos"));

            // Answering NÃO to the confirmation leaves the favourite in place.
            app.Executar("tap 2", "alert NÃO");
            Assert.Contains("MYP-4521", app.Tela);
            // Opening a favourite goes to its TargetType page with the saved Renavam already
            // filled in.
            app.Executar("tap MYP-4521");
            Assert.Contains("\"71790740175\"", app.Tela);
            Assert.Contains("[ CONSULTAR ]", app.Tela);

            // Answering SIM deletes it. The empty list shows its message, and Settings no longer
            // has the plate.
            app.Executar("menu", "tap Favoritos", "tap 2", "alert SIM");
            Assert.Contains("NENHUM REGISTRO ENCONTRADO", app.Tela);
            Assert.False(Settings.IsFavorito("MYP4521"));
        }

        [Fact]
        public void FavoritoFicaGuardadoAposReiniciar()
        {
            using var app = new Aplicativo(comServidor: false);
            Settings.AddFavorito(new Denatran { Placa = "MYP4521" });
            // Restarts on the same preferences file. The favourite must survive this.
            app.Iniciar();
            Assert.True(Settings.IsFavorito("MYP4521"));
            Settings.DeleteFavorito("MYP4521");
            Assert.False(Settings.IsFavorito("MYP4521"));
        }

        [Fact]
        public void FaleConoscoCobraCadaCampoEEnviaOEmail()
        {
            using var app = new Aplicativo(comServidor: false);
            // Missing fields are reported one at a time, the message type first and then the text.
            app.Executar("menu", "tap Fale Conosco", "tap ENVIAR");
            Assert.Contains("Selecione o tipo da mensagem.", app.Plataforma.LastAlert);

            app.Executar("alert OK", "pick 2 Erro", "tap ENVIAR");
            Assert.Contains("Informe a mensagem.", app.Plataforma.LastAlert);

            app.Executar("alert OK", "type 3 O app é ótimo", "tap ENVIAR");
            // The e-mail the app sends shows up in Saida, with the chosen type in its subject.
            Assert.Contains("Check Placa - Erro", app.Saida);
            Assert.Contains("O app é ótimo", app.Saida);
        }
    }
}
