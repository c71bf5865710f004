using Xunit;

namespace CheckPlaca.Tests
{
    public class BATests
    {
        [Fact]
        public void Consulta_mostra_situacao_licenciamento_gravame_e_multas()
        {
            // Uses the shared server started on first use.
            using var app = new Aplicativo();
            app.AbrirEstado("JQR4821", "BAHIA");
            app.Executar("type Renavam 11305090270", "tap CONSULTAR");

            Assert.Contains("COR | PRATA", app.Tela);
            Assert.Contains("PROPRIETÁRIO | PATRÍCIA CARVALHO MELO", app.Tela);
            // GRAVAME has no fields here, only NADA CONSTA on the line below the heading.
            Assert.Contains("GRAVAME\nNADA CONSTA", app.Tela);
            Assert.Contains("MODELO | VW/GOL 1.0", app.Tela);
            Assert.Contains("AUTO | M451631864", app.Tela);
            Assert.Contains("VALOR | R$ 130,16", app.Tela);
        }

        [Theory]
        [InlineData("AAA1111", "11305090270", "VEÍCULO NÃO ENCONTRADO PARA A PLACA INFORMADA.")]
        [InlineData("JQR4821", "12345678901", "RENAVAM NÃO ENCONTRADO.")]
        [InlineData("JQR4821", "", "Renavam não informado.")]
        public void Erro_aparece_em_alerta(string placa, string renavam, string alerta)
        {
            using var app = new Aplicativo();
            app.AbrirEstado(placa, "BAHIA");
            app.Executar($"type Renavam {renavam}", "tap CONSULTAR");

            // Checked against Saida, not LastAlert. The form must still be showing afterwards.
            Assert.Contains(alerta, app.Saida);
            Assert.Contains("[ CONSULTAR ]", app.Tela);
        }
    }
}
