using System;
using Xunit;

namespace CheckPlaca.Tests
{
    public class PITests
    {
        /// <summary>
        /// Host is the captcha source passed to app.Captcha. Imagem is the captcha field's label,
        /// used both to type into it and to find it in the screen text.
        /// </summary>
        const string Host = "taxas.detran.pi.gov.br", Imagem = "Informe o conteúdo da imagem";

        /// <summary>
        /// The app is returned undisposed, and each caller takes ownership through using.
        /// </summary>
        static Aplicativo Abrir(string placa)
        {
            var app = new Aplicativo();
            app.AbrirEstado(placa, "PIAUÍ");
            app.Executar("alert OK");
            return app;
        }

        [Fact]
        public void ConsultaMostraTaxasMultasEIpva()
        {
            using var app = Abrir("OEG4508");
            app.Executar("type Renavam 05506342477", $"type {Imagem} {app.Captcha(Host)}", "tap CONSULTAR");
            Assert.Contains("RENAVAM | 05506342477", app.Tela);
            Assert.Contains("LICENCIAMENTO 2026\nEXERCÍCIO | 2026\nTIPO DE TAXA | LICENCIAMENTO\nVENCIMENTO | 30/04/2026\nVALOR | R$ 140,59", app.Tela);
            Assert.Contains("Nº AUTO | R578726398", app.Tela);
            Assert.Contains("IPVA 2026 - COTA ÚNICA\nPARCELA | ÚNICA\nVENCIMENTO | 15/03/2026\nVALOR | R$ 200,81", app.Tela);
        }

        [Fact]
        public void VeiculoSemDebitosMostraOsAvisosDeNenhum()
        {
            using var app = Abrir("RSY0J27");
            app.Executar("type Renavam 71771706404", $"type {Imagem} {app.Captcha(Host)}", "tap CONSULTAR");
            Assert.Contains("TAXAS DETRAN\nNENHUM DÉBITO ENCONTRADO\nMULTAS\nNENHUMA MULTA ENCONTRADA\nIPVA\nNENHUM DÉBITO ENCONTRADO", app.Tela);
        }

        [Fact]
        public void CaptchaErradoEhRecusadoETocarNaImagemTrazOutro()
        {
            using var app = Abrir("OEG4508");
            var captcha = app.Captcha(Host);
            // Putting X in place of the first character gives a wrong answer of the same length.
            app.Executar("type Renavam 05506342477", $"type {Imagem} X{captcha.Substring(1)}", "tap CONSULTAR");
            Assert.Contains("Letras informadas não conferem com a imagem", app.Plataforma.LastAlert);

            // After the alert closes, tap 2 hits the image. That must load a new captcha and clear
            // the typed text.
            app.Executar("alert OK", "tap 2");
            Assert.NotEqual(captcha, app.Captcha(Host));
            Assert.Contains($"Entry ({Imagem}): \"\"", app.Tela);
        }

        /// <summary>
        /// A null captcha means the correct answer is typed; an empty string leaves the field
        /// empty. The last row pairs a correct captcha with the Renavam of plate RSY0J27.
        /// </summary>
        [Theory]
        [InlineData("", null, "Renavam não informado.")]
        [InlineData("05506342477", "", "Captcha não informado.")]
        [InlineData("71771706404", null, "RENAVAM inválido")]
        public void ErroMostraOAviso(string renavam, string captcha, string aviso)
        {
            using var app = Abrir("OEG4508");
            app.Executar($"type Renavam {renavam}", $"type {Imagem} {captcha ?? app.Captcha(Host)}", "tap CONSULTAR");
            Assert.Contains(aviso, app.Plataforma.LastAlert);
        }

        [Fact]
        public void FalhaAoCarregarOCaptchaAvisa()
        {
            using var app = new Aplicativo();
            // The server setting changes before AbrirEstado, so loading the captcha on opening
            // fails and the generic Ooops! alert appears.
            Environment.SetEnvironmentVariable("CHECKPLACA_SERVIDOR", "http://127.0.0.1:1");
            app.AbrirEstado("OEG4508", "PIAUÍ");
            Assert.StartsWith("Ooops!", app.Plataforma.LastAlert);
        }
    }
}
