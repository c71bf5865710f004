using Xunit;

namespace CheckPlaca.Tests
{
    public class MGTests
    {
        [Fact]
        public void ConsultaPorRenavamMostraPagamentosAutuacoesEMultas()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("HMB2315", "MINAS GERAIS");
            app.Executar("type Renavam 63874681284", "tap CONSULTAR");
            Assert.Contains("IMPEDIMENTOS | RENAJUD - RESTRIÇÃO DE TRANSFERÊNCIA", app.Tela);
            Assert.Contains("SEGURO ANTERIOR PAGO | NÃO", app.Tela);
            Assert.Contains("IPVA - COTA 3\nDATA VENCIMENTO | 15/04/2025\nSITUAÇÃO | EM ABERTO\nVALOR | R$ 52,07 (red)", app.Tela);
            Assert.Contains("Nº AIT | E693263896", app.Tela);
            Assert.Contains("SITUAÇÃO | A PAGAR\nVALOR | R$ 195,23 (red)", app.Tela);
        }

        [Fact]
        public void ConsultaPorChassiMostraOVeiculoSemDebitos()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("RUV1B05", "MINAS GERAIS");
            app.Executar("tap CONSULTAR COM CHASSI", "type Chassi 988ZLZPHUMU787738", "tap CONSULTAR");
            Assert.Contains("RENAVAM | 42283166580", app.Tela);
            Assert.Contains("2026\nSITUAÇÃO | QUITADO\nAUTUAÇÕES\nNENHUM DÉBITO ENCONTRADO\nMULTAS\nNENHUM DÉBITO ENCONTRADO", app.Tela);
        }

        /// <summary>
        /// The first step is either empty, so nothing is typed and the Renavam is missing, or a
        /// switch to chassis mode with no chassis typed. The app answers that second case as a
        /// vehicle not found.
        /// </summary>
        [Theory]
        [InlineData("", "Renavam não informado.")]
        [InlineData("tap CONSULTAR COM CHASSI", "Veículo não encontrado. Confira a placa e o chassi informados.")]
        public void ErroApareceEmAlerta(string modo, string alerta)
        {
            using var app = new Aplicativo();
            app.AbrirEstado("HMB2315", "MINAS GERAIS");
            app.Executar(modo, "tap CONSULTAR");
            Assert.Contains(alerta, app.Plataforma.LastAlert);
            // The form's button must still be on screen, so an error keeps the user on the query
            // page.
            Assert.Contains("[ CONSULTAR ]", app.Tela);
        }
    }
}
