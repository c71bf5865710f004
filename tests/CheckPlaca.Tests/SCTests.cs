using System;
using Xunit;

namespace CheckPlaca.Tests
{
    // SC: Renavam on the first page, then the DETRAN/SC page in the web view with its reCAPTCHA.
    public class SCTests
    {
        private static void Consultar(Aplicativo app, string placa, string renavam)
        {
            app.AbrirEstado(placa, "SANTA CATARINA");
            app.Executar($"type Renavam {renavam}", "tap AVANÇAR");
            // The answer from app.Captcha goes into the g-recaptcha-response field. Consultar, in
            // lower case, is the web page's own button, not the app's CONSULTAR.
            app.Executar($"type g-recaptcha-response {app.Captcha("consultas.detrannet.sc.gov.br")}", "tap Consultar");
        }

        [Fact]
        public void ConsultaMostraDadosEDebitos()
        {
            using var app = new Aplicativo();
            Consultar(app, "MJK8032", "48015119097");
            Assert.Contains("MARCA/MODELO | HYUNDAI/HB20 1.0M COMFOR", app.Tela);
            Assert.Contains("MULTA - AUTO M043242805", app.Tela);
            Assert.Contains("TOTAL DOS DÉBITOS | 195,23", app.Tela);
        }

        [Fact]
        public void VeiculoDesconhecidoAvisaEVolta()
        {
            using var app = new Aplicativo();
            Consultar(app, "ABC1234", "12345678901");
            // Here the message is read from the screen text, not from LastAlert.
            Assert.Contains("Placa/Renavam sem informações em Santa Catarina!", app.Tela);
            app.Executar("alert OK");
            Assert.Contains("[ AVANÇAR ]", app.Tela);
        }

        [Fact]
        public void RenavamInvalidoAvisa()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("MJK8032", "SANTA CATARINA");
            app.Executar("type Renavam 123", "tap AVANÇAR");
            // A three-digit Renavam is refused at the first step, before any web page or captcha.
            Assert.Contains("Renavam inválido.", app.Tela);
        }

        [Fact]
        public void FalhaNaConsultaAvisaEMostraAPaginaDeNovo()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("MJK8032", "SANTA CATARINA");
            app.Executar("type Renavam 48015119097", "tap AVANÇAR");
            // The captcha is read before the server setting is changed, so only the query request
            // itself fails.
            var captcha = app.Captcha("consultas.detrannet.sc.gov.br");
            Environment.SetEnvironmentVariable("CHECKPLACA_SERVIDOR", "http://127.0.0.1:1");
            app.Executar($"type g-recaptcha-response {captcha}", "tap Consultar");
            Assert.StartsWith("Ooops!\nOcorreu um erro ao executar a consulta.", app.Plataforma.LastAlert);
            app.Executar("alert OK");
            // After the alert, the web page and its Consultar button are shown again, so the query
            // can be retried.
            Assert.Contains("[ Consultar ]", app.Tela);
        }
    }
}
