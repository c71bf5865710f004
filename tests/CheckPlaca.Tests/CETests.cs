using System;
using System.Text;
using Xunit;

namespace CheckPlaca.Tests
{
    public class CETests
    {
        /// <summary>
        /// The host exactly as the server writes it in its "captcha host: " lines.
        /// </summary>
        private const string Host = "sistemas.detran.ce.gov.br";

        /// <summary>
        /// Opening CE shows an alert that must be dismissed before the form takes input.
        /// </summary>
        private static Aplicativo Abrir()
        {
            var app = new Aplicativo();
            app.AbrirEstado("HWK3107", "CEARÁ");
            app.Executar("alert OK");
            return app;
        }

        [Fact]
        public void TocarNaImagemTrocaOCaptchaEAConsultaMostraOVeiculoEOsDebitos()
        {
            using var app = Abrir();
            var primeiro = app.Captcha(Host);
            // Tapping the image (element 2) fetches a new captcha, so the last one reported must
            // change.
            app.Executar("tap 2");
            Assert.NotEqual(primeiro, app.Captcha(Host));

            // The captcha is read after the refresh, so the newest one is typed.
            app.Executar("type Renavam 39050026432", $"type Informe o conteúdo da imagem {app.Captcha(Host)}", "tap CONSULTAR");
            Assert.Contains("Situação do Veículo\nDADOS DO VEÍCULO\nPLACA | HWK3107", app.Tela);
            Assert.Contains("MARCA/MODELO | FIAT/UNO MILLE WAY ECON", app.Tela);
            Assert.Contains("IPVA 2025 - PARCELA 3 EM ABERTO - VENC. 15/04/2025 - R$ 18,84", app.Tela);
            Assert.Contains("JUDICIAL - RENAJUD - RESTRIÇÃO DE TRANSFERÊNCIA", app.Tela);
            Assert.Contains("SITUAÇÃO | VENCIDA", app.Tela);
        }

        [Theory]
        [InlineData("39050026432", "AAAAA", "Erro\nCódigo de verificação inválido.")]
        [InlineData("", null, "Ooops!\nRenavam não informado.")]
        [InlineData("39050026432", "", "Ooops!\nCaptcha não informado.")]
        public void ErroMostraOAviso(string renavam, string captcha, string aviso)
        {
            using var app = Abrir();
            // A null captcha means "type the current one". An empty string types nothing.
            app.Executar($"type Renavam {renavam}", $"type Informe o conteúdo da imagem {captcha ?? app.Captcha(Host)}", "tap CONSULTAR");
            Assert.StartsWith(aviso, app.Plataforma.LastAlert);
        }

        [Fact]
        public void FalhaAoCarregarOCaptchaAvisa()
        {
            using var app = new Aplicativo();
            // Set after construction, so the page's own requests fail. Dispose clears it.
            Environment.SetEnvironmentVariable("CHECKPLACA_SERVIDOR", "http://127.0.0.1:1");
            app.AbrirEstado("HWK3107", "CEARÁ");
            Assert.StartsWith("Ooops!", app.Plataforma.LastAlert);
        }

        [Fact]
        public void LinhaDaTabelaNaMesmaLinhaDaCelulaEhLida()
        {
            // The data row's <tr> and its cells sit on one line, while the header row is split
            // across lines. Both layouts must be read.
            var html = "<div><div><h3><b>OBSERVAÇÕES</b></h3></div><div><table>\n<tr>\n<th>Código</th><th>Descrição</th></tr>\n<tr><td>01</td><td>IPVA 2025 EM ABERTO</td></tr>\n</table></div></div>";
            // The parser takes raw bytes, so the HTML is encoded in Latin-1 here.
            var (campos, _) = velreZo.CheckPlaca.App.Services.Resultados.CE.MontaResultado(Encoding.Latin1.GetBytes(html));
            Assert.Contains(campos, c => c.Valor == "IPVA 2025 EM ABERTO");
        }
    }
}
