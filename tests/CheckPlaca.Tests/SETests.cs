using Xunit;

namespace CheckPlaca.Tests
{
    public class SETests
    {
        private const string Host = "seguro.detran.se.gov.br";

        /// <summary>
        /// A null captcha means the current answer is read from app.Captcha. An empty string types
        /// an empty field.
        /// </summary>
        private static string Consultar(Aplicativo app, string renavam, string codigo, string captcha = null) =>
            app.Executar($"type Renavam {renavam}", $"type Código de Segurança {codigo}",
                $"type Informe o conteúdo da imagem {captcha ?? app.Captcha(Host)}", "tap CONSULTAR");

        private static Aplicativo Abrir()
        {
            var app = new Aplicativo();
            app.AbrirEstado("IAP4419", "SERGIPE");
            app.Executar("alert OK");
            return app;
        }

        [Fact]
        public void TocarNaImagemTrocaOCaptchaEAConsultaMostraOVeiculoEOsDebitos()
        {
            using var app = Abrir();
            var primeiro = app.Captcha(Host);
            // Tap 3 hits the captcha image, which must bring up a new captcha.
            app.Executar("tap 3");
            Assert.NotEqual(primeiro, app.Captcha(Host));
            Consultar(app, "30292929457", "74250263816");
            Assert.Contains("SOBRE O VEÍCULO\nPLACA | IAP4419", app.Tela);
            Assert.Contains("TOTAL (COTA ÚNICA) | 150,69", app.Tela);
            Assert.Contains("TOTAL | R$ 390,46", app.Tela);
        }

        [Fact]
        public void CodigoDeSegurancaErradoMostraOAvisoETrocaOCaptcha()
        {
            using var app = Abrir();
            Consultar(app, "30292929457", "11111111111");
            // This is read after the failed query but before the alert closes, so it is still the
            // captcha that was used. Closing the alert must load a new one.
            var usado = app.Captcha(Host);
            Assert.StartsWith("Ooops!\nVeículo não encontrado.", app.Plataforma.LastAlert);
            app.Executar("alert OK");
            Assert.NotEqual(usado, app.Captcha(Host));
        }

        [Theory]
        [InlineData("", "74250263816", null, "Renavam não informado.")]
        [InlineData("30292929457", "", null, "Código de segurança não informado.")]
        [InlineData("30292929457", "74250263816", "", "Captcha não informado.")]
        public void CampoVazioMostraOAviso(string renavam, string codigo, string captcha, string aviso)
        {
            using var app = Abrir();
            Consultar(app, renavam, codigo, captcha);
            // Each empty field must give exactly this alert, with nothing else after the message.
            Assert.Equal("Ooops!\n" + aviso, app.Plataforma.LastAlert);
        }
    }
}
