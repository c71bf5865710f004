using Xunit;

namespace CheckPlaca.Tests
{
    public class RNTests
    {
        [Fact]
        public void ConsultaMostraOVeiculoEOsDebitosEGuardaOFavorito()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("MYP4521", "RIO GRANDE DO NORTE");
            app.Executar("type Renavam 71790740175", "tap CONSULTAR");
            Assert.Contains("MARCA/MODELO | VW/GOL 1.0", app.Tela);
            Assert.Contains("TOTAL DOS DÉBITOS | 484,34", app.Tela);

            app.Executar("toggle 1");
            // IsFavorito takes the plate without the hyphen that the favourites list shows.
            Assert.True(velreZo.CheckPlaca.App.Helpers.Settings.IsFavorito("MYP4521"));
            // Going back from the result leads to the state picker.
            app.Executar("back");
            Assert.Contains("SELECIONAR ESTADO", app.Tela);
        }

        [Theory]
        [InlineData("", "Renavam não informado.")]
        [InlineData("12345", "Renavam inválido.")]
        [InlineData("84408168111", "O veículo informado não é cadastrado no DETRAN/RN")]
        public void RenavamErradoMostraOAviso(string renavam, string aviso)
        {
            using var app = new Aplicativo();
            app.AbrirEstado("MYP4521", "RIO GRANDE DO NORTE");
            app.Executar($"type Renavam {renavam}", "tap CONSULTAR");
            Assert.Contains(aviso, app.Plataforma.LastAlert);
        }
    }
}
